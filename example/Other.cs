// The host's part: the opening scenes, the kit's example scene and the character viewer, built as the player would load them.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>Lens select. The UI buttons' onClick calls: setLenz(true/false), soundButtonPressed(true/false),
	/// settingBtPressed, manual1btPressed, manual2btPressed and creditsPressed (true opens, false closes), and
	/// ContactButton's openMailerScript.goMailer.</summary>
	static void Select() {
		var canvas = Ui("Canvas");
		var s = Obj("Select").AddComponent<selectLenzScript>();
		s.loadingText = Txt("LoadingText", canvas, "NOW LOADING");
		Img("OneLensButton", canvas, Spr("onelens"));
		Img("TwoLensButton", canvas, Spr("twolens"));
		// Sprites manual1_0 and manual1_1; Manual2 gets manual2_0 to manual2_2.
		s.Manual1 = Many(2, i => Spr("manual1_" + i));
		s.Manual2 = Many(3, i => Spr("manual2_" + i));
		s.manualPanel = Img("ManualPanel", canvas);
		s.manualImg = Img("ManualImage", s.manualPanel.gameObject);
		s.smallBt = new[] { Spr("button_on"), Spr("button_off") };
		s.SoundSp = new[] { Spr("sound_on"), Spr("sound_off") };
		s.SoundImg = Img("SoundImage", canvas, s.SoundSp[0]);
		// Index 0 is the ON button with button_on, and index 1 is the OFF button with button_off.
		s.soundBt = Many(2, i => Img(i == 0 ? "SoundOnButton" : "SoundOffButton", canvas, s.smallBt[i]));
		s.soundText = Many(2, i => Txt(i == 0 ? "SoundOnText" : "SoundOffText", s.soundBt[i].gameObject, i == 0 ? "ON" : "OFF"));
		Img("SettingButton", canvas, Spr("setting"));
		// Base image whose sprite is the lower-cased name. A scroll image, when given, becomes its
		// first child 200 units lower, and the GetChild(0) calls below rely on that.
		Image Panel(string name, string scroll) {
			var b = Img(name, canvas, Spr(name.ToLower()));
			if (scroll != null) Img(scroll, b.gameObject, Spr(scroll.ToLower())).rectTransform.anchoredPosition = new Vector2(0, -200);
			return b;
		}
		s.SettingBase = Panel("SettingBase", null);
		var contact = Img("ContactButton", s.SettingBase.gameObject, Spr("contact")).gameObject.AddComponent<openMailerScript>();
		contact.verNum = "ver 1.0.0";
		s.manual1Base = Panel("Manual1Base", "Manual1Scroll");
		s.manual1Sc = s.manual1Base.transform.GetChild(0).GetComponent<Image>();
		s.manual2Base = Panel("Manual2Base", "Manual2Scroll");
		s.manual2Sc = s.manual2Base.transform.GetChild(0).GetComponent<Image>();
		s.creditsBase = Panel("CreditsBase", "CreditsScroll");
		s.creditsSc = s.creditsBase.transform.GetChild(0).GetComponent<Image>();
	}

	/// <summary>Start gate: the start button straight ahead and to the right of the head, 45 degrees off.</summary>
	static void StartGate() {
		// The rig hangs under Player, and the start menu reads its centre eye.
		var head = Rig(Obj("Player"));
		var s = Obj("StartMenu").AddComponent<startmenuScript>();
		s.cam = head.CenterEye;
		s.startButtonMtl = new[] { Mat("startbutton"), Mat("startbutton_lit") };
		s.loadingMtl = Mat("loading");
		var button = Shape("StartButton", null, s.startButtonMtl[0], 5, 0, 5);
		// A sphere of radius 1 around the button, whose mesh is empty.
		button.AddComponent<SphereCollider>().radius = 1;
		s.startButtonObj = new[] { button };
		s.tapObj = new[] { Shape("TapMark", null, Mat("tap"), 5, 1.5f, 5) };
		var canvas = Ui("Canvas");
		// Two loading bar frames, each with a child bar tagged "loadingbar".
		s.loadingbarUI = Many(2, i => {
			var ui = Img("LoadingBarUI" + i, canvas, Spr("loadingframe")).gameObject;
			Img("LoadingBar" + i, ui, Spr("loadingbar")).gameObject.tag = "loadingbar";
			return ui;
		});
	}

	/// <summary>The kit's example: a sprite, three gaze markers with a receiver and a popup label, two levers with an
	/// indicator, and a bobbing tag, around a head at the origin looking north. Its lens asks for the 1D map.</summary>
	static void Kit() {
		var head = Rig(null, true);
		var canvas = Ui("Canvas");
		var popup = Obj("Popup").AddComponent<LCVRPopupLabel>();
		var label = Txt("PopupLabel", canvas, "");
		// The label stays hidden until the popup shows it.
		label.gameObject.SetActive(false);
		Set(popup, "label", label);

		var sheet = new Texture2D(256, 128) { name = "sheet" };
		var sprite = Obj("Sprite", null, 0, 2, 6).AddComponent<LCVRSprite>();
		// The sprite is cut from the 256x128 sheet at x 64 to 128, y 0 to 64, with a centred
		// pivot.
		Set(sprite, "sprite", Sprite.Create(sheet, new Rect(64, 0, 64, 64), new Vector2(0.5f, 0.5f)));
		Shape("Tag", sprite.gameObject, Mat("tag"), 0, 0.8f, 0).AddComponent<LCVRTagAction>();

		var receiver = Obj("MarkerReceiver").AddComponent<LCVRMarkerUIReceiver>();
		var markers = Many(3, i => {
			// i=0,1,2 gives -30, 0 and 30 degrees at radius 5, so Marker1 sits at (0,0,5) and
			// Marker0 near (-2.5,0,4.33).
			float yaw = (i - 1) * 30 * Mathf.Deg2Rad;
			var m = Obj("Marker" + i, null, 5 * Mathf.Sin(yaw), 0, 5 * Mathf.Cos(yaw)).AddComponent<LCVRMarkerUI>();
			Set(m, "baseSprite", Spr("markerbase"));
			Set(m, "gaugeSprite", Spr("markergauge"));
			// TYPE is a non-public nested enum, so it is found by reflection and parsed from its
			// name; the other markers keep their default type.
			if (i == 2) Set(m, "type", System.Enum.Parse(typeof(LCVRMarkerUI).GetNestedType("TYPE", System.Reflection.BindingFlags.NonPublic), "LINEAR"));
			var go = m.gameObject;
			// go is captured per marker, so each listener passes its own marker and its name to
			// the popup.
			Set(m, "onSelected", Event(() => receiver.OnSelected(go), () => popup.Show(go.name)));
			return m;
		});
		Set(receiver, "markerUIs", markers);

		var levers = Obj("LeverReceiver").AddComponent<LCVRLeverUIReceiver>();
		// The indicator rides with the head, 1 unit ahead and 0.3 down.
		var indicator = Obj("Indicator", head.gameObject, 0, -0.3f, 1).AddComponent<LCVRIndicator>();
		Set(indicator, "eye", head.LeftEye);
		var pair = Many(2, i => {
			// Levers at -60 and 60 degrees, near (-4.33,0,2.5) and (4.33,0,2.5).
			float yaw = (i == 0 ? -60 : 60) * Mathf.Deg2Rad;
			var l = Shape(i == 0 ? "LeverA" : "LeverB", null, Mat("lever"), 5 * Mathf.Sin(yaw), 0, 5 * Mathf.Cos(yaw)).AddComponent<LCVRLeverUI>();
			// The handle, half a unit up, is the transform the lever rotates.
			Set(l, "rotTarget", Shape(l.name + "Handle", l.gameObject, Mat("handle"), 0, 0.5f, 0).transform);
			var go = l.gameObject;
			Set(l, "onSelected", Event(() => levers.OnSelected(go)));
			return l;
		});
		Set(levers, "leverA", pair[0]);
		Set(levers, "leverB", pair[1]);
		Set(levers, "indicator", indicator);
		Set(indicator, "target", pair[0].transform);
	}

	/// <summary>A UnityEvent holding the persistent calls of the inspector.</summary>
	static UnityEngine.Events.UnityEvent Event(params UnityEngine.Events.UnityAction[] calls) {
		var e = new UnityEngine.Events.UnityEvent();
		// Listeners run in argument order: the receiver first, then the popup.
		foreach (var c in calls) e.AddListener(c);
		return e;
	}
	/// <summary>The character viewer: a camera with GUIConrtol_St and CamControl, six models and four lights.</summary>
	static void Santa() {
		// Build has already set 640x360; this viewer overrides it.
		Screen.width = 1280; Screen.height = 720;
		var camera = Obj("Main Camera", null, 0, 1, -5);
		camera.AddComponent<Camera>();
		var gui = camera.AddComponent<GUIConrtol_St>();
		var cam = camera.AddComponent<CamControl>();
		// The order matches ControllerChange: index 1 turns interactive mode on.
		var controllers = new[] { new RuntimeAnimatorController { name = "viewer" }, new RuntimeAnimatorController { name = "interactive" } };
		var names = new[] { "Santa_00", "Santa_00_low", "Santa_00_SD", "Santa_01", "Santa_01_low", "Santa_01_SD" };
		gui.chrModel = Many(6, i => {
			var model = Obj(names[i]);
			model.AddComponent<Animator>().runtimeAnimatorController = controllers[0];
			var control = model.AddComponent<SantaAnimatorControl>();
			control.animController = controllers;
			control.bodyTexture = Many(3, k => Tex(names[i] + "_color" + k));
			// A small mesh of its own: fewer vertices and triangles for the low and SD models.
			int vertices = 24 >> (i % 3), triangles = 36 >> (i % 3);
			var mesh = new Mesh { name = names[i], vertices = new Vector3[vertices] };
			// Indices cycle over the vertices so each stays in range. By i%3 the models get 24/36,
			// 12/18 and 6/9 vertices/triangles, and GetMeshData reports triangles.Length/3.
			mesh.triangles = Enumerable.Range(0, triangles * 3).Select(k => k % vertices).ToArray();
			var body = Obj(names[i] + "_body", model).AddComponent<SkinnedMeshRenderer>();
			body.sharedMesh = mesh;
			// Starts on the first of the three color textures that ChangeTexture cycles.
			body.sharedMaterial = Mat(names[i] + "_body", control.bodyTexture[0]);
			control.itemObj = Shape(names[i] + "_item", model, Mat("present"), 0.3f, 1, 0.3f);
			control.itemObj.SetActive(false);
			// Only Santa_00 starts active.
			if (i > 0) model.SetActive(false);
			return model;
		});
		cam.target = gui.chrModel[0].transform;
		gui.stateName = new[] { "Idle", "Walk", "Run", "Jump", "Guard", "Damage", "Failed", "Success", "Take", "Throw", "Present",
			"SpecialThrow", "Wave", "Bow", "Sit", "Sleep", "Dance", "Laugh", "Cry", "LookAround", "Point", "Clap", "WalkWithItem" };
		// PlayClip shows the item for 1 and hides it for 0.
		gui.needItem = gui.stateName.Select(n => n == "Throw" || n == "Present" || n == "SpecialThrow" || n == "WalkWithItem" ? 1 : 0).ToArray();
		// Lights at x -2, -1, 0 and 1, at height 3.
		gui.lightObj = Many(4, i => { var l = Obj("Light" + i, null, i - 2, 3, -2); l.AddComponent<Light>(); return l; });
	}
}
