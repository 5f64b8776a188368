namespace com.selbetix.socca.controller
{

	/// <summary>
	/// What GameManager asks of the scene side: menus, sounds, opponents and the escape goal.
	/// </summary>
	public interface IGameController
	{
		void showMainMenu ();

		void playLongWhistle ();

		void showScoreMenu (float delay);

		void showFinalMenu (float delay);

		void showAchievements (float delay);

		void configureHumanPlayerDifficultyBasedOnLevel (int levelBasedHighScore, int level);

		void activateGoalToEscape ();

		void deactivateGoalToEscape ();

		void goPlaying ();
	}
}
