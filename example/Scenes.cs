// The host's part: each scene's objects, components and serialized fields, built in code as the player would load them.
// The art is blank placeholders: 4x4 textures and sprites named for what they stand for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes {
	/// <summary>
	/// Keys are the scene names on the command line; values are the build indexes passed to Build.
	/// </summary>
	public static readonly Dictionary<string, int> Index = new Dictionary<string, int> {
		["select"] = 0, ["game"] = 1, ["start"] = 2, ["load"] = 3, ["kit"] = 4, ["santa"] = 5,
	};

	/// <summary>
	/// Every scene starts at 640x360; an index outside 0 to 5 builds nothing.
	/// </summary>
	public static void Build(int index) {
		Screen.width = 640; Screen.height = 360;
		switch (index) {
		case 0: Select(); break;
		case 1: Game(); break;
		case 2: StartGate(); break;
		case 3: Obj("Load").AddComponent<loadScript>(); break;
		case 4: Kit(); break;
		case 5: Santa(); break;
		}
	}

	// --- helpers ---
	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform);
		// The position is local, so it is relative to the parent when one is given.
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localRotation = Quaternion.identity;
		return g;
	}
	static GameObject Ui(string name, GameObject parent = null) {
		// UI objects get a RectTransform and keep its default placement.
		var g = new GameObject(name, typeof(RectTransform));
		if (parent != null) g.transform.SetParent(parent.transform);
		return g;
	}
	/// <summary>A field of the type or its bases, private and static ones included.</summary>
	public static FieldInfo FieldOf(Type type, string field) {
		// DeclaredOnly with the walk up the bases finds private fields declared on a base type; no
		// match throws with the field name.
		for (var t = type; t != null; t = t.BaseType) {
			var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new ArgumentException(field);
	}
	/// <summary>A serialized field, private ones included, as the scene file holds it.</summary>
	static void Set(object target, string field, object value) => FieldOf(target.GetType(), field).SetValue(target, value);
	static Texture2D Tex(string name) => new Texture2D(4, 4) { name = name };
	static Sprite Spr(string name) => Sprite.Create(Tex(name), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
	/// <summary>
	/// The material has no shader; only its name and texture carry meaning here.
	/// </summary>
	static Material Mat(string name, Texture tex = null) { var m = new Material((Shader)null) { name = name }; if (tex != null) m.mainTexture = tex; return m; }
	/// <summary>
	/// Mono at 44100 samples per second, so 4.2 seconds is 185220 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	static Image Img(string name, GameObject parent, Sprite sprite = null) { var i = Ui(name, parent).AddComponent<Image>(); i.sprite = sprite; return i; }
	static Text Txt(string name, GameObject parent, string text) { var t = Ui(name, parent).AddComponent<Text>(); t.text = text; return t; }
	static GameObject Shape(string name, GameObject parent, Material mat, float x = 0, float y = 0, float z = 0) {
		var g = Obj(name, parent, x, y, z);
		// An empty mesh named after the object, enough for renderers and lookups by name.
		g.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = name };
		g.AddComponent<MeshRenderer>().sharedMaterial = mat;
		return g;
	}
	/// <summary>
	/// make is called with 0 to n-1, in order.
	/// </summary>
	static T[] Many<T>(int n, Func<int, T> make) => Enumerable.Range(0, n).Select(make).ToArray();
	static Camera Cam(string name, GameObject parent) => Obj(name, parent).AddComponent<Camera>();

	/// <summary>The kit's rig: LCVR with one LCVRHead, its three eyes, the lens on the centre eye and mouse rotation.</summary>
	static LCVRHead Rig(GameObject parent, bool use1DDistortionMap = false) {
		// Hierarchy: LCVR, then LCVRHead, then LeftEye, RightEye and CenterEye.
		var lcvr = Obj("LCVR", parent).AddComponent<LCVR>();
		var head = Obj("LCVRHead", lcvr.gameObject).AddComponent<LCVRHead>();
		Set(head, "leftEye", Cam("LeftEye", head.gameObject));
		Set(head, "rightEye", Cam("RightEye", head.gameObject));
		var center = Cam("CenterEye", head.gameObject);
		// The centre camera starts disabled and carries the lens.
		center.enabled = false;
		var lens = center.gameObject.AddComponent<LCVRLens>();
		lens.HMDType = LCVRLens.HMD_TYPE.HACOSCO_DX;
		Set(lens, "use1DDistortionMap", use1DDistortionMap);
		Set(head, "centerEye", center);
		head.gameObject.AddComponent<LCVRHeadMouseRotation>();
		// The LCVR component gets this single head as its only entry.
		Set(lcvr, "heads", new[] { head });
		return head;
	}

	// --- scene 1: the title and the game ---
	static void Game() {
		var canvas = Ui("Canvas");
		var menuObj = Obj("Menu");
		menuObj.AddComponent<AudioSource>();
		var m = menuObj.AddComponent<menuScript>();
		m.IPLogoImage = Img("IPLogo", canvas, Spr("iplogo"));
		m.PrironoLogoImage = Img("PrironoLogo", canvas, Spr("prironologo"));
		m.LogoImage = Img("Logo", canvas, Spr("titlelogo"));
		m.CN = Txt("CN", canvas, "(C) NOTICE");
		m.MonsterImage = Many(4, i => Img("Monster" + i, canvas, Spr("monster" + i)));
		m.MonsterCharaJ = Many(4, i => Txt("MonsterCharaJ" + i, canvas, "せいかく" + (i + 1)));
		m.MonsterNameJ = Many(4, i => Txt("MonsterNameJ" + i, canvas, "なまえ" + (i + 1)));
		m.MonsterCharaE = Many(4, i => Txt("MonsterCharaE" + i, canvas, "CHARACTER " + (i + 1)));
		m.MonsterNameE = Many(4, i => Txt("MonsterNameE" + i, canvas, "NAME " + (i + 1)));
		m.Dot = new[] { Img("DotImage", canvas, Spr("dot")), Img("BigDotImage", canvas, Spr("bigdot")) };
		m.DotText = new[] { Txt("DotText", canvas, "10 PTS"), Txt("BigDotText", canvas, "50 PTS") };
		GameObject Anime(string name) {
			var g = Obj(name);
			g.AddComponent<SpriteRenderer>().sprite = Spr(name);
			g.AddComponent<Animator>();
			return g;
		}
		m.DotAnime = Anime("DotAnime"); m.PMAnime = Anime("PMAnime"); m.BlinkyAnime = Anime("BlinkyAnime");
		m.PinkyAnime = Anime("PinkyAnime"); m.InkyAnime = Anime("InkyAnime"); m.ClydeAnime = Anime("ClydeAnime");
		m.CoffeeBreakPin = Anime("CoffeeBreakPin");
		m.BGM = new[] { Clip("startjingle", 4.2f), Clip("coffeebreak", 11), Clip("coffeebreak2", 6) };
		m.SCOREINDEX = Many(5, i => Txt("ScoreIndex" + i, canvas, new[] { "1ST", "2ND", "3RD", "4TH", "5TH" }[i]));
		m.SCORETEXT = Many(5, i => Txt("ScoreText" + i, canvas, "0"));
		m.tapText = Ui("TapText", canvas);
		m.tapText.AddComponent<Text>().text = "TAP TO START";
		m.tapText.AddComponent<Animator>();
		m.cText = Ui("CText", canvas);
		m.cText.AddComponent<Text>().text = "(C) NOTICE";
		m.menuImage = Ui("MenuImage", canvas);
		m.menuImage.AddComponent<Image>().sprite = Spr("menu");
		m.ContinueText = Txt("ContinueText", m.menuImage, "CONTINUE");
		m.NewGameText = Txt("NewGameText", m.menuImage, "NEW GAME");
		m.menuBlinky = Many(2, i => Img("MenuBlinky" + i, m.menuImage, Spr("menublinky")));
		// Their onClick calls menuScript.pushmenubutton(true) and (false).
		m.menuButton = new[] { Img("ContinueButton", canvas, Spr("button")).gameObject, Img("NewGameButton", canvas, Spr("button")).gameObject };

		// Facing +x along the south edge. Dots at (0,0,-20) and (5,0,-20) lie 2.5 away, beyond
		// eatDistance 1.5, so neither is eaten at start.
		var player = Obj("Player", null, 2.5f, 0, -20);
		player.transform.rotation = Quaternion.Euler(0, 90, 0);
		// PlayerScript looks for its LCVRHead in Start, so adding the rig after it still works.
		var ps = player.AddComponent<PlayerScript>();
		var head = Rig(player);
		ps.menu = m;

		// Start points of the four enemies, set from index i.
		var enemyStart = new[] { new Vector3(0, 0, 4), new Vector3(-3, 0, 0), new Vector3(0, 0, 0), new Vector3(3, 0, 0) };
		ps.enemyObj = Many(4, i => {
			var e = Obj("Enemy" + i, null, enemyStart[i].x, 0, enemyStart[i].z);
			e.AddComponent<NavMeshAgent>().speed = 4;
			var es = e.AddComponent<enemyScript>();
			es.enemyNum = i;
			// Enemies are given the head object, not the player root, as target.
			es.target = head.gameObject;
			es.enemyMaterial = new[] { Mat("enemy" + i), Mat("ijike"), Mat("ijikeWhite"), Mat("eyesOnly") };
			es.enemyBody = Many(2, b => Shape("Enemy" + i + "Body" + b, e, es.enemyMaterial[0]));
			es.mouthObj = Shape("Enemy" + i + "Mouth", e, Mat("mouth"));
			es.eyeTexture = new[] { Tex("eyeNormal"), Tex("eyeIjike") };
			es.enemyEyeMaterial = Mat("eye" + i, es.eyeTexture[0]);
			Shape("Enemy" + i + "Eyes", e, es.enemyEyeMaterial);
			return e;
		});

		// A square walk of 40 units: big dots at the corners, seven dots along each side.
		var dotMat = Mat("dot");
		int n = 0;
		for (int side = 0; side < 4; side++)
			for (int k = 1; k <= 7; k++) {
				// k=1 to 7 gives t=-15 to 15 in steps of 5; four sides make 28 dots, Dot0 to
				// Dot27.
				float t = -20 + 5 * k;
				var p = side switch { 0 => new Vector3(t, 0, -20), 1 => new Vector3(20, 0, t), 2 => new Vector3(-t, 0, 20), _ => new Vector3(-20, 0, -t) };
				Shape("Dot" + n++, null, dotMat, p.x, 0, p.z).tag = "dot";
			}
		// Corner names follow compass letters, such as BigDotWN for (-20,20). They fill
		// PlayerScript's quadrants 0 to 3 in this order.
		foreach (var (x, z) in new[] { (-20, 20), (20, 20), (-20, -20), (20, -20) })
			Shape($"BigDot{(x < 0 ? "W" : "E")}{(z < 0 ? "S" : "N")}", null, Mat("bigdot"), x, 0, z).tag = "bigdot";
		// Stage256 finds NormalMaze by name, so it must be created first.
		Shape("NormalMaze", null, Mat("maze"));
		ps.items256 = Stage256();

		// Decorations.
		foreach (var (name, small, x) in new[] { ("FlagSmall", true, -30f), ("FlagLarge", false, 30f) }) {
			var pole = Obj(name + "Pole", null, x, 0, 30);
			Shape(name, pole, Mat("flag")).AddComponent<flagScript>().isSmall = small;
		}
		// Stars at x -10, 0 and 10, at height 20 and z 40.
		for (int i = 0; i < 3; i++) Shape("BlinkStar" + i, null, Mat("star"), -10 + 10 * i, 20, 40).AddComponent<BlinkScript>();
	}

	/// <summary>The objects of the stage 256 recollection.</summary>
	static Items256Script Stage256() {
		var it = Obj("Items256").AddComponent<Items256Script>();
		var campos = Obj("CameraPos256", null, 0, 10, -30);
		campos.transform.localRotation = Quaternion.Euler(10, 0, 0);
		var canvas = Ui("Canvas_forCenter");
		it.CanvasCenter = canvas;
		it.NormalMaze = GameObject.Find("NormalMaze");
		it.ABCmaze = Shape("ABCmaze", null, Mat("abcmaze"));
		// The alphabet maze stays hidden until the 256 event shows it.
		it.ABCmaze.SetActive(false);
		it.enemyObj = Many(4, i => {
			// Enemies at x -6, -2, 2 and 6, at z -28.
			var e = Obj("Enemy256_" + i, null, -6 + 4 * i, 0, -28);
			var s = e.AddComponent<enemy256Script>();
			s.enemyBody = Many(2, b => Shape("Enemy256_" + i + "Body" + b, e, Mat("enemy" + i)));
			s.enemyBodyAlphabet = Shape("Enemy256_" + i + "Alphabet", e, Mat("alphabet"));
			s.eyeTexture = Tex("eyeAlphabet");
			s.eyeNormal = Tex("eyeNormal");
			s.enemyEyeMaterial = Mat("eye256_" + i, s.eyeNormal);
			Shape("Enemy256_" + i + "Eyes", e, s.enemyEyeMaterial);
			return e;
		});
		// Texts 1000, 2000 and 3000, made without a parent.
		it.dummyScore = Many(3, i => Txt("DummyScore" + i, null, (i + 1) * 1000 + "").gameObject);
		it.flip256 = new[] { Spr("flip255"), Spr("flip256a"), Spr("flip256b") };
		it.board255 = Many(2, i => Img("Board255_" + i, canvas, it.flip256[0]));
		it.boardBlack = Many(2, i => Img("BoardBlack" + i, canvas, Spr("black")));
		// Alpha 0 makes both boards start fully transparent.
		foreach (var img in it.board255.Concat(it.boardBlack)) img.color = new Color(1, 1, 1, 0);
		for (int i = 0; i < 2; i++) {
			var d = Img("DummyBoard" + i, canvas, Spr("dummy0")).gameObject.AddComponent<dummyBoardScript>();
			d.IMG = d.GetComponent<Image>();
			// Each board can switch among sprites dummy0 to dummy2.
			d.DummySprite = Many(3, k => Spr("dummy" + k));
		}
		it.codeParticle = Many(5, i => Obj("CodeParticle" + i).AddComponent<ParticleSystem>());
		return it;
	}
}
