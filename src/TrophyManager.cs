/*
 * Fills the score screens with stats read from GameManager. Start builds two int-keyed tables, one
 * of level names and one of mood-ball texture names. It caches the player's level, the level's
 * high and ghost scores, and the kicks per game. It then uses the active scene's build index to
 * choose which screen to fill. Every label is appended to the text already in the scene, so the
 * scene supplies the prefix. On any other scene, only the tables and cached values are set up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using com.selbetix.socca.controller;
using UnityEngine.SceneManagement;


public class TrophyManager : MonoBehaviour {

	public const string TAG_ACHIEVEMENT_PROGRESSBALL 		= "Achievement_ProgressBall";
	public const string TAG_ACHIEVEMENT_PROGRESSBALL_GHOST 	= "Achievement_ProgressBall_Ghost";
	public const string TAG_ACHIEVEMENT_MOODBALL 			= "Achievement_MoodBall";
	public const string TAG_ACHIEVEMENT_LEVEL 				= "Achievement_Level";
	public const string TAG_ACHIEVEMENT_KICKS 				= "Achievement_Kicks";

	Hashtable achievementLevel;
	Hashtable achievement;

	public int scoreBallOffsetBase = 0;
	public int scoreBallOffsetSteps = 50;

	int myLevel;
	int myLevelHighScore;
	int myLevelGhostScore;
	int soccaBeenKickedPerGame;

	// Use this for initialization
	void Start () {
		initialize ();
		int currentScene = SceneManager.GetActiveScene().buildIndex;

		if (currentScene == GameController.LEVEL_ID__ACHIEVEMENTS) { //show
			manageAchievements();
		}
		else if (currentScene == GameController.LEVEL_ID__FINAL) { //show
			manageFinal();
		}
		else if (currentScene == GameController.LEVEL_ID__SCORE_LEVEL_COMPLETE) {
			manageLevelComplete();
		}
	}

	private void initialize() {
		achievementLevel = new Hashtable();
		achievementLevel.Add(0, "Mud run");
		achievementLevel.Add(1, "Regional Kickers");
		achievementLevel.Add(2, "Champions");

		achievement = new Hashtable();
		achievement.Add(0, "Ball_sad");
		achievement.Add(1, "Ball_happy");
		achievement.Add(2, "Ball_evil");

		GameManager instance = GameManager.instance();
		myLevel = instance.getMyLevel();
		myLevelHighScore = instance.getMyLevelBasedHighScore();
		myLevelGhostScore = instance.getMyLevelBasedGhostScore();
		soccaBeenKickedPerGame = instance.getMyGameBasedSoccaKicks();
	}

	private void manageLevelComplete() {
		GameObject g_achievementLevel = GameObject.FindWithTag(TAG_ACHIEVEMENT_LEVEL);
		Text text_achievementLevel = g_achievementLevel.GetComponent<Text>();
		// Here the level name is looked up at myLevel - 1, unlike on the achievements screen, so
		// myLevel must be 1 to 3. Any other value finds no entry, and calling ToString on the
		// missing value throws.
		text_achievementLevel.text = text_achievementLevel.text + achievementLevel[myLevel - 1].ToString();
		// Shows the total kick count, not the per-game count cached by initialize.
		showSoccaBeenKicked(GameManager.instance().getTotalCountSoccaBeenKicked());
	}

	private void manageFinal() {
		int totalCountSoccaBeenKicked = GameManager.instance().getTotalCountSoccaBeenKicked();
		showSoccaBeenKicked(totalCountSoccaBeenKicked);
	}

	private void showSoccaBeenKicked(int soccaBeenKickedPerGame) {
		GameObject g_achievementKicks = GameObject.FindWithTag(TAG_ACHIEVEMENT_KICKS);
		Text text_achievementKicks = g_achievementKicks.GetComponent<Text>();

		// N0 adds group separators and no decimals, so 12345 shows as 12,345 in an English
		// culture.
		text_achievementKicks.text = string.Format("{0} {1:N0} times", text_achievementKicks.text, soccaBeenKickedPerGame);
	}
	
	private void manageAchievements () {
		GameObject g_achievementLevel = GameObject.FindWithTag(TAG_ACHIEVEMENT_LEVEL);
		Text text_achievementLevel = g_achievementLevel.GetComponent<Text>();
		// myLevel indexes the table directly, so it must be 0 to 2.
		text_achievementLevel.text = text_achievementLevel.text + achievementLevel[myLevel].ToString();

		GameObject g_achievementProgressBall = GameObject.FindWithTag(TAG_ACHIEVEMENT_PROGRESSBALL);
		RectTransform rt_achievementProgressBall = g_achievementProgressBall.GetComponent<RectTransform>();
		// The ball's x is base plus score times step, and its y is kept. A high score of 6 with
		// the defaults sits at 0 + 6 * 50 = 300.
		rt_achievementProgressBall.anchoredPosition = new Vector2(scoreBallOffsetBase + myLevelHighScore * scoreBallOffsetSteps, rt_achievementProgressBall.anchoredPosition.y);

		GameObject g_achievementProgressBallGhost = GameObject.FindWithTag(TAG_ACHIEVEMENT_PROGRESSBALL_GHOST);
		// The ghost ball shows only when the ghost score beats the high score; otherwise it is
		// hidden.
		if (myLevelGhostScore > myLevelHighScore) {
			RectTransform rt_achievementProgressBallGhost = g_achievementProgressBallGhost.GetComponent<RectTransform>();
			rt_achievementProgressBallGhost.anchoredPosition = new Vector2(scoreBallOffsetBase + myLevelGhostScore * scoreBallOffsetSteps, rt_achievementProgressBallGhost.anchoredPosition.y);
		}
		else {
			g_achievementProgressBallGhost.SetActive(false);
		}

		showSoccaBeenKicked(soccaBeenKickedPerGame);

		// Integer division: scores 0-3 map to 0, 4-7 to 1, 8-11 to 2.
		int achievementIndex = myLevelHighScore / 4;
		GameObject g_achievementMoodBall = GameObject.FindWithTag(TAG_ACHIEVEMENT_MOODBALL);
		Image img_achievementMoodBall = g_achievementMoodBall.GetComponent<Image>();
		// achievementIndex must be 0 to 2, so a high score of 12 or more finds no texture name.
		Texture2D tex = (Texture2D) Resources.Load(achievement[achievementIndex].ToString(), typeof(Texture2D));
		// The sprite covers the whole texture, with its pivot at the bottom-left corner.
		Sprite mySprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
		img_achievementMoodBall.sprite = mySprite;

	}
}
