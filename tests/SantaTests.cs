/*
 * Exercises the Santa model viewer, whose controls are IMGUI buttons and boxes read back from
 * GUI.controls after each frame. Tap finds a control by its exact text and taps its rect, so
 * renaming a button means changing the string here. Page and States pick controls by kind,
 * position and width. The tests cover paging of motion buttons, key control in interactive mode,
 * model and colour cycling, and camera zoom and orbit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SantaTests : SceneTest {
	/// <summary>
	/// Order matters: model change steps through this list and wraps from the last entry back to
	/// the first.
	/// </summary>
	static readonly string[] Models = { "Santa_00", "Santa_00_low", "Santa_00_SD", "Santa_01", "Santa_01_low", "Santa_01_SD" };

	/// <summary>Taps the IMGUI control of the last frame that shows this text.</summary>
	static void Tap(string text) {
		// Uses the first match among the last frame's controls and throws if no control has this
		// text.
		Do("tap " + Show.TapPoint(GUI.controls.First(c => c.text == text).rect));
	}
	static string Page => GUI.controls.First(c => c.kind == "Box" && c.text.Contains("/")).text;
	/// <summary>
	/// Motion buttons are the 120-wide buttons above y 200 and left of x 1000; the first page holds
	/// ten of them.
	/// </summary>
	static string[] States => GUI.controls.Where(c => c.kind == "Button" && c.rect.y < 200 && c.rect.width == 120 && c.rect.x < 1000).Select(c => c.text).ToArray();
	static Animator Anim(string model) => Get<Animator>(model);

	/// <summary>
	/// The short wait lets one GUI frame run so controls exist before a test reads them.
	/// </summary>
	static void Open() { SceneTest.Open("santa"); Wait(0.1f); }

	[Fact]
	public void MotionButtonsPageBothWaysAndPlayTheirStateWithItsItem() {
		Open();
		Assert.Equal("001  /  003", Page);
		Assert.Equal(10, States.Length);
		// Paging wraps both ways: three taps of >> go 002, 003, then back to 001, and << from 001
		// lands on the last page, which holds three states.
		Tap(">>");
		Assert.Equal("002  /  003", Page);
		Assert.Equal("Wave", States[2]);
		Tap(">>"); Tap(">>");
		Assert.Equal("001  /  003", Page);
		Tap("<<");
		Assert.Equal(new[] { "Point", "Clap", "WalkWithItem" }, States);
		Tap("WalkWithItem");
		Assert.Equal("WalkWithItem", Anim("Santa_00").state);
		// The item shows with the state that uses it and hides again when a state without one
		// plays.
		Assert.True(Obj("Santa_00_item").activeSelf);
		Tap("Clap");
		Assert.Equal("Clap", Anim("Santa_00").state);
		Assert.False(Obj("Santa_00_item").activeSelf);
	}

	[Fact]
	public void InteractiveModeSwitchesEveryModelAndTheListedKeysDriveIt() {
		Open();
		Tap("InteractiveMode");
		Assert.All(Models, m => Assert.Equal("interactive", Anim(m).runtimeAnimatorController.name));
		Assert.Contains("z key + Arrow : Run", GUI.controls.First(c => c.kind == "Box").text);
		var model = Obj("Santa_00").transform;
		// Holding Up for a second sets Walk; adding Z switches to Run and clears Walk.
		Input.keysHeld.Add(KeyCode.UpArrow);
		Wait(1);
		Assert.True(Anim("Santa_00").GetBool("Walk"));
		Input.keysHeld.Add(KeyCode.Z);
		Wait(1);
		Assert.True(Anim("Santa_00").GetBool("Run") && !Anim("Santa_00").GetBool("Walk"));
		Input.keysHeld.Clear();
		// After a second of walking and a second of running, the model stands at z 5.5.
		Assert.Equal(5.5f, model.position.z, 1);
		Do("key RightArrow 0.5");
		Assert.Equal(60f, model.eulerAngles.y, 0);
		Do("key V 0.1");
		// Each key is checked by the parameter it sets: V sets Failed, and B followed by X leaves
		// Success unset and sets Guard.
		Assert.True(Anim("Santa_00").parameters.ContainsKey("Failed"));
		Do("key LeftAlt 0.1");
		Assert.True(Obj("Santa_00_item").activeSelf);
		Do("key B 0.1; key X 0.1");
		Assert.False(Anim("Santa_00").parameters.ContainsKey("Success"));
		Assert.True(Anim("Santa_00").GetBool("Guard"));
		// Each step holds its keys together for 0.1 s; after this sequence the item shown earlier
		// is hidden again.
		Do("key Z+LeftControl 0.1; key LeftAlt 0.1; key LeftControl+LeftAlt 0.1; key Space 0.1; key C 0.1");
		Assert.All(new[] { "Present", "Take", "SpecialThrow", "Jump", "Damage" }, p => Assert.True(Anim("Santa_00").parameters.ContainsKey(p)));
		Assert.False(Obj("Santa_00_item").activeSelf);
		Tap("ViewerMode");
		Assert.All(Models, m => Assert.Equal("viewer", Anim(m).runtimeAnimatorController.name));
		NoErrors();
	}

	[Fact]
	public void ModelChangeCyclesKeepingPoseAndCameraTargetAndWraps() {
		Open();
		Obj("Santa_00").transform.position = new Vector3(1, 0, 2);
		// Tap i names the current model and switches to the next, wrapping on the sixth tap.
		// Vertices follow 24 >> (i % 3): i = 1 gives Santa_00_low with 12, i = 2 gives Santa_00_SD
		// with 6, and i = 3 gives Santa_01 with 24.
		for (int i = 1; i <= 6; i++) {
			Tap("Model Change\n" + Models[i - 1]);
			Wait(0.2f);
			var now = Models[i % 6];
			Assert.Equal(new[] { now }, Models.Where(m => Obj(m).activeSelf));
			Assert.Equal(new Vector3(1, 0, 2), Obj(now).transform.position);
			Assert.Same(Obj(now).transform, Get<CamControl>("Main Camera").target);
			Assert.StartsWith("\nModel : " + now + "\nVertices : " + (24 >> (i % 3)), GUI.controls.Last(c => c.kind == "Box").text);
		}
	}

	[Fact]
	public void ColourChangeTakesTheNextTextureRoundAndRound() {
		Open();
		var body = Get<Renderer>("Santa_00_body").sharedMaterial;
		Tap("Color Change");
		Assert.Equal("Santa_00_color1", body.mainTexture.name);
		// Starting from color0, one tap gives color1 and two more return to color0, so the
		// textures cycle in threes.
		Tap("Color Change"); Tap("Color Change");
		Assert.Equal("Santa_00_color0", body.mainTexture.name);
	}

	[Fact]
	public void CameraZoomsAndOrbitsOnlyWhileRotationIsOn() {
		Open();
		var cam = Obj("Main Camera").transform;
		// Distance is measured to a point one unit above the model's origin.
		float Distance() => (cam.position - (Obj("Santa_00").transform.position + Vector3.up)).magnitude;
		Assert.Equal(5f, Distance(), 2);
		Tap("Camera Zoom");
		Wait(0.1f);
		Assert.Equal(2f, Distance(), 2);
		// The mouse is reset before each drag so both drags start from the same point.
		Input.mousePosition = new Vector3(640, 360, 0);
		Do("drag 100 0");
		Assert.Equal(30f, cam.eulerAngles.y, 1);
		Tap("Cam Rotate ON");
		Input.mousePosition = new Vector3(640, 360, 0);
		// After the toggle, the button reads OFF and a second identical drag leaves the yaw at 30.
		Do("drag 100 0");
		Assert.Equal(30f, cam.eulerAngles.y, 1);
		Assert.Contains(GUI.controls, c => c.text == "Cam Rotate OFF");
	}
}
