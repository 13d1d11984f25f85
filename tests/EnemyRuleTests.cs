/*
 * Checks, in the game scene, how enemies choose where to go and how stage settings change. Play
 * starts a stage with the gyroscope level, sets the player's hitDistance to -1 and points all four
 * enemies at a free Target object. Dest then moves and turns that target, clears the enemy's
 * actionFlag, sets its nowTime and runs one frame so the enemy chooses again. It returns the
 * enemy's NavMeshAgent destination.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyRuleTests : SceneTest {
	static enemyScript E(int i) => Get<enemyScript>("Enemy" + i);
	static GameObject target;

	static void Play(int stage) {
		Open("game", "", "gyro");
		Do("gyro 0 0 0 1; wait 0.1; call Player PlayerScript initGame " + stage);
		SetField(Get<PlayerScript>("Player"), "hitDistance", -1f);
		target = new GameObject("Target");
		for (int i = 0; i < 4; i++) E(i).target = target;
	}
	/// <summary>Where enemy i heads when it picks anew, with the player at x, z facing yaw.</summary>
	static Vector3 Dest(int i, float x, float z, float yaw, float nowTime = 50) {
		target.transform.position = new Vector3(x, 0, z);
		target.transform.rotation = Quaternion.Euler(0, yaw, 0);
		SetField(E(i), "actionFlag", false);
		// nowTime defaults to 50; at 95 the wanderer heads straight for the target instead of a
		// corner.
		SetField(E(i), "nowTime", nowTime);
		Host.Step();
		return E(i).GetComponent<NavMeshAgent>().destination;
	}

	[Fact]
	public void AmbusherPicksTheBigDotByQuadrantAndFacingAndAlternatesOnARepeat() {
		Play(1);
		Assert.Equal(new Vector3(20, 0, 20), Dest(1, -5, 5, 90));
		Assert.Equal(new Vector3(-20, 0, 20), Dest(1, -5, 5, 0));
		Assert.Equal(new Vector3(-20, 0, -20), Dest(1, -5, 5, 180));
		Assert.Equal(new Vector3(-20, 0, 20), Dest(1, 5, 5, 270));
		// Asking again with the same quadrant and facing gives the inner point (-10, 0, 10), and a
		// third time returns to the corner.
		Assert.Equal(new Vector3(-10, 0, 10), Dest(1, 5, 5, 270));
		Assert.Equal(new Vector3(-20, 0, 20), Dest(1, 5, 5, 270));
		Assert.Equal(new Vector3(20, 0, -20), Dest(1, -5, -5, 90));
		Assert.Equal(new Vector3(20, 0, 20), Dest(1, 5, -5, 0));
	}

	[Fact]
	public void OppositeKeeperWandererAndTheChaseAfterNinetySeconds() {
		Play(1);
		Assert.Equal(new Vector3(-20, 0, -20), Dest(2, 5, 5, 0));
		Assert.Equal(new Vector3(20, 0, 20), Dest(2, -5, -5, 0));
		var wander = Dest(3, 5, 5, 0);
		Assert.Equal(20f, Mathf.Abs(wander.x));
		Assert.Equal(20f, Mathf.Abs(wander.z));
		Assert.Equal(new Vector3(7, 0, 7), Dest(3, 7, 7, 0, 95));
		E(0).modeChange("ijike");
		Assert.Equal(new Vector3(-20, 0, -20), Dest(0, 5, 5, 0));
	}

	[Fact]
	public void WrapAngleTakesOneTurn() {
		Play(1);
		// 270 becomes -90 and -270 becomes 90, while 180 and 45 stay as they are.
		Assert.Equal(new[] { -90f, 90f, 180f, 45f }, new[] { 270f, -270f, 180f, 45f }.Select(E(0).WrapAngle));
	}

	[Fact]
	public void StartDelaysShortenWithTheStage() {
		Play(1);
		foreach (var (stage, first) in new[] { (1, 4f), (6, 4.5f), (14, 3.5f), (18, 3f), (25, 2.5f) }) {
			E(1).setStartPos(stage, true);
			// The second and third delays are twice and four times the first, so stage 6 gives
			// 4.5, 9 and 18.
			Assert.Equal(new[] { first, first * 2, first * 4 },
				new[] { "enemy1startTime", "enemy2startTime", "enemy3startTime" }.Select(f => (float)Field(E(1), f)));
		}
	}

	[Fact]
	public void SpeedRisesFiveStepsWithinAStageAndStartsAgainNextStage() {
		Play(12);
		Wait(19.1f);
		// One 19-second step: enemy speed 4 + 1.75 = 5.75, player speed 6 + 0.5 = 6.5.
		Assert.Equal(5.75f, (float)Field(E(0), "agentSpeed"), 3);
		Assert.Equal(6.5f, (float)Field(Get<PlayerScript>("Player"), "speed"), 3);
		// 114.1 seconds in would make six steps, yet the speeds stop at five: 4 + 5 * 1.75 = 12.75
		// and 6 + 5 * 0.5 = 8.5.
		Wait(19 * 5);
		Assert.Equal(4 + 5 * 1.75f, (float)Field(E(0), "agentSpeed"), 3);
		Assert.Equal(8.5f, (float)Field(Get<PlayerScript>("Player"), "speed"), 3);
		// Clearing the dots starts the next stage, which puts both speeds back to 4 and 6.
		ClearDots();
		Wait(0.1f);
		Assert.Equal(4f, (float)Field(E(0), "agentSpeed"), 3);
		Assert.Equal(6f, (float)Field(Get<PlayerScript>("Player"), "speed"), 3);
	}
}
