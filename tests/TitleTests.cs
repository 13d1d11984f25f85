/*
 * Plays the title scene's attract loop on a first play with two saved scores and checks what shows
 * at each moment. The waits add up to 1.5 s for the first logo, 6 s for the second, 11 s for the
 * title and 17.5 s for the first monster. Dots follow at 27.5 s, the fourth monster at 44.5 s and
 * scores at 64.5 s; by 70.5 s the loop is back at the first logo.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : SceneTest {
	[Fact]
	public void TitleLoopRunsLogosMonstersDotsWalkAndScoresThenRoundAgain() {
		selectLenzScript.setFirstPlay(true);
		Open("game", "HighScore=12345 Score2nd=800");
		Wait(1.5f);
		Assert.True(Shown("IPLogo"));
		Assert.Equal(1f, Get<Image>("IPLogo").color.a, 2);
		Wait(4.5f);
		Assert.True(Shown("PrironoLogo"));
		Wait(5f);
		Assert.True(Shown("Logo"));
		Assert.True(Shown("TapText"));
		Wait(6.5f);
		Assert.True(Shown("Monster0") && Shown("MonsterCharaJ0") && Shown("MonsterNameJ0"));
		Assert.False(Shown("MonsterCharaE0"));
		Wait(10f);
		Assert.True(Shown("DotImage") && Shown("DotAnime") && Shown("PMAnime"));
		Assert.True(Get<Animator>("PMAnime").GetBool("isAnime"));
		Wait(17f);
		Assert.True(Shown("MonsterCharaE3") && Shown("MonsterNameE3"));
		Assert.False(Shown("MonsterCharaJ3"));
		Wait(20f);
		// 12345 is shown with a thousands separator; 800 needs none.
		Assert.Equal("12,345", Get<Text>("ScoreText0").text);
		Assert.Equal("800", Get<Text>("ScoreText1").text);
		Assert.True(Shown("ScoreText4"));
		Wait(6f);
		Assert.True(Shown("IPLogo"));
		Assert.False(Shown("ScoreText0"));
		NoErrors();
	}
}
