/*
 * Persistent singleton that routes the game between scenes by build index, forwards scoring,
 * saving and reset calls to GameManager, and applies power-up effects to every object tagged
 * HumanPlayer. The first instance to wake survives scene loads and later copies are destroyed, but
 * a copy waking in a stadium scene still makes the survivor re-find the goal effects and start the
 * level. Menu scripts reach it through instance() and mostly go through showAdvert, which either
 * runs the requested action at once or parks it, loads the ad scene and exposes it through
 * getAdFuture. Because the object persists, the attack flag and PowerUpsStatus keep their values
 * across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using com.selbetix.socca.controller;
using System;

public class GameController : MonoBehaviour, IGameController {

	/// <summary>
	/// Build indices of the non-playing scenes; SceneManager.LoadScene receives these numbers, so
	/// they must match the build settings order.
	/// </summary>
	public const int LEVEL_ID__MAIN_MENU = 1;
	public const int LEVEL_ID__SCORE_LEVEL_COMPLETE = 2;
	public const int LEVEL_ID__ACHIEVEMENTS = 3;
	public const int LEVEL_ID__INTRO = 0;
	public const int LEVEL_ID__FINAL = 4;
	public const int LEVEL_ID__ABOUT = 5;
	public const int LEVEL_ID__AD = 6;

	// LEVELS for Playing
	public const int SCORE_LEVEL_OFFSET = 7;

	/// <summary>
	/// Playing scenes follow the menu scenes, so stadium i sits at build index 7 + i: field 7,
	/// regional 8, Munich 9.
	/// </summary>
	public const int LEVEL_ID__STADIUM_FIELD = SCORE_LEVEL_OFFSET + 0;
	public const int LEVEL_ID__STADIUM_REGIONAL = SCORE_LEVEL_OFFSET + 1;
	public const int LEVEL_ID__STADIUM_MUNICH = SCORE_LEVEL_OFFSET + 2;
	/// <summary>
	/// Awake checks the active scene's build index against this array to decide whether to start a
	/// level.
	/// </summary>
	public static int[] STADIUM_LEVELS = { LEVEL_ID__STADIUM_FIELD, LEVEL_ID__STADIUM_REGIONAL, LEVEL_ID__STADIUM_MUNICH };

	public const string LEVEL_NAME__MAIN_MENU = "_MainMenu";
	public const string LEVEL_NAME__ACHIEVEMENTS = "Achievements";

	// NOTE:
	// INOUT FROM EDITOR
	public const string TAG_MENU_HOME = "Menu_Home";
	/// <summary>
	/// Compared against gameObject.tag by the menu scripts, so each string must match a tag defined
	/// in the editor.
	/// </summary>
	public const string TAG_MAIN_MENU_QUIT = "MainMenu_Quit";
	public const string TAG_MAIN_MENU_INTRO = "MainMenu_Intro";
	public const string TAG_MAIN_MENU_SCORE = "MainMenu_Score";
	public const string TAG_MAIN_MENU_WATCH_ADS = "MainMenu_WatchAds";
	public const string TAG_SUB_MENU_TO_MAIN = "SubMenu_To_Main";
	public const string TAG_MENU_PLAY = "Menu_Play";
	public const string TAG_ACHIEVEMENTS_RESET = "AchievementsReset";
	public const string TAG_SCENE_FADER = "SceneFader";
	public const string TAG_GOAL_TO_ESCAPE__EFFECTS = "GoalToEscape_Effects";
	// END: INOUT FROM EDITOR
	public int showAdsCountdown = 3;

	/// <summary>
	/// Maps stadium order 0, 1, 2 to build indices 7, 8, 9; filled once by the surviving instance.
	/// </summary>
	private System.Collections.Hashtable scoreLevels;

	private static GameController _instance;

	/// <summary>
	/// Kept as a reference because the object is switched off right after it is found, and
	/// FindGameObjectWithTag does not return inactive objects.
	/// </summary>
	private GameObject goalToEscapeEffects;
	/// <summary>
	/// Action parked by showAdvert, set on every call whether it runs at once or waits for the ad
	/// scene.
	/// </summary>
	private Action adFuture;
	private int showAdsConter = 0;

	private GameManager gameManager;

	private void initCommentsAndLevelsConfig() {

		// scoreLevels 
		scoreLevels = new System.Collections.Hashtable();
		scoreLevels.Add(0, LEVEL_ID__STADIUM_FIELD);
		scoreLevels.Add(1, LEVEL_ID__STADIUM_REGIONAL);
		scoreLevels.Add(2, LEVEL_ID__STADIUM_MUNICH);


		identifyGoalToEscapeEffects();
	}

	private void identifyGoalToEscapeEffects() {
		// Must run while the object is still active; after SetActive(false) only the stored
		// reference can reach it.
		GameObject theGoalToEscapeEffects = GameObject.FindGameObjectWithTag(TAG_GOAL_TO_ESCAPE__EFFECTS);
		if (theGoalToEscapeEffects != null) {
			theGoalToEscapeEffects.SetActive(false);
			// Stored on the singleton rather than on this, because a duplicate that is about to be
			// destroyed also calls this method.
			GameController.instance().goalToEscapeEffects = theGoalToEscapeEffects;
		}
	}
	private bool attackSocca = true;

	public AudioClip whistleLong;
	public float whistleVolume = 0.1f;

	private PowerUpsStatus powerUpsStatus = new PowerUpsStatus();

	/// <summary>
	/// The first run keeps the object across loads and makes it the instance; a later copy is
	/// queued for destruction at end of frame but still runs the stadium check below against the
	/// surviving instance.
	/// </summary>
	void Awake()
	{
		//See if instance already exists
		if (_instance == null)
		{
			//If not, set it to this.
			_instance = this;
			//Make GameController DontDestroyOnLoad so it won't be destroyed when reloading scene.
			DontDestroyOnLoad(this);
			initCommentsAndLevelsConfig();
			this.gameManager = GameManager.instance(this);
		}
		//If instance already exists:
		else {
			//Destroy this, this enforces our singleton pattern so there can only be one instance of GameController.
			if (this != _instance) {
				Destroy(gameObject);
			}
		}
		if (System.Array.IndexOf(STADIUM_LEVELS, SceneManager.GetActiveScene().buildIndex) >= 0) {
			// A reference from an unloaded scene compares equal to null, so the effects are looked
			// up again in the new stadium scene.
			if (GameController.instance().goalToEscapeEffects == null) {
				identifyGoalToEscapeEffects();
			}
			GameController.instance().gameManager.initLevel(null);
        }
	}

	/// <summary>
	/// A returning player goes straight to the main menu. The ad counter starts at showAdsCountdown
	/// + 2, which is 5 with the default of 3, so the second counted showAdvert call shows an ad.
	/// </summary>
	void Start() { 
		if (gameManager.hasIntroBeenSeen()) {
			StartWithMainMenu();
		}
		resetAdCountdown(2);
	}

	public void RateAndTreatScore(int levelBasedScore, bool gameTimedOut = false) {
		this.gameManager.rateAndTreatScore(levelBasedScore, gameTimedOut);
	}

	#region goalToEscape effects

	/// <summary>
	/// Requires the goal effects to have been found in the current stadium scene; the stored
	/// reference is the only way to reach the inactive object.
	/// </summary>
	public void activateGoalToEscape() {
		GameController.instance().goalToEscapeEffects.SetActive(true);
	}

	public void deactivateGoalToEscape() {
		GameController.instance().goalToEscapeEffects.SetActive(false);
	}
	
	public bool isGoalToEscapeEffectsActive() {
		return GameController.instance().goalToEscapeEffects.activeSelf;
	}
	#endregion

	// Achievments
	#region achievements
	public void ResetAchievments() {
		this.gameManager.resetGame();
	}
	#endregion achievements

	// Doing stuff
	#region doing stuff
	public void StopAttackSocca() {
		attackSocca = false;
	}

	public void StartAttackSocca() {
		attackSocca = true;
	}

	public bool IsAttackSocca() {
		return attackSocca;
	}
	#endregion doing stuff

	#region PowerUps
	/// <summary>
	/// Only active tagged objects are found, and tagged objects without an AttackPlayer are
	/// skipped.
	/// </summary>
	public void configureHumanPlayerDifficultyBasedOnLevel(int levelBasedHighScore, int level)
	{
		GameObject[] resultHumanPlayers = GameObject.FindGameObjectsWithTag("HumanPlayer");
		foreach (GameObject humanPlayer in resultHumanPlayers)
		{
			AttackPlayer currentScript = humanPlayer.GetComponent<AttackPlayer>();
			if (currentScript != null)
			{
				currentScript.setDifficulty(levelBasedHighScore, level);
			}
		}
	}

	/// <summary>
	/// Shared walker for the power-up calls; a null action does nothing, and the tag search runs
	/// again on each call.
	/// </summary>
	private void configureHumanPlayers(Action<AttackPlayer> doConfigureAction) {
		if (doConfigureAction != null) {
			GameObject[] resultHumanPlayers = GameObject.FindGameObjectsWithTag("HumanPlayer");
			foreach (GameObject humanPlayer in resultHumanPlayers)
			{
				AttackPlayer currentScript = humanPlayer.GetComponent<AttackPlayer>();
				if (currentScript != null)
				{
					doConfigureAction(currentScript);
				}
			}
		}
	}

	public void powerUp_slowEmDown()
	{
		configureHumanPlayers(delegate (AttackPlayer attack) { attack.slowEmDown(); });
	}

	public void powerUp_slowEmDown_backNormal()
	{
		configureHumanPlayers(delegate (AttackPlayer attack) { attack.slowEmDown_backNormal(); });
	}

	#endregion PowerUps


	#region audio_output
	/// <summary>
	/// PlayClipAtPoint spawns a temporary audio source at the position; with no clip assigned
	/// nothing plays.
	/// </summary>
	public void playLongWhistle(Vector3 thePosition) {
		if (whistleLong != null)
		{
			AudioSource.PlayClipAtPoint(whistleLong, thePosition, this.whistleVolume);
		}
	}
	/// <summary>
	/// Whistles at the ball when an active Player-tagged object exists, otherwise at the main
	/// camera.
	/// </summary>
	public void playLongWhistle()
	{
		if (getTheLittleBall() != null)
		{
			this.playLongWhistle(getTheLittleBall().transform.position);
		}
		else {
			this.playLongWhistle(Camera.main.transform.position);
		}
	}
	#endregion audio_output

	public void StartWithIntro() {
		// The scene needs an object tagged SceneFader carrying SceneFadeInOut; the intro is marked
		// seen before the fader is given index 0 and told to end the scene.
		SceneFadeInOut fader = GameObject.FindGameObjectWithTag(TAG_SCENE_FADER).GetComponent<SceneFadeInOut>();
		gameManager.notifyIntroIsSeen();
		fader.NextScene = LEVEL_ID__INTRO;
		fader.EndScene();
	}

	public void StartWithMainMenu() {
		LeaveGameToMainMenu();
	}

	public void showMainMenu() {
		this.LeaveGameToMainMenu();
	}

	/// <summary>
	/// Clears the ghost score before loading the menu, whereas the overload taking a score records
	/// that score instead.
	/// </summary>
	public void LeaveGameToMainMenu() {
		this.gameManager.resetGhostScore();
		SceneManager.LoadScene(LEVEL_ID__MAIN_MENU);
	}

	public void ShowAboutUs()
	{
		SceneManager.LoadScene(LEVEL_ID__ABOUT);
	}
	public void LeaveGameToMainMenu(int score)
	{
		this.gameManager.updateScoreToQuit(score);
		SceneManager.LoadScene(LEVEL_ID__MAIN_MENU);
	}


	public void ShowAchievements()
	{
		SceneManager.LoadScene(LEVEL_ID__ACHIEVEMENTS);
	}

	public void ShowScoreMenu()
	{
		SceneManager.LoadScene(LEVEL_ID__SCORE_LEVEL_COMPLETE);
	}

	public void ShowFinalMenu ()
	{
		SceneManager.LoadScene (LEVEL_ID__FINAL);
	}

	public  void showAchievements(float delay){
		this.ShowAchievements(delay);
	}

	public void showScoreMenu(float delay)
	{
		this.ShowScoreMenu(delay);
	}

	public void showFinalMenu(float delay)
	{
		this.ShowFinalMenu(delay);
	}

	/// <summary>
	/// Invoke looks the method up by name once the delay has passed, so renaming the parameterless
	/// overload breaks this without a compile error.
	/// </summary>
	public void ShowAchievements(float delay)
	{
		this.Invoke("ShowAchievements", delay);
	}

	public void ShowScoreMenu(float delay)
	{
		this.Invoke("ShowScoreMenu", delay);
	}

	public void ShowFinalMenu (float delay)
	{
		this.Invoke("ShowFinalMenu", delay);
	}

	public void ShowIntro()
	{
		SceneManager.LoadScene(LEVEL_ID__INTRO);
	}

	/// <summary>
	/// Clears the ghost score, then loads whichever build index GameManager reports for the
	/// player's current level.
	/// </summary>
	public void goPlaying()
	{
		this.gameManager.resetGhostScore();
		SceneManager.LoadScene(this.gameManager.getMyLevelWithOffset());
	}
	public void GoPlaying()
	{
		this.goPlaying();
	}

	/// <summary>
	/// State is saved first because Quit ends the application; in the editor Quit is ignored.
	/// </summary>
	public void DoApplicationQuit()
	{
		this.gameManager.saveGameState();
		Application.Quit();
	}

	public static GameController instance() {
		return _instance;
	}

	/// <summary>
	/// Searches by tag on every call and returns null when no active Player-tagged object exists.
	/// </summary>
	public static GameObject getTheLittleBall()
	{
		return GameObject.FindGameObjectWithTag("Player");
	} 

	public static BallFspsController getTheLittleBallScript() {
		GameObject theBall = GameController.getTheLittleBall();
		return (theBall != null) ? theBall.GetComponent<BallFspsController>(): null;
	}


	public PowerUpsStatus PowerUpsStatus
	{
		get
		{
			return this.powerUpsStatus;
		}
	}


	/// <summary>
	/// withoutCounter always loads the ad scene. Otherwise the counter is decremented and an ad
	/// shows when it lands exactly on showAdsCountdown; at zero or below it resets to countdown +
	/// 1. With the default countdown of 3 after a reset: 4→3 ad, 3→2 run, 2→1 run, 1→0 run and
	/// reset to 4, so every fourth counted call loads the ad scene.
	/// </summary>
	public void showAdvert(Action action, bool withoutCounter = false) {
		adFuture = action;
		if(withoutCounter || (--showAdsConter) == showAdsCountdown) {
			SceneManager.LoadScene(LEVEL_ID__AD);
		} else {
            if (showAdsConter <= 0) {
				resetAdCountdown();
			}
	        adFuture();
		}
	}

	/// <summary>
	/// The next ad fires once the counter has dropped by delayShowAddBy from this value.
	/// </summary>
	private void resetAdCountdown( int delayShowAddBy = 1) {
		showAdsConter = showAdsCountdown + delayShowAddBy;
	}

	public Action getAdFuture() {
		return adFuture;
	}
}
