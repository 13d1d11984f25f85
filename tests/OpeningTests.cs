/*
 * Drives the opening scenes through the test host and checks what they show and which scene they
 * load. Each test opens a scene by name and sends script calls, keys, drags and taps through Do.
 * It moves time forward with Wait or Host.Step, then reads object state or Host fields such as
 * LoadedScene, Log and QuitRequested. Slides records the manual sprites frame by frame and leaves
 * the last slide's duration in the shared static lastSlideTime, so read that value right after the
 * call it belongs to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OpeningTests : SceneTest {
	/// <summary>
	/// Builds a call command addressed to Select and selectLenzScript; call carries the method name
	/// and its argument, as in "setLenz true".
	/// </summary>
	static void Select(string call) => Do("call Select selectLenzScript " + call);
	static float Y(string name) => ((RectTransform)Obj(name).transform).anchoredPosition.y;

	/// <summary>
	/// Written by each Slides call and overwritten by the next one.
	/// </summary>
	static float lastSlideTime;
	/// <summary>The manual slides shown, in order, until scene 1 takes over; lastSlideTime is how long the last one stayed.</summary>
	static List<string> Slides(bool twoLenses) {
		Open("select");
		Do("wait 0.5");
		Select("setLenz " + twoLenses);
		var seen = new List<string>();
		float shownAt = 0;
		// Steps one frame at a time for at most 600 frames and stops once any scene is loaded. A
		// sprite is added only when it differs from the last one, so a slide lasting many frames
		// counts once, and shownAt keeps the time it first appeared.
		for (int i = 0; i < 600 && Host.LoadedScene == 0; i++) {
			var s = Get<Image>("ManualImage").sprite.name;
			if (seen.LastOrDefault() != s) { seen.Add(s); shownAt = Time.time; }
			Host.Step();
		}
		// Runs from the last slide change to the frame the loop ended, whether scene 1 loaded or
		// the 600-frame cap was reached.
		lastSlideTime = Time.time - shownAt;
		return seen;
	}

	[Fact]
	public void LensChoiceShowsItsOwnSlidesThenTheTitleInItsViewMode() {
		Assert.Equal(new[] { "manual2_0", "manual2_1", "manual2_2" }, Slides(true));
		// The final two-lens slide must stay between 3 and 3.2 seconds before the next scene
		// loads.
		Assert.InRange(lastSlideTime, 3f, 3.2f);
		Wait(0.1f);
		Assert.Equal(LCVRHead.VIEW_MODE.SIDE_BY_SIDE, Get<LCVRHead>("LCVRHead").ViewMode);
		// The second run reopens select and picks one lens; afterwards the stored choice reads
		// false and only the centre camera renders.
		Assert.Equal(new[] { "manual1_0", "manual1_1" }, Slides(false));
		Assert.Equal(1, Host.LoadedScene);
		Wait(0.1f);
		Assert.False(selectLenzScript.getLenz());
		Assert.Equal(LCVRHead.VIEW_MODE.SINGLE, Get<LCVRHead>("LCVRHead").ViewMode);
		Assert.True(Get<Camera>("CenterEye").enabled);
		Assert.False(Get<Camera>("LeftEye").enabled);
	}

	[Fact]
	public void SoundOffMutesTheTitle() {
		Open("select");
		Select("soundButtonPressed true");
		Assert.Equal("sound_off", Get<Image>("SoundImage").sprite.name);
		Do("wait 0.5");
		Select("setLenz true");
		Wait(11);
		Assert.Equal(1, Host.LoadedScene);
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void PanelsSlideInAndCloseBackToWhereTheyWere() {
		Open("select");
		Wait(0.1f);
		// Each tuple names the button call, the panel it moves and the scroll area inside it;
		// settings has no scroll area.
		foreach (var (call, panel, scroll) in new[] { ("settingBtPressed", "SettingBase", null), ("manual1btPressed", "Manual1Base", "Manual1Scroll"),
			("manual2btPressed", "Manual2Base", "Manual2Scroll"), ("creditsPressed", "CreditsBase", "CreditsScroll") }) {
			Select(call + " true");
			Wait(0.3f);
			Assert.Equal(0f, Y(panel));
			// Moves the content to 150 so the check after closing proves that closing sets the
			// scroll to -200 rather than keeping the dragged value.
			if (scroll != null) ((RectTransform)Obj(scroll).transform).anchoredPosition = new Vector2(0, 150);
			Select(call + " false");
			Wait(0.3f);
			Assert.Equal(-361f, Y(panel));
			if (scroll != null) Assert.Equal(-200f, Y(scroll));
		}
	}

	[Fact]
	public void BackKeyQuitsOnAndroid() {
		Open("select", flags: "android");
		Do("key Escape 0.1");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void SupportMailOpensAMailtoWithSubjectAndDeviceDetails() {
		Open("select");
		Do("call ContactButton openMailerScript goMailer");
		// The last log line holds a time stamp and the opened URL; the body is everything after
		// the six characters of "&body=", decoded before matching.
		var url = Host.Log.Last();
		Assert.StartsWith("[0.00] OpenURL mailto:support@contact.example?subject=%E3%80%8C", url);
		var body = Uri.UnescapeDataString(url.Substring(url.IndexOf("&body=") + 6));
		Assert.Contains("ver 1.0.0\nDeviceModel  : ", body);
		Assert.Contains("DeviceName   : " + Environment.MachineName + "\n", body);
	}

	[Fact]
	public void StartGateLightsWhenLookedAtAndATapLoadsTheTitle() {
		Open("start");
		Wait(0.2f);
		Assert.Equal("startbutton", Get<Renderer>("StartButton").sharedMaterial.name);
		Assert.False(Get<Renderer>("TapMark").enabled);
		// A 60-unit horizontal drag turns the view onto the gate; within 0.3 s the material swaps
		// to the lit one and the tap mark shows.
		Do("drag 60 0; wait 0.3");
		Assert.Equal("startbutton_lit", Get<Renderer>("StartButton").sharedMaterial.name);
		Assert.True(Get<Renderer>("TapMark").enabled);
		Do("tap; wait 0.1");
		Assert.True(Obj("LoadingBarUI0").activeSelf);
		// 0.1 s after the tap the bar has started but is not yet full.
		Assert.InRange(Obj("LoadingBar1").transform.localScale.x, 0.1f, 0.5f);
		Wait(0.5f);
		Assert.Equal(1, Host.LoadedScene);
	}

	[Fact]
	public void LoadingSceneLoadsTheTitle() {
		// The loading scene loads scene 3 within 0.4 s, and scene 1 follows within another 0.2 s.
		Open("load");
		Wait(0.4f);
		Assert.Equal(3, Host.LoadedScene);
		Wait(0.2f);
		Assert.Equal(1, Host.LoadedScene);
		NoErrors();
	}

	[Fact]
	public void FlagsSpinThenHopAndStarsBlink() {
		Open("game");
		var flag = Obj("FlagSmall").transform;
		var toggles = new int[3];
		var was = Enumerable.Range(0, 3).Select(i => Get<Renderer>("BlinkStar" + i).enabled).ToArray();
		// Frame numbers fix the checks: by frame 60 the flag has turned to 180 degrees. By frame
		// 136 it is at height 20, and at frames 128 and 143 it sits between 16 and 19, on the way
		// up or down.
		for (int f = 1; f <= 1500; f++) {
			Host.Step();
			if (f == 60) Assert.Equal(180f, flag.eulerAngles.y, 1);
			if (f == 128 || f == 143) Assert.InRange(flag.localPosition.y, 16f, 19f);
			if (f == 136) Assert.Equal(20f, flag.localPosition.y, 0);
			// Counts each on/off change per star; at least two changes over 1500 frames shows a
			// blink rather than a single switch.
			for (int i = 0; i < 3; i++) {
				bool now = Get<Renderer>("BlinkStar" + i).enabled;
				if (now != was[i]) toggles[i]++;
				was[i] = now;
			}
		}
		Assert.All(toggles, t => Assert.True(t >= 2));
		Assert.Equal(5f, Obj("FlagLarge").transform.localPosition.y, 0);
	}
}
