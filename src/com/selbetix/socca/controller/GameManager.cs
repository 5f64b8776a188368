/*
 * Holds game state in one eagerly created static instance: the lazily loaded GamePrefs, the
 * current run's ghost score and kick count, and an IGameController for UI calls. rateAndTreatScore
 * handles each goal or time-out. It saves scores that are multiples of 4, opens the achievements
 * dialog on time-out or every 4th goal, moves up a level at 12 points, and otherwise restarts play
 * through initLevel. instance(IGameController) must run before any method that calls
 * gameController, since that field starts unset.
 */
using System;

namespace com.selbetix.socca.controller
{

	public class GameManager
	{
		private GamePrefs gamePrefs;
		private IGameController gameController;
		private int ghostScore;
		private int kicksPerGame;

		private static GameManager _instance = new GameManager ();

		private GameManager ()
		{

		}

		public static GameManager instance ()
		{
			return _instance;
		}

		public static GameManager instance (IGameController gameController)
		{
			_instance.gameController = gameController;
			return _instance;
		}

		/// <summary>
		/// The first access reads PlayerPrefs. Later calls reuse the same object, which
		/// overwriteGamePrefs can swap out without saving.
		/// </summary>
		private GamePrefs getGamePrefs ()
		{
			if (gamePrefs == null) {
				// load gamePrefs;
				gamePrefs = GamePrefs.doLoad ();
			}
			return gamePrefs;
		}

		public void overwriteGamePrefs (GamePrefs prefs)
		{
			gamePrefs = prefs;
		}

		public bool hasIntroBeenSeen ()
		{
			return getGamePrefs ().IntroSeen;
		}

		public void notifyIntroIsSeen ()
		{
			getGamePrefs ().IntroSeen = true;
		}


		public void resetGame ()
		{
			getGamePrefs ().Reset ();
			gameController.showMainMenu ();
		}

		public void resetGhostScore ()
		{
			ghostScore = 0;
			kicksPerGame = 0;
		}

		public void updateScoreToQuit (int score)
		{
			resetGhostScore ();
			saveScoreIfValid (score);
		}

		/// <summary>
		/// Traced: 5 only reaches initLevel(5). 8 is saved and opens the dialog. 12 is saved,
		/// whistles, resets the ghost score and either raises the level or shows the final menu.
		/// </summary>
		public void rateAndTreatScore (int levelBasedScore, bool gameTimedOut = false)
		{
			ghostScore = levelBasedScore;
			bool doContinueGame = true;
			bool doShowComment = false;


			// save score if new highscore for current level
			saveScoreIfValid (levelBasedScore);

			// show achievements every 4 goals, or if player failed.
			if (gameTimedOut || (levelBasedScore != 0 && levelBasedScore % SCORE_ACHIEVEMENTS_STEPS == 0)) {
					
				// The 0 check keeps a score of 0 from opening the dialog, so 4 and 8 open it but 6
				// does not.
				gameController.playLongWhistle ();
				doShowComment = true;

				// do not continue game while showing comment
				doContinueGame = false;
			} 

			// level-up
			if (levelBasedScore >= SCORE_LEVEL_STEPS && getGamePrefs ().MyLevelWithOffset <= LEVEL_ID__MAX_LEVEL) {
				// Ding Dong sound 
				gameController.playLongWhistle ();
				gameController.playLongWhistle ();

				// reset my current game score
				resetGhostScore ();

				// The level raise changes memory only and is written by a later save. Because the
				// stored total stays, the level-based high score then reads 12 lower: 12 at level
				// 0 becomes 0 at level 1.
				if (getGamePrefs ().MyLevelWithOffset < LEVEL_ID__MAX_LEVEL) {
					// increase level
					getGamePrefs ().MyLevelWithOffset++;
	        
					// show achievements
					gameController.showScoreMenu (SCORE_ACHIEVEMENTS_STEPS);
				} else {
					// Spielende
					gameController.showFinalMenu (SCORE_ACHIEVEMENTS_STEPS);
				}

				// do not show comments and stop game
				doShowComment = false;
				doContinueGame = false;

			}

			// show comments
			if (doShowComment) {
				gameController.showAchievements (2);
			}

			// continue game loop because there is no dialog showing
			if (doContinueGame) {
				// Reached only when no dialog or menu was opened above.
				initLevel (levelBasedScore);
			}


		}


		/// <summary>
		/// Raises the level by at most one step per call and saves it, but only when the derived
		/// score is already 12 or more.
		/// </summary>
		private void reVerifyScoreLevel(){
			if (getMyLevelBasedHighScore () >= SCORE_LEVEL_STEPS && getGamePrefs ().MyLevelWithOffset <= LEVEL_ID__MAX_LEVEL) {
				if (getGamePrefs ().MyLevelWithOffset < LEVEL_ID__MAX_LEVEL) {
					// increase level
					getGamePrefs ().MyLevelWithOffset++;
					saveGameState ();
				}
			}
		}

		/// <summary>
		/// Saves the score.
		/// Score ist nur valid, wenn es durch SCORE_ACHIEVEMENTS_STEPS teilbar ist.
		/// </summary>
		/// <param name="levelBasedScore">Level based score.</param>
		private void saveScoreIfValid (int levelBasedScore)
		{

			// Any multiple of 4 is stored, including 0 or a value below the one already stored.
			// For example, 7 is skipped.
			if (levelBasedScore % SCORE_ACHIEVEMENTS_STEPS == 0) {
				// save score
				getGamePrefs ().MyLevelBasedHighScore = levelBasedScore;
				getGamePrefs ().doSave ();
			}

		}

		/// <summary>
		/// Inits the level.
		/// </summary>
		/// <param name="levelBasedScore">Level based score.</param>
		public void initLevel (Nullable<int> levelBasedScore = null)
		{
			// With no argument, the stored level-based high score is used.
			levelBasedScore = (levelBasedScore == null) ? getMyLevelBasedHighScore () : levelBasedScore;
			// Difficulty gets the raw level, without the offset.
			gameController.configureHumanPlayerDifficultyBasedOnLevel ((int)levelBasedScore, getGamePrefs ().MyLevel);

			// From 11 points on, the goal-to-escape effect is active.
			if(levelBasedScore != null && levelBasedScore >= 11) {
				gameController.activateGoalToEscape ();
			} else {
				gameController.deactivateGoalToEscape ();
			}
					
		}
		
		public bool isGameCompleted ()
		{
			// With n stadium levels, the game counts as complete at a cumulative total of 12 times
			// n.
			int levelCount = GameController.STADIUM_LEVELS.Length;                                         
			int maxCumulatedScore = levelCount * SCORE_LEVEL_STEPS;
			int myGlobalScore = getGamePrefs ().MyHighScore;

			if (myGlobalScore >= maxCumulatedScore) {
				return true;
			} else {
				return false;
			}
		}

		public void showAchievementsByScore ()
		{
			reVerifyScoreLevel();
			if (!isGameCompleted ()) {
				gameController.showAchievements (0);
			} else {
				gameController.showFinalMenu (0);
			}
		}

		/// <summary>
		/// Completion is checked before reVerifyScoreLevel here. showAchievementsByScore does these
		/// in the opposite order.
		/// </summary>
		public void goPlayingByScore ()
		{
			if (!isGameCompleted ()) {
				reVerifyScoreLevel();
				gameController.goPlaying ();
			} else {
				gameController.showFinalMenu (0);
			}
		}

		public int getMyLevel ()
		{
			return getGamePrefs ().MyLevel;
		}

		public int getMyLevelWithOffset ()
		{
			return getGamePrefs ().MyLevelWithOffset;
		}

		public int getMyLevelBasedHighScore ()
		{
			return getGamePrefs ().MyLevelBasedHighScore;
		}

		public int getMyLevelBasedGhostScore ()
		{
			return ghostScore;
		}

		public int getMyGameBasedSoccaKicks(){
			return kicksPerGame;
		}

		public void saveGameState ()
		{
			getGamePrefs ().doSave ();
		}

		/// <summary>
		/// The lifetime counter changes only in memory until the next doSave.
		/// </summary>
		public void incrementSoccaBeenKicked(){
			kicksPerGame++;
			getGamePrefs ().SoccaBeenKicked = getGamePrefs ().SoccaBeenKicked + 1;
		}

		public int getTotalCountSoccaBeenKicked(){
			return getGamePrefs ().SoccaBeenKicked;
		}

		public const int LEVEL_ID__MAX_LEVEL = 9;

		private const int SCORE_COMMENT_STEPS = 3;
		private const int SCORE_ACHIEVEMENTS_STEPS = 4;
		public const int SCORE_LEVEL_STEPS = 12;

	}
}
