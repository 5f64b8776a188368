/*
 * Tests the game rules in two ways. One way drives GameManager through a Recorder that stands in
 * for the scene side, and compares the joined list of what it was asked to do with an expected
 * string. The other way boots a whole stadium with the Game and Host helpers, steers it with
 * scripted commands such as press, release, axis, send and wait, and then checks the scene number,
 * the gauge, printed lines, shown objects and object state. Manage and Rate set up fresh state for
 * each GameManager case.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using com.selbetix.socca.controller;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests {

	/// <summary>Records what GameManager asks of the scene side.</summary>
	class Recorder : IGameController {
		/// <summary>
		/// Each callback adds one string with its delay, score or level written in, so a test can
		/// check the whole sequence against one joined string.
		/// </summary>
		public readonly List<string> calls = new List<string>();

		public void showMainMenu() { calls.Add("menu"); }
		public void playLongWhistle() { calls.Add("whistle"); }
		public void showScoreMenu(float delay) { calls.Add("level complete " + delay); }
		public void showFinalMenu(float delay) { calls.Add("final " + delay); }
		public void showAchievements(float delay) { calls.Add("achievements " + delay); }
		public void configureHumanPlayerDifficultyBasedOnLevel(int score, int level) { calls.Add("difficulty " + score + " " + level); }
		public void activateGoalToEscape() { calls.Add("escape on"); }
		public void deactivateGoalToEscape() { calls.Add("escape off"); }
		public void goPlaying() { calls.Add("play"); }
	}

	/// <summary>
	/// Boots the host on a file name made unique by a new Guid, then gives this recorder to
	/// GameManager.instance and replaces its prefs. Later calls in the same test use instance()
	/// with no argument.
	/// </summary>
	static Recorder Manage(GamePrefs prefs) {
		Host.Boot(Path.Combine(Path.GetTempPath(), "socca-" + Guid.NewGuid() + ".txt"));
		Recorder recorder = new Recorder();
		GameManager.instance(recorder).overwriteGamePrefs(prefs);
		return recorder;
	}

	/// <summary>
	/// Rates one score on fresh state and returns the recorded calls joined with ", ". For example,
	/// a score of 3 at level 0 gives "difficulty 3 0, escape off".
	/// </summary>
	static string Rate(GamePrefs prefs, int score, bool timedOut = false) {
		Recorder recorder = Manage(prefs);
		GameManager.instance().rateAndTreatScore(score, timedOut);
		return string.Join(", ", recorder.calls);
	}

	[Fact]
	public void RatingContinuesShowsAchievementsOrLevelsUp() {
		// At level 0 a score of 3 only reconfigures difficulty and keeps the high score at 0. A
		// score of 4 ends the run with a whistle and achievements after a delay of 2, and saves 4.
		// A timeout ends the run even at a score of 2.
		Assert.Equal("difficulty 3 0, escape off", Rate(new GamePrefs(0, 0), 3));
		Assert.Equal(0, GamePrefs.doLoad().MyHighScore);
		Assert.Equal("whistle, achievements 2", Rate(new GamePrefs(0, 0), 4));
		Assert.Equal(4, GamePrefs.doLoad().MyHighScore);
		Assert.Equal("whistle, achievements 2", Rate(new GamePrefs(0, 0), 2, true));

		// With 12 goals on level 1 the level is completed with three whistles and a level-complete
		// screen after a delay of 4. The offset level reads 9, the high score 24 and the
		// level-based ghost score 0.
		GamePrefs prefs = new GamePrefs(12, 1);
		Assert.Equal("whistle, whistle, whistle, level complete 4", Rate(prefs, 12));
		Assert.Equal(9, prefs.MyLevelWithOffset);
		Assert.Equal(24, prefs.MyHighScore);
		Assert.Equal(0, GameManager.instance().getMyLevelBasedGhostScore());

		// At level 2 the same 12 goals lead to the final screen instead.
		prefs = new GamePrefs(24, 2);
		Assert.Equal("whistle, whistle, whistle, final 4", Rate(prefs, 12));
		Assert.Equal(9, prefs.MyLevelWithOffset);
	}

	[Fact]
	public void TheEscapeGoalComesOnAtEleven() {
		// At 11 goals on level 2 the escape goal comes on. With 22 goals at level 1, initLevel
		// passes a score of 10, which is 22 less 12, so the goal stays off.
		Assert.Equal("difficulty 11 2, escape on", Rate(new GamePrefs(24, 2), 11));
		Recorder recorder = Manage(new GamePrefs(22, 1));
		GameManager.instance().initLevel();
		Assert.Equal("difficulty 10 1, escape off", string.Join(", ", recorder.calls));
	}

	[Fact]
	public void TheGameIsCompletedAtTwelveGoalsAStadium() {
		// At 35 goals on level 2 the game is not complete, so achievements are shown. At 36 goals
		// both showAchievementsByScore and goPlayingByScore go to the final screen with no delay.
		Recorder recorder = Manage(new GamePrefs(35, 2));
		Assert.False(GameManager.instance().isGameCompleted());
		GameManager.instance().showAchievementsByScore();
		GameManager.instance().overwriteGamePrefs(new GamePrefs(36, 2));
		Assert.True(GameManager.instance().isGameCompleted());
		GameManager.instance().showAchievementsByScore();
		GameManager.instance().goPlayingByScore();
		Assert.Equal("achievements 0, final 0, final 0", string.Join(", ", recorder.calls));

		// A level-up saved as a score of 12 but not applied is caught up before playing or showing
		// the score.
		foreach (Action show in new Action[] { GameManager.instance().goPlayingByScore, GameManager.instance().showAchievementsByScore }) {
			// Each action gets its own prefs and host. After it runs, the stored level is 1 and
			// the level-based high score on the prefs object is back to 0.
			GamePrefs prefs = new GamePrefs(12, 0);
			Manage(prefs);
			show();
			Assert.Equal(1, GamePrefs.doLoad().MyLevel);
			Assert.Equal(0, prefs.MyLevelBasedHighScore);
		}
	}

	[Fact]
	public void PrefsKeepTheLevelOffsetAndTheLevelBasedScore() {
		// With null passed as prefs, the loaded defaults show the intro as unseen and an offset
		// level of 7.
		Manage(null);
		GamePrefs prefs = GamePrefs.doLoad();
		Assert.False(prefs.IntroSeen);
		Assert.Equal(7, prefs.MyLevelWithOffset);
		// These setters are kept without an explicit save, because doLoad reads them back. An
		// offset level of 8 loads as level 1 with a high score of 16.
		prefs.MyLevelWithOffset = 8;
		prefs.MyLevelBasedHighScore = 4;
		prefs.SoccaBeenKicked = 3;
		prefs.IntroSeen = true;
		GamePrefs loaded = GamePrefs.doLoad();
		Assert.Equal(16, loaded.MyHighScore);
		Assert.Equal(1, loaded.MyLevel);
		Assert.Equal(4, loaded.MyLevelBasedHighScore);
		Assert.Equal(3, loaded.SoccaBeenKicked);
		Assert.True(loaded.IntroSeen);
	}

	[Fact]
	public void TheGaugeIsClampedAndPaysWhileSomethingStays() {
		// Charging 80 and then the default amount caps the gauge at 100. Using 0.5 still brings it
		// to 99, and using 98 succeeds and leaves 1. Using that last 1 returns false and leaves 0.
		PowerUpsStatus status = new PowerUpsStatus();
		status.chargePowerTool_SlowEmDown(80);
		status.chargePowerTool_SlowEmDown();
		Assert.Equal(100, status.PowerTool_slowEmDown);
		Assert.True(status.consumePowerTool_SlowEmDown(0.5f));
		Assert.Equal(99, status.PowerTool_slowEmDown);
		Assert.True(status.consumePowerTool_SlowEmDown(98));
		Assert.False(status.consumePowerTool_SlowEmDown(1));
		Assert.Equal(0, status.PowerTool_slowEmDown);
	}

	[Fact]
	public void TheAdvertComesOnTheSecondActionAndThenEveryFourth() {
		Game.Start(new GamePrefs(0, 0));
		Game.Play("wait 0.1");
		int ran = 0;
		string seen = "";
		// The scene is loaded seven times and only the last call passes true. The loop writes "ad"
		// whenever scene 6 is current and otherwise the callback count, which gives "1 ad 2 3 4 ad
		// ad".
		for (int i = 0; i < 7; i++) {
			Host.LoadScene(1);
			GameController.instance().showAdvert(() => ran++, i == 6);
			Host.Frame();
			seen += (Game.Scene == 6) ? "ad " : ran + " ";
		}
		Assert.Equal("1 ad 2 3 4 ad ad ", seen);
	}

	[Fact]
	public void OpponentSpeedComesFromTheTableByLevelAndScore() {
		Game.Stadium(new GamePrefs(0, 0));
		// speed is read from a field by name: 2 at level 0 with no goals, and 9 after score 11 at
		// level 2.
		AttackPlayer opponent = Game.Find("Opponent").GetComponent<AttackPlayer>();
		Assert.Equal(2f, Game.Field<float>(opponent, "speed"));
		GameController.instance().configureHumanPlayerDifficultyBasedOnLevel(11, 2);
		Assert.Equal(9f, Game.Field<float>(opponent, "speed"));
	}

	[Fact]
	public void AFinishedAdChargesTheGaugeAndTheActionRuns() {
		Game.Stadium(new GamePrefs(0, 0));
		// Going online, pausing and asking for an ad for the power bar leads to scene 6 on the
		// next frame.
		Game.Play("online", "send PauseMenu pauseGame", "send PauseMenu chargePowerbarByAds");
		Host.Frame();
		Assert.Equal(6, Game.Scene);
		Game.Play("wait 0.1");
		Assert.True(Game.Printed("ad: rewardedVideo"));
		// One rewarded video adds 45 to the gauge, returns to scene 7 and sets timeScale back to
		// 1. A second video from WatchAds in the menu brings the gauge to 90, with two ad lines
		// logged in all, and ends on scene 1.
		Assert.Equal(45, Game.Gauge);
		Assert.Equal(7, Game.Scene);
		Assert.Equal(1f, Time.timeScale);
		Game.Play("press P", "wait 0.1");
		Assert.True(Game.Shown("PauseMenuUI"));
		Game.Play("send PauseMenu goToMenu", "wait 0.1", "send WatchAds OnMouseUp", "wait 0.2");
		Assert.Equal(90, Game.Gauge);
		Assert.Equal(2, Host.log.FindAll(line => line.StartsWith("ad: ")).Count);
		Assert.Equal(1, Game.Scene);
	}

	[Fact]
	public void TheBallIsResetWhenItLeavesTheArenaOrRunsOutOfTime() {
		// Steering right and slightly back runs the ball off until y is below -1. LostInSpace then
		// shows with the ball hidden, and once the fader is gone the ball is back at x 0.
		BallFspsController ball = Game.Stadium(new GamePrefs(0, 0));
		Game.Play("axis Horizontal 1", "axis Vertical -0.2");
		Game.Until(() => ball.transform.position.y < -1, 10);
		Game.Play("axis Horizontal 0", "axis Vertical 0", "wait 3");
		Assert.True(Game.Shown("LostInSpace"));
		Assert.False(Game.Shown("TheBall"));
		Game.Until(() => !Game.Shown("FaderImage"), 10);
		Assert.True(Game.Shown("TheBall"));
		Assert.Equal(0, ball.transform.position.x);

		// At z 51 near the ground the ball is reset within 0.1 s. Out at x 20, or at y 10, it
		// stays for about a second before it is reset.
		ball.transform.position = new Vector3(0, 0.25f, 51);
		Game.Play("wait 0.1");
		Assert.Equal(0, ball.transform.position.z);
		ball.transform.position = new Vector3(20, 0.25f, -8);
		Game.Play("wait 1.1");
		Assert.Equal(20, ball.transform.position.x);
		Game.Play("wait 0.2");
		Assert.Equal(0, ball.transform.position.x);
		ball.transform.position = new Vector3(20, 0.25f, -8);
		Game.Play("wait 0.1");
		ball.transform.position = new Vector3(20, 10, 51);
		Game.Play("wait 1");
		Assert.Equal(51, ball.transform.position.z);
		Game.Play("wait 0.2");
		Assert.Equal(0, ball.transform.position.z);

		// Holding back from z -10 for 2 s still leaves the ball ahead of z -12.8.
		ball.transform.position = new Vector3(0, 0.25f, -10);
		Game.Play("axis Vertical -1", "wait 2", "axis Vertical 0");
		Assert.True(ball.transform.position.z > -12.8f);

		// When the clock runs out the display shows 0:00 and the long whistle plays. After 3.8 s
		// the scene is 7, and scene 3 is reached within another 2.5 s.
		ball.timeRemainingInSec = 0.01f;
		Game.Play("wait 0.1");
		Assert.Equal("0:00", ball.timeRemainingInSecText.text);
		Assert.True(Game.Printed("sound: WhistleLong"));
		Game.Play("wait 3.8");
		Assert.Equal(7, Game.Scene);
		Game.Until(() => Game.Scene == 3, 2.5f);
	}

	[Fact]
	public void SceneFadeCalledEachFrameShowsLostInSpaceAndComesBack() {
		Game.Stadium(new GamePrefs(0, 0));
		Game.Play("wait 3");
		Assert.False(Game.Find("Fade").GetComponent<GUITexture>().enabled);
		// EndScene is sent every 0.02 s, up to 200 times, until LostInSpace shows. After 4.6 s the
		// ball is back and the message is gone.
		for (int i = 0; i < 200 && !Game.Shown("LostInSpace"); i++) {
			Game.Play("send Fade EndScene", "wait 0.02");
		}
		Assert.False(Game.Shown("TheBall"));
		Game.Play("wait 4.6");
		Assert.True(Game.Shown("TheBall"));
		Assert.False(Game.Shown("LostInSpace"));
	}

	[Fact]
	public void LevelCompleteAndFinalShowTheTotalKicks() {
		// The third prefs argument is the kick count, and 1234 shows as "Kicked 1,234 times" on
		// both the level-complete menu and the final menu.
		Game.Start(new GamePrefs(12, 1, 1234));
		Game.Play("wait 0.1");
		GameController.instance().ShowScoreMenu();
		Game.Play("wait 0.1");
		Assert.Equal("Kicked 1,234 times", Game.Find("Kicks").GetComponent<Text>().text);
		GameController.instance().ShowFinalMenu();
		Game.Play("wait 0.1");
		Assert.Equal("Kicked 1,234 times", Game.Find("Kicks").GetComponent<Text>().text);
	}

	[Fact]
	public void LeavingThePauseMenuSavesOnlyAMultipleOfFour() {
		BallFspsController ball = Game.Stadium(new GamePrefs(0, 0));
		// Leaving the pause menu with 6 goals, which is not a multiple of four, keeps the
		// level-based high score at 0 and sets timeScale back to 1.
		ball.score = 6;
		Game.Play("send PauseMenu pauseGame", "send PauseMenu goToMenu", "wait 0.1");
		Assert.Equal(1, Game.Scene);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, GameManager.instance().getMyLevelBasedHighScore());

		// Quitting from pause saves the kick count, so 5 plus one increment gives 6.
		Game.Stadium(new GamePrefs(0, 0, 5));
		GameManager.instance().incrementSoccaBeenKicked();
		Game.Play("send PauseMenu pauseGame", "send PauseMenu quitGame");
		Assert.True(Host.quit);
		Assert.Equal(6, Game.Saved().SoccaBeenKicked);
	}

	[Fact]
	public void ThePowerBarKicksWithoutTheGaugeAndAnEmptyGaugeKicksNothing() {
		// With 12 goals on level 1, a held Jump kicks within 5.1 s and the power bar ends at scale
		// 0. At level 0 with an empty gauge, neither the key nor the on-screen button kicks.
		Game.Stadium(new GamePrefs(12, 1));
		Game.Play("press Jump", "wait 5.1");
		Assert.True(Game.Printed("sound: Kick"));
		Assert.Equal(0, Game.Find("PowerBar").transform.localScale.x);

		Game.Stadium(new GamePrefs(0, 0));
		Game.Play("press Jump", "wait 1", "release Jump", "send JumpButton OnButtonDown", "wait 1", "send JumpButton OnButtonUp", "wait 0.1");
		Assert.False(Game.Printed("sound: Kick"));
		GameController.instance().PowerUpsStatus.chargePowerTool_SlowEmDown(5);
		// Once the gauge holds 5, a press at 50,150 on the stick followed by a button kick sends
		// the ball toward negative x.
		Game.Play("send Joystick OnPointerDown 50 150", "send JumpButton OnButtonDown", "wait 1", "send JumpButton OnButtonUp", "wait 0.1");
		Assert.True(Game.Printed("sound: Kick"));
		Assert.True(Game.Find("TheBall").GetComponent<Rigidbody>().velocity.x < -1);
	}

	[Fact]
	public void TheStickKeepsPointingPastItsEdgeAtFullLengthAndRestsOnRelease() {
		BallFspsController ball = Game.Stadium(new GamePrefs(0, 0));
		VirtualJoystick stick = Game.Find("Joystick").GetComponent<VirtualJoystick>();
		// Dragging from 150,150 to 600,150 gives exactly (1,0,0), so the length is limited to one.
		// Dragging up to 150,250 moves the ball forward in z, and releasing the stick sets the
		// direction to zero.
		Game.Play("send Joystick OnPointerDown 150 150", "send Joystick OnDrag 600 150");
		Assert.Equal(new Vector3(1, 0, 0), stick.inputDirection);
		Game.Play("send Joystick OnDrag 150 250", "wait 1");
		Assert.True(ball.transform.position.z > 0.5f);
		Game.Play("send Joystick OnPointerUp 150 250");
		Assert.Equal(Vector3.zero, stick.inputDirection);
	}

	[Fact]
	public void TheTurboBarRunsOutWhileHeldAndAnEmptyPressDoesNothing() {
		Game.Stadium(new GamePrefs(0, 0));
		AttackPlayer opponent = Game.Find("Opponent").GetComponent<AttackPlayer>();
		// With an empty gauge, holding T plays no SlowEmDown sound and the field of view stays at
		// 60.
		Game.Play("press T", "wait 0.5", "release T", "wait 0.6");
		Assert.False(Game.Printed("sound: SlowEmDown"));
		Assert.Equal(60, Camera.main.fieldOfView);

		// A charge of 3 fills the bar to 0.03. Holding T halves the opponent's speed to 1 until
		// the gauge runs out within a second. The effect then hides, the field of view is 60 and
		// the speed returns to 2.
		GameController.instance().PowerUpsStatus.chargePowerTool_SlowEmDown(3);
		Game.Play("wait 0.1");
		Assert.Equal(0.03f, Game.Find("TurboBar").GetComponent<Image>().fillAmount, 3);
		Game.Play("press T", "wait 0.1");
		Assert.Equal(1f, Game.Field<float>(opponent, "speed"));
		Game.Play("wait 1");
		Assert.Equal(0, Game.Gauge);
		Assert.False(Game.Shown("EffectTurbo"));
		Assert.Equal(60, Camera.main.fieldOfView);
		Assert.Equal(2f, Game.Field<float>(opponent, "speed"));
		Game.Play("release T", "wait 0.6");
		Assert.Equal(60, Camera.main.fieldOfView);
	}
}
