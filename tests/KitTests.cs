/*
 * Checks the head-mounted view kit in the kit scene. Look feeds a gyroscope attitude for a yaw,
 * and Decode reads a float back from a distortion-map pixel. Stepping simulated time, the tests
 * cover gyroscope setup, eye placement and view modes, mouse turning with its coasting, the lens
 * maps and shaders, gazed markers and their gauges, billboard sprites, levers and a bobbing tag.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class KitTests : SceneTest {
	/// <summary>The gyroscope attitude that turns the head to yaw degrees, level with the horizon.</summary>
	static void Look(float yaw) {
		// Yaw 0 gives (0.7071, 0, 0, 0.7071); yaw 180 gives (0, -0.7071, -0.7071, 0).
		float c = Mathf.Cos(yaw * Mathf.Deg2Rad / 2) * 0.70710678f, s = Mathf.Sin(yaw * Mathf.Deg2Rad / 2) * 0.70710678f;
		Input.gyro.attitude = new Quaternion(c, -s, -s, c);
	}
	static Transform Head => Obj("LCVRHead").transform;
	/// <summary>
	/// r is the magnitude, g the power of two offset by 128, and b above 0.5 a positive sign: r
	/// 0.5, g 129/255 and b 1 decode to 0.5 * 2 = 1.
	/// </summary>
	static float Decode(Color c) => c.r * Mathf.Pow(2, (float)System.Math.Round(c.g * 255) - 128) * (c.b > 0.5f ? 1 : -1);

	[Fact]
	public void LcvrEnablesTheGyroscopeOrWarnsAndKeepsTheScreenAwake() {
		Open("kit", flags: "gyro");
		Assert.True(Input.gyro.enabled);
		Wait(0.1f);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Same(Get<LCVR>("LCVR"), LCVR.Instance);
		Assert.Same(Get<LCVRHead>("LCVRHead"), LCVR.Instance.Heads[0]);
		Open("kit");
		// Without the gyro flag, the kit logs this warning at time 0 and leaves the gyroscope off.
		Assert.Contains("[0.00] Warning: Gyro is not supported!", Host.Log);
		Assert.False(Input.gyro.enabled);
	}

	[Fact]
	public void HeadPlacesTheEyesFollowsTheGyroAndTogglesItsViewMode() {
		Open("kit", flags: "gyro");
		Look(-60);
		Wait(0.1f);
		Assert.Equal(new Vector3(-0.03f, 0, 0), Obj("LeftEye").transform.localPosition);
		Assert.Equal(new Vector3(0.03f, 0, 0), Obj("RightEye").transform.localPosition);
		Assert.Equal(300f, Head.eulerAngles.y, 1);
		Assert.Equal(0f, Quaternion.Angle(Head.rotation, Quaternion.Euler(0, -60, 0)), 1);
		// While the gyroscope steers, a mouse drag leaves the yaw at 300 (that is, -60).
		Do("drag 100 0");
		Assert.Equal(300f, Head.eulerAngles.y, 1);
		Do("call LCVRHead LCVRHead ToggleViewMode");
		Assert.True(Get<Camera>("CenterEye").enabled);
		Assert.False(Get<Camera>("LeftEye").enabled || Get<Camera>("RightEye").enabled);
		Do("call LCVRHead LCVRHead ViewMode SIDE_BY_SIDE");
		Assert.False(Get<Camera>("CenterEye").enabled);
		Assert.True(Get<Camera>("LeftEye").enabled && Get<Camera>("RightEye").enabled);
	}

	[Fact]
	public void MouseDragTurnsTheHeadWhichCoastsToAStopWithThePitchHeld() {
		Open("kit");
		Do("drag 80 0");
		float released = Head.eulerAngles.y;
		Host.Step();
		float step1 = Head.eulerAngles.y - released;
		Host.Step();
		float step2 = Head.eulerAngles.y - released - step1;
		Assert.True(step1 > 0);
		// Once the drag is released, the turn shrinks to three quarters of itself each frame.
		Assert.Equal(0.75f, step2 / step1, 2);
		Wait(1);
		float stopped = Head.eulerAngles.y;
		Wait(0.5f);
		Assert.Equal(stopped, Head.eulerAngles.y);
		Assert.InRange(stopped, 55f, 75f);
		// A long downward drag holds the pitch at 275 degrees, that is -85.
		Do("drag 0 3000; wait 1");
		Assert.Equal(275f, Head.eulerAngles.x, 1);

		Open("kit");
		// With reverseH, the same drag turns the other way and ends between 285 and 305.
		SetField(Get<LCVRHeadMouseRotation>("LCVRHead"), "reverseH", true);
		Do("drag 80 0; wait 1");
		Assert.InRange(Head.eulerAngles.y, 285f, 305f);
		// WITHOUT_BUTTON turns on plain mouse moves: -80 pixels with reverseH still set gives 50
		// to 70 degrees.
		Do("call LCVRHead LCVRHeadMouseRotation InputMethod WITHOUT_BUTTON");
		float before = Head.eulerAngles.y;
		Host.Step();
		Input.mousePosition += new Vector3(-80, 0, 0);
		Wait(1);
		Assert.InRange(Head.eulerAngles.y - before, 50f, 70f);
	}

	[Fact]
	public void LensBuildsTheEncodedMapAndRefillsItForANewCurve() {
		Open("kit");
		Wait(0.1f);
		var lens = Get<LCVRLens>("CenterEye");
		var map = (Texture2D)Field(lens, "distortionTexture");
		Assert.Equal((2048, 1), (map.width, map.height));
		Assert.Equal("LCVRKit/LCVRLens1D", ((Material)Field(lens, "material")).shader.name);
		// The 1D map spans radius 0 to √2 over 2048 texels, so texel 1000 holds the curve at 1000
		// * √2 / 2048 ≈ 0.69.
		Assert.Equal(lens.DistortionCurve.Evaluate(1000 * Mathf.Sqrt(2) / 2048), Decode(map.GetPixel(1000, 0)), 5);

		// On Android the 1D map is refused, and a 640 by 360 map covering the whole view is built
		// instead.
		Open("kit", flags: "android");
		Wait(0.1f);
		Assert.Contains(Host.Log, l => l.Contains("use1DDistortionMap is not supported on Android."));
		lens = Get<LCVRLens>("CenterEye");
		map = (Texture2D)Field(lens, "distortionTexture");
		var material = (Material)Field(lens, "material");
		Assert.Equal("LCVRKit/LCVRLens", material.shader.name);
		Assert.Same(map, material.GetTexture("_DistMap"));
		Assert.Equal((640, 360), (map.width, map.height));
		// Radius in a view scaled to -1..1 each way: (500, 300) maps to about (0.56, 0.67), a
		// radius of about 0.87.
		float Radius(int x, int y) => new Vector2((x - 320) / 320f, (y - 180) / 180f).magnitude;
		Assert.Equal(lens.DistortionCurve.Evaluate(Radius(500, 300)), Decode(map.GetPixel(500, 300)), 5);
		// Alpha is 1 near the centre and 0 in the corner.
		Assert.Equal(1f, map.GetPixel(330, 190).a);
		Assert.Equal(0f, map.GetPixel(0, 0).a);
		float before = Decode(map.GetPixel(500, 300));
		// A new HMD type refills the same texture from the new curve.
		Do("call CenterEye LCVRLens HMDType GOOGLE_CARDBOARD; wait 0.1");
		Assert.NotEqual(before, Decode(map.GetPixel(500, 300)));
		Assert.Equal(lens.DistortionCurve.Evaluate(Radius(500, 300)), Decode(map.GetPixel(500, 300)), 5);
		Do("call LCVRHead LCVRHead ToggleViewMode; wait 0.1");
		Assert.Equal(640, material.GetTexture("_MainTex").width);

		// Hiding LCVRLens1D.shader makes Shader.Find fail; the finally block puts it back so later
		// tests still find it.
		var shader = System.IO.Path.Combine(System.AppContext.BaseDirectory, "LCVRLens1D.shader");
		System.IO.File.Move(shader, shader + ".off");
		try {
			Open("kit");
			Do("call LCVRHead LCVRHead ToggleViewMode; wait 0.1");
		} finally { System.IO.File.Move(shader + ".off", shader); }
		Assert.Contains(Host.Log, l => l.Contains("LCVRLens shader not found!"));
		NoErrors();
	}

	[Fact]
	public void GazedMarkersFireOnceShowTheirNameAndAllRestartAfterTheThird() {
		Open("kit", flags: "gyro");
		Look(180);
		Wait(2);
		Assert.DoesNotContain(Host.Log, line => line.Contains("OnSelected"));
		Look(0);
		// The label appears between 1.7 and 1.9 seconds of gaze and is hidden again 1.1 seconds
		// later.
		Wait(1.7f);
		Assert.False(Obj("PopupLabel").activeSelf);
		Wait(0.2f);
		Assert.Equal("Marker1", Get<Text>("PopupLabel").text);
		Assert.True(Obj("PopupLabel").activeSelf);
		Wait(1.1f);
		Assert.False(Obj("PopupLabel").activeSelf);
		Wait(2);
		Assert.Equal(1, (int)Field(Get<LCVRMarkerUIReceiver>("MarkerReceiver"), "counter"));
		Look(-30);
		Wait(2);
		Look(30);
		Wait(2);
		Assert.Equal("Marker2", Get<Text>("PopupLabel").text);
		// The third selection, Marker2, sets counter back to 0, and Marker1 fires again after
		// that.
		Assert.Equal(0, (int)Field(Get<LCVRMarkerUIReceiver>("MarkerReceiver"), "counter"));
		Look(0);
		Wait(2);
		Assert.Equal("Marker1", Get<Text>("PopupLabel").text);
		NoErrors();
	}

	[Fact]
	public void CircleGaugeGrowsByEighthsAndTheLinearGaugeByWidth() {
		Open("kit", flags: "gyro");
		Look(0);
		Wait(0.1f);
		var circle = Get<LCVRMarkerUI>("Marker1");
		var counts = new[] { 0.06f, 0.2f, 0.3f, 0.45f, 0.55f, 0.7f, 0.8f, 0.9f, 1f }.Select(t => {
			// Subtracting one frame's deltaTime makes elapsedTime equal t * 1.6 after the step, so
			// t is the fraction of a 1.6-second gaze.
			SetField(circle, "elapsedTime", t * 1.6f - Time.deltaTime);
			Host.Step();
			return Get<MeshFilter>("Marker1").sharedMesh.GetIndices(1).Length;
		});
		// The gauge gains one triangle (3 indices) at a time: fractions 0.2 and 0.3 both give 6
		// indices.
		Assert.Equal(new[] { 3, 6, 6, 9, 9, 12, 12, 15, 15 }, counts);
		Look(30);
		Wait(0.1f);
		SetField(Get<LCVRMarkerUI>("Marker2"), "elapsedTime", 0.8f - Time.deltaTime);
		Host.Step();
		var v = Get<MeshFilter>("Marker2").sharedMesh.vertices;
		// Half of 1.6 seconds puts vertex 5 midway between vertices 4 and 1.
		Assert.Equal((v[4] + v[1]) * 0.5f, v[5]);
		Assert.Equal(MeshTopology.Quads, Get<MeshFilter>("Marker2").sharedMesh.GetTopology(1));
	}

	[Fact]
	public void SpriteShowsItsRectOnABillboardQuad() {
		Open("kit", flags: "gyro");
		Look(0);
		Wait(0.1f);
		var mesh = Get<MeshFilter>("Sprite").sharedMesh;
		// UVs are compared as text to avoid float noise; the sprite's rect covers u 0.25 to 0.5
		// and v 0 to 0.5.
		Assert.Equal(new[] { new Vector2(0.25f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0.25f, 0), new Vector2(0.5f, 0) }.Select(u => u.ToString()), mesh.uv.Select(u => u.ToString()));
		Assert.Equal(new Vector3(-0.5f, 0.5f, 0), mesh.vertices[0]);
		Assert.Equal("LCVRKit/LCVRSprite", Get<Renderer>("Sprite").sharedMaterial.shader.name);
		// reverseU moves u at vertex 0 to 0.5, and rotationZ 90 moves vertex 0 to (-0.5, -0.5, 0).
		SetField(Get<LCVRSprite>("Sprite"), "reverseU", true);
		SetField(Get<LCVRSprite>("Sprite"), "rotationZ", 90f);
		Wait(0.1f);
		Assert.Equal(new Vector2(0.5f, 0.5f).ToString(), mesh.uv[0].ToString());
		Assert.Equal(new Vector3(-0.5f, -0.5f, 0), mesh.vertices[0]);
		Look(30);
		SetField(Get<LCVRSprite>("Sprite"), "rotationZ", 0f);
		Wait(0.1f);
		// With the head at yaw 30, the quad's vertices turn with it.
		Assert.Equal(0f, Vector3.Distance(Quaternion.Euler(0, 30, 0) * new Vector3(-0.5f, 0.5f, 0), mesh.vertices[0]), 4);
		Look(0);
		Obj("Sprite").transform.rotation = Quaternion.Euler(40, 0, 0);
		SetField(Get<LCVRSprite>("Sprite"), "rotationZ", 90f);
		Wait(0.1f);
		// Even with the sprite tilted 40 degrees about x, vertex 0 taken as a world direction is
		// still (-0.5, -0.5, 0).
		Assert.Equal(0f, Vector3.Distance(new Vector3(-0.5f, -0.5f, 0), Obj("Sprite").transform.TransformDirection(mesh.vertices[0])), 4);
		// Distance from a point to the line through two points: (0,1,0) is 1 from the x axis and
		// (3,4,0) is 4.
		Assert.Equal(1f, LCVRMath.CalcDistancePointAndLine(new Vector3(0, 1, 0), Vector3.zero, new Vector3(2, 0, 0)), 5);
		Assert.Equal(4f, LCVRMath.CalcDistancePointAndLine(new Vector3(3, 4, 0), Vector3.zero, new Vector3(1, 0, 0)), 5);
	}

	[Fact]
	public void GazedLeverTiltsAndHandsOverToTheOtherWithTheIndicator() {
		Open("kit", flags: "gyro");
		Look(-60);
		// After 0.8 s of gaze at lever A, its handle has tilted back to between 330 and 359.
		Wait(0.8f);
		Assert.InRange(Obj("LeverAHandle").transform.localEulerAngles.x, 330f, 359f);
		Wait(1.2f);
		// By 2 seconds, lever A has thrown to 45, handed over to lever B and turned the indicator
		// to 90.
		Assert.False(Get<LCVRLeverUI>("LeverA").enabled);
		Assert.True(Get<LCVRLeverUI>("LeverB").enabled);
		Assert.Equal(45f, Obj("LeverAHandle").transform.localEulerAngles.x, 0);
		Assert.Equal(90f, Obj("Indicator").transform.localEulerAngles.z, 0);
		// Gazing at B swings the indicator to 270 and gives control back to A.
		Look(60);
		Wait(2f);
		Assert.True(Get<LCVRLeverUI>("LeverA").enabled);
		Assert.Equal(270f, Obj("Indicator").transform.localEulerAngles.z, 0);
	}

	[Fact]
	public void TagBobs() {
		Open("kit");
		Wait(0.25f);
		// The tag sits 0.02 above 0.8 at 0.25 s and 0.02 below it at 0.75 s.
		Assert.Equal(0.82f, Obj("Tag").transform.localPosition.y, 3);
		Wait(0.5f);
		Assert.Equal(0.78f, Obj("Tag").transform.localPosition.y, 3);
	}
}
