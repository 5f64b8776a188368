using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using com.selbetix.socca.controller;
using Xunit;

/// <summary>One short test for each job of the game, played from the start as the example plays it.</summary>
public class JobTests {

	[Fact]
	public void FirstStartPlaysTheIntroAndALaterStartGoesToTheMenu() {
		// Null prefs means a first start with no saved progress, so the intro scene 0 plays; the
		// stadium check in the middle only holds on such a start.
		Game.Start(null);
		Game.Play("wait 1");
		Assert.Equal(0, Game.Scene);
		Assert.True(Game.Printed("movie: "));
		Assert.Equal(100, Game.Gauge);
		Game.Play("send Menu OnMouseUp", "wait 0.1");
		Assert.Equal(1, Game.Scene);

		// Reusing Game.PrefsFile makes this second start read what the first run saved. Boot
		// clears the log, so the movie check below sees only lines printed since this start.
		Game.Start(null, Game.PrefsFile);
		Game.Play("wait 0.1");
		Assert.Equal(1, Game.Scene);
		Assert.False(Game.Printed("movie: "));
	}

	[Fact]
	public void MainMenuButtonsLinksHoverAndFade() {
		Game.Start(new GamePrefs(0, 0));
		Game.Play("wait 0.1", "send Play OnMouseEnter");
		Assert.Equal(0.88f, Game.Find("Play").GetComponent<Renderer>().material.color.g);
		Assert.Equal("ResizeUp", Game.Find("Play").GetComponent<Animation>().playing);
		Game.Play("send Play OnMouseExit", "send Buttons ShowFbWeb");
		Assert.Equal(Color.white.b, Game.Find("Play").GetComponent<Renderer>().material.color.b);
		Assert.Equal("ResizeDown", Game.Find("Play").GetComponent<Animation>().playing);
		Assert.True(Game.Printed("url: https://www.facebook.com/examplegame/"));

		Game.Play("send Score OnMouseUp", "wait 0.1");
		Assert.Equal(3, Game.Scene);
		Game.Play("send Back OnMouseUp", "wait 0.1", "send Buttons ShowTheAboutUsPage", "wait 0.1");
		Assert.Equal(5, Game.Scene);
		// The checks just below show that StartWithIntro does not switch scenes within the first
		// second. Until then plays up to 10 more seconds, 500 frames, until scene 0 is loaded.
		Game.Play("online", "send Back OnMouseUp", "wait 0.1", "send GameController StartWithIntro", "wait 1");
		Assert.Equal(1, Game.Scene);
		Game.Until(() => Game.Scene == 0, 10);

		Game.Start(new GamePrefs(36, 2));
		Game.Play("wait 0.1", "send Score OnMouseUp", "wait 0.1");
		Assert.Equal(4, Game.Scene);
		Game.Play("send Back OnMouseUp", "wait 0.1", "send Quit OnMouseUp");
		// Once Host.quit is set, Host.Run plays no more frames, so the quit must be the last
		// command played before Saved reboots the world.
		Assert.True(Host.quit);
		// Saved calls Host.Boot, so it wipes the running scene; a test that wants to go on playing
		// has to call Start again.
		Assert.Equal(36, Game.Saved().MyHighScore);
	}

	[Fact]
	public void AGoalCountsCheersAddsTimeAndResetsTheBall() {
		BallFspsController ball = Game.Stadium(new GamePrefs(0, 0));
		Assert.Equal(7, Game.Scene);
		Assert.Equal("0:59", ball.timeRemainingInSecText.text);
		Game.Play("axis Vertical 1");
		Game.Until(() => ball.score == 1, 10);
		Assert.Equal("1", ball.scoreCountText.text);
		Assert.True(Game.Printed("sound: Cheer"));
		Assert.False(GameController.instance().IsAttackSocca());
		// The clock is read after the goal. Up to 1.6 s can run off during the wait, so ending
		// more than 3.3 s higher needs an addition of at least 3.3 s, and of up to about 4.9 s if
		// the clock kept running.
		float clock = ball.timeRemainingInSec;
		Game.Play("axis Vertical 0", "wait 1.6");
		Assert.True(ball.timeRemainingInSec > clock + 3.3f);
		Assert.True(ball.transform.position.z < 1);
		Assert.True(GameController.instance().IsAttackSocca());
		Assert.Equal(1, GameManager.instance().getMyLevelBasedGhostScore());
	}

	[Fact]
	public void TheTwelfthGoalFliesOutThroughTheEscapeGoalAndLevelsUp() {
		// Starting from 11 goals means one more goal reaches the twelfth, which is the case this
		// test covers.
		BallFspsController ball = Game.Stadium(new GamePrefs(11, 0));
		Assert.True(Game.Shown("GoalToEscape"));
		Game.Play("axis Vertical 1");
		Game.Until(() => ball.score == 12, 10);
		Game.Play("wait 1.6");
		Assert.True(Game.Printed("vibrate"));
		Assert.True(Game.Printed("sound: FlyOutMusic"));
		Assert.True(Game.Shown("Face"));
		Game.Until(() => Game.Scene == 2, 6);
		Game.Play("wait 0.1");
		Assert.Equal("Level: Mud run", Game.Find("Level").GetComponent<Text>().text);
		Game.Play("online", "send Play OnMouseUp", "wait 0.1");
		Assert.Equal(8, Game.Scene);
		Assert.Equal(12, Game.Saved().MyHighScore);
	}

	[Fact]
	public void AnOpponentChasesAndKicksTheBallAway() {
		BallFspsController ball = Game.Stadium(new GamePrefs(0, 0));
		Rigidbody opponent = Game.Find("Opponent").GetComponent<Rigidbody>();
		Game.Play("axis Horizontal -1", "axis Vertical 0.5", "wait 3.5", "axis Horizontal 0", "axis Vertical 0");
		Game.Until(() => opponent.velocity.magnitude > 2.2f, 10);
		// The third argument compares to three decimals. Because Until stops on the first frame
		// above 2.2, the speed must jump straight from at most 2.2 to 2.4 in one frame.
		Assert.Equal(2.4f, opponent.velocity.magnitude, 3);
		Game.Until(() => Game.Printed("sound: Ouch"), 10);
		Assert.Equal(1, GameManager.instance().getMyGameBasedSoccaKicks());
		Assert.Equal(1, GameManager.instance().getTotalCountSoccaBeenKicked());
		Game.Play("wait 0.2");
		Assert.True(ball.transform.position.y > 0.3f);
	}

	[Fact]
	public void HoldingJumpChargesAKickThatThePowerGaugePays() {
		BallFspsController ball = Game.Stadium(new GamePrefs(0, 0));
		GameController.instance().PowerUpsStatus.chargePowerTool_SlowEmDown(10);
		Game.Play("axis Vertical 1", "press Jump", "wait 2");
		Assert.Equal(0.4f, Game.Find("JumpBar").GetComponent<Image>().fillAmount, 2);
		Game.Play("release Jump", "wait 0.1");
		Assert.True(Game.Printed("sound: Kick"));
		Assert.True(Game.Shown("KickParticles(Clone)"));
		Assert.True(ball.transform.position.y > 0.3f);
		// The first kick brings the gauge to 7 and the longer second charge (5.1 s held) brings it
		// to 1, so the second kick costs twice as much as the first.
		Assert.Equal(7, Game.Gauge);

		Game.Play("axis Vertical 0", "wait 1", "press Jump", "wait 5.1");
		Assert.Equal(2, Host.log.FindAll(line => line.StartsWith("sound: Kick")).Count);
		Assert.Equal(1, Game.Gauge);
	}

	[Fact]
	public void HoldingTSlowsTheOpponentsWhileTheGaugeLasts() {
		Game.Stadium(new GamePrefs(12, 1));
		// At GamePrefs(12, 1) the Stadium helper ends in scene 8 rather than the scene 7 that
		// GamePrefs(0, 0) gives.
		Assert.Equal(8, Game.Scene);
		GameController.instance().PowerUpsStatus.chargePowerTool_SlowEmDown(50);
		Game.Play("press T", "wait 1");
		Assert.True(Game.Shown("EffectTurbo"));
		Assert.True(Game.Printed("sound: SlowEmDown"));
		Assert.Equal(70, Camera.main.fieldOfView);
		Assert.Equal(0.4f, Game.Find("Goal").GetComponent<AudioSource>().pitch, 3);
		Assert.Equal(1.5f, Game.Field<float>(Game.Find("Opponent").GetComponent<AttackPlayer>(), "speed"));
		Assert.Equal(45, Game.Gauge);
		// The bar's width tracks the gauge one to one: both read 45 after a charge of 50 and one
		// second of holding T.
		Assert.Equal(45, Game.Find("SlowEmDownBar").GetComponent<RectTransform>().sizeDelta.x);
		Game.Play("release T", "wait 1");
		Assert.False(Game.Shown("EffectTurbo"));
		Assert.Equal(60, Camera.main.fieldOfView);
		Assert.Equal(1f, Game.Find("Goal").GetComponent<AudioSource>().pitch);
		Assert.Equal(3f, Game.Field<float>(Game.Find("Opponent").GetComponent<AttackPlayer>(), "speed"));
	}

	[Fact]
	public void TheSecondActionWaitsOnTheAdScreenWhenOfflineOrUnsupported() {
		Game.Stadium(new GamePrefs(0, 0));
		Game.Play("send Home OnMouseUp", "wait 0.1");
		Assert.Equal(6, Game.Scene);
		Game.Play("wait 13");
		Assert.True(Game.Shown("SoccaHappy"));
		Assert.False(Game.Shown("SoccaEvil"));
		Assert.InRange(Game.Find("WaitBarGreen").GetComponent<Image>().fillAmount, 0.6f, 0.7f);
		Game.Until(() => Game.Scene == 1, 11);
		Assert.False(Game.Printed("ad: "));

		Game.Stadium(new GamePrefs(0, 0));
		// This flag must be set after Stadium, because Stadium calls Host.Boot, which sets
		// isSupported back to true.
		Advertisement.isSupported = false;
		Game.Play("online", "send Home OnMouseUp", "wait 0.1");
		Assert.True(Game.Shown("WaitBar"));
		Game.Until(() => Game.Scene == 1, 21);
		Assert.False(Game.Printed("ad: "));
	}

	[Fact]
	public void AchievementsShowLevelProgressGhostKicksAndMood() {
		BallFspsController ball = Game.Stadium(new GamePrefs(4, 0));
		Game.Play("axis Vertical 1");
		Game.Until(() => ball.score == 5, 10);
		Game.Play("axis Vertical 0");
		GameManager.instance().incrementSoccaBeenKicked();
		// Setting two seconds left lets the match run out soon, so the end screen, scene 3, loads
		// well inside the 15 s that Until allows.
		ball.timeRemainingInSec = 2;
		Game.Until(() => Game.Scene == 3, 15);
		Game.Play("wait 0.1");
		Assert.Equal("Level: Mud run", Game.Find("Level").GetComponent<Text>().text);
		Assert.Equal(200, Game.Find("ProgressBall").GetComponent<RectTransform>().anchoredPosition.x);
		Assert.Equal(250, Game.Find("GhostBall").GetComponent<RectTransform>().anchoredPosition.x);
		Assert.Equal("Kicked 1 times", Game.Find("Kicks").GetComponent<Text>().text);
		Assert.Equal("Ball_happy", Game.Find("MoodBall").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void PPausesAndResumesTheMatch() {
		BallFspsController ball = Game.Stadium(new GamePrefs(0, 0));
		Game.Play("press P", "wait 0.1");
		float clock = ball.timeRemainingInSec;
		Game.Play("wait 1");
		Assert.True(Game.Shown("ResumeButton"));
		// A timeScale of 0 makes Host skip FixedUpdate, physics and fixed-update coroutines each
		// frame, and the equal clock shows that the match timer does not advance while paused
		// either.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(clock, ball.timeRemainingInSec);
		Game.Play("press P", "wait 0.1");
		Assert.False(Game.Shown("PauseMenuUI"));
		Assert.True(ball.timeRemainingInSec < clock);
	}

	[Fact]
	public void HomeLeavesToTheMenuKeepingTheScore() {
		BallFspsController ball = Game.Stadium(new GamePrefs(0, 0));
		// The score is set directly rather than played, so the test only checks that leaving
		// through Home saves it.
		ball.score = 4;
		Game.Play("online", "send Home OnMouseUp", "wait 0.1");
		Assert.Equal(1, Game.Scene);
		Assert.True(Game.Printed("ad: "));
		Assert.Equal(4, Game.Saved().MyLevelBasedHighScore);
	}

	[Fact]
	public void ResetClearsAllProgress() {
		Game.Start(new GamePrefs(20, 1, 7, true));
		Game.Play("wait 0.1", "send Score OnMouseUp", "wait 0.1", "send Reset OnMouseUp", "wait 0.1");
		Assert.Equal(1, Game.Scene);
		GamePrefs saved = Game.Saved();
		Assert.Equal(0, saved.MyHighScore);
		Assert.Equal(0, saved.MyLevel);
		Assert.Equal(0, saved.SoccaBeenKicked);
		Assert.False(saved.IntroSeen);
	}

	[Fact]
	public void TheStadiumDressingMoves() {
		Game.Stadium(new GamePrefs(0, 0));
		Material crowd = Game.Find("Crowd").GetComponent<Renderer>().material;
		Assert.Equal(0.5f, crowd.mainTextureScale.x);
		Vector2 frame = crowd.mainTextureOffset;
		Game.Play("axis Vertical -1", "wait 0.1");
		// Vector2 has no Equals of its own, so this compares the two offsets field by field,
		// exactly.
		Assert.NotEqual(frame, crowd.mainTextureOffset);
		Game.Play("wait 3");
		Assert.Null(GameObject.Find("PickUp"));
		Assert.True(Game.Printed("sound: PickUp"));
		Assert.True(Game.Shown("PickUpParticles(Clone)"));
		Game.Play("axis Vertical 0", "wait 4.2");
		Assert.Equal(-0.125f, Game.Find("Banner").GetComponent<Renderer>().material.mainTextureOffset.y, 3);
		Game.Play("send Confetti execute", "send Marker OnDrawGizmos", "wait 0.1");
		Assert.Null(GameObject.Find("Confetti"));
		// Host.Format prints at most two decimals, so yellow's blue of 0.016 appears as 0.02 and
		// the position as (0, 0, 25).
		Assert.True(Game.Printed("gizmo: wire sphere at (0, 0, 25) radius 0.75 RGBA(1, 0.92, 0.02, 1)"));
	}
}
