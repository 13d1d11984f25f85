/*
 * Plays whole games in the game scene. Play opens a stage with a chosen gyroscope attitude and
 * PlayerPrefs text. Catch puts an enemy on the player and steps one frame. Each test then lets
 * simulated seconds pass and reads private fields, active flags, audio clips and animator states.
 * Together they check the tap and menu start, walking and eating, frightened and caught enemies,
 * stage clears and breaks, saved scores and pause.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest {
	// Gyroscope attitudes that turn the head east, or leave it looking at the floor (no walking).
	const string East = "gyro 0.7071 0 0 0.7071", Floor = "gyro 0 0 0 1";

	static PlayerScript Player => Get<PlayerScript>("Player");
	static enemyScript Enemy(int i) => Get<enemyScript>("Enemy" + i);
	static int Int(string field) => (int)Field(Player, field);

	static void Play(int stage, string prefs = "", string look = Floor) {
		Open("game", prefs, "gyro");
		Do(look + "; wait 0.1; call Player PlayerScript initGame " + stage);
	}
	/// <summary>
	/// With the enemy placed on the player, one frame is enough for the contact to be handled,
	/// without waiting for a chase.
	/// </summary>
	static void Catch(int enemy) { Obj("Enemy" + enemy).transform.position = Obj("Player").transform.position; Host.Step(); }

	[Fact]
	public void TapStartsStageOneWhenNoStageIsSaved() {
		Open("game");
		Do("wait 11; tap; wait 1.05");
		Assert.Equal(new[] { 1, 3, 0 }, new[] { Int("stageNum"), Int("life"), Int("score") });
		Assert.False(Obj("MenuImage").activeSelf);
		Assert.Equal("startjingle", Get<AudioSource>("Menu").clip.name);
	}

	[Fact]
	public void SavedStageOpensMenuChosenBySwipeWithTwoLensesAndByButtonWithOne() {
		Open("game", "HighStage=3");
		Do("wait 11; tap; wait 1.2");
		Assert.True(Obj("MenuImage").activeSelf);
		Assert.Equal("CONTINUE STAGE 3", Get<Text>("ContinueText").text);
		Assert.False(Obj("ContinueButton").activeSelf);
		Do("swipe 300 500");
		Assert.True(Shown("MenuBlinky1"));
		Do("swipe 500 300; tap; wait 1.2");
		Assert.Equal(3, Int("stageNum"));

		Open("game", "HighStage=3");
		// This must come after Open, since Open puts twoLenz back to true.
		SetStatic<selectLenzScript>("twoLenz", false);
		Do("wait 11; tap; wait 1.2");
		Assert.True(Obj("ContinueButton").activeSelf && Obj("NewGameButton").activeSelf);
		// Pushing with false picks a new game: stage 1, with the head switched to the single view.
		Do("call Menu menuScript pushmenubutton false; wait 1.2");
		Assert.Equal(1, Int("stageNum"));
		Assert.Equal(LCVRHead.VIEW_MODE.SINGLE, Get<LCVRHead>("LCVRHead").ViewMode);
	}

	[Fact]
	public void PlayerWalksWhereTheHeadLooksAndEatsDotsAndBigDot() {
		Play(1, look: East);
		Wait(1);
		Assert.Equal(8.5f, Obj("Player").transform.position.x, 0);
		Wait(2.2f);
		Assert.Equal(80, Int("score"));
		Assert.False(Obj("BigDotES").activeSelf);
		Assert.All(Enumerable.Range(0, 4), i => Assert.Equal("ijike", Enemy(i).IjikeMode()));
		// Six and eight seconds after the 3.2-second mark, enemy 0 is blinking and then all four
		// are normal again.
		Wait(6f);
		Assert.True((bool)Field(Enemy(0), "isBlink"));
		Wait(2f);
		Assert.All(Enumerable.Range(0, 4), i => Assert.Equal("normal", Enemy(i).IjikeMode()));
		NoErrors();
	}

	[Fact]
	public void FrightenedEnemiesEatenScoreInTurnAndComeBackFromHomeAsEyes() {
		Play(1);
		Obj("BigDotES").transform.position = Obj("Player").transform.position;
		Wait(0.1f);
		Catch(0);
		Catch(3);
		// The big dot's 50, then 200 for the first enemy eaten and 400 for the second.
		Assert.Equal(50 + 200 + 400, Int("score"));
		Assert.Equal("eyeonly", Enemy(0).IjikeMode());
		// An eaten enemy is sent home, which enemyPos reports as the origin.
		Assert.Equal(Vector3.zero, Enemy(3).enemyPos());
		Wait(3.2f);
		Assert.Equal("normal", Enemy(0).IjikeMode());
		Assert.Equal(3, Int("life"));
	}

	[Fact]
	public void ChasingEnemyCostsALifeAndRestartsTheStage() {
		Play(4);
		Do("wait 1; " + East + "; wait 1");
		Catch(2);
		Assert.Equal(2, Int("life"));
		// The caught player goes back to (2.5, 0, -20), and enemy 2 goes to the origin with
		// startFlag set.
		Assert.Equal(new Vector3(2.5f, 0, -20), Obj("Player").transform.position);
		Assert.Equal(new Vector3(0, 0, 0), Enemy(2).enemyPos());
		Assert.True((bool)Field(Enemy(2), "startFlag"));
		Wait(1);
		Assert.NotEqual(new Vector3(0, 0, 4), Enemy(0).enemyPos());
	}

	[Fact]
	public void ClearedStagesStartTheNextOrACoffeeBreak() {
		Play(1);
		ClearDots();
		Wait(0.1f);
		Assert.Equal(2, Int("stageNum"));
		Assert.True(Obj("Dot5").activeSelf && Obj("BigDotWN").activeSelf);
		Assert.Equal(2, Player.getHighStageNum());
		// Clearing stage 2 plays the first coffee break with the enemies halted, and stage 3
		// begins 11 seconds later.
		ClearDots();
		Wait(0.5f);
		Assert.Equal("coffeebreak", Get<AudioSource>("Menu").clip.name);
		Assert.Equal("pmCoffeeBreak1", Get<Animator>("PMAnime").state);
		Assert.False((bool)Field(Enemy(0), "startFlag"));
		Wait(11f);
		Assert.Equal(3, Int("stageNum"));
		Assert.True((bool)Field(Player, "isPlay"));

		// Clearing stage 5 plays the second, shorter break: stage 6 is running 6.5 seconds later.
		Play(5);
		ClearDots();
		Wait(0.5f);
		Assert.Equal("pmCoffeeBreak2", Get<Animator>("PMAnime").state);
		Assert.True(Shown("CoffeeBreakPin"));
		Wait(6f);
		Assert.Equal(6, Int("stageNum"));
	}

	[Fact]
	public void ClearingStage255PlaysTheRecollectionThenStage256() {
		// The stage number stays 255 while the recollection runs; the ABC maze shows by 10 seconds
		// and stage 256 starts 17 seconds after that.
		Play(255);
		ClearDots();
		Wait(0.1f);
		Assert.True(Obj("Canvas_forCenter").activeSelf);
		Assert.Equal(255, Int("stageNum"));
		Wait(10f);
		Assert.True(Obj("ABCmaze").activeSelf);
		Assert.False(Obj("NormalMaze").activeSelf);
		Assert.True(Shown("Enemy256_0Alphabet"));
		Wait(17f);
		Assert.Equal(256, Int("stageNum"));
		Assert.True((bool)Field(Player, "isPlay"));
		NoErrors();
	}

	[Fact]
	public void LosingTheLastLifeSavesTheBestFiveAndBringsTheTitleBackByTheShortPath() {
		Play(7, "HighScore=1000 Score2nd=500 Score3rd=400 Score4th=300 Score5th=200");
		SetField(Player, "score", 700);
		SetField(Player, "life", 1);
		Catch(0);
		Wait(0.5f);
		// 700 lands second among the five saved scores and pushes 200 out.
		Assert.Equal(new[] { 1000, 700, 500, 400, 300 }, new[] { "HighScore", "Score2nd", "Score3rd", "Score4th", "Score5th" }.Select(k => PlayerPrefs.GetInt(k, 0)));
		Assert.Equal(7, PlayerPrefs.GetInt("HighStage", 0));
		// Losing the game clears firstPlay, so the title comes back with Logo rather than IPLogo.
		Assert.False(selectLenzScript.getFirstPlay());
		Assert.True(Shown("Logo"));
		Assert.False(Shown("IPLogo"));
		Assert.Equal(0, Int("stageNum"));
		Wait(5.5f);
		Assert.Equal("700", Get<Text>("ScoreText1").text);
	}

	[Fact]
	public void ApplicationPauseHoldsTheEnemiesAndResumeReleasesThem() {
		Play(1);
		Wait(1);
		// Pausing holds enemy 0 still through the following second, and unpausing lets it move
		// within half a second.
		Do("call Player PlayerScript OnApplicationPause true");
		var held = Enemy(0).enemyPos();
		Wait(1);
		Assert.Equal(held, Enemy(0).enemyPos());
		Do("call Player PlayerScript OnApplicationPause false; wait 0.5");
		Assert.NotEqual(held, Enemy(0).enemyPos());
	}
}
