/*
 * Keeps saved progress in memory: total high score, level, intro flag and kick counter. doLoad and
 * doSave move it to and from PlayerPrefs under four fixed keys. The level-based score is derived
 * from one cumulative total by taking 12 points off per level. Only doSave, Reset and the
 * IntroSeen setter write to storage.
 */
using System;
using UnityEngine;

namespace com.selbetix.socca.controller
{

	public class GamePrefs
	{
		private const string MY_HIGH_SCORE = "Socca_MyHighScore";
		private const string MY_LEVEL = "Socca_MyLevel";
		private const string INTRO_SEEN = "Socca_IntroSeen";
		private const string STATS_SOCCA_KICKED = "Socca_BeenKicked";

		private int myHighScore;
		private int myLevel;
		private bool introSeen;
		private int soccaBeenKicked;

		public GamePrefs ()
		{
		}

		public GamePrefs (int myHighScore, int myLevel, int soccaBeenKicked = 0, bool introSeen = true)
		{
			this.myHighScore = myHighScore;
			this.myLevel = myLevel;
			this.soccaBeenKicked = soccaBeenKicked;
			this.introSeen = introSeen;
		}

		public static GamePrefs doLoad ()
		{
			// Missing keys give 0 and "false". Boolean.Parse throws on any stored text other than
			// true or false, in any case.
			return new GamePrefs {
				myHighScore = PlayerPrefs.GetInt (MY_HIGH_SCORE, 0), 
				myLevel = PlayerPrefs.GetInt (MY_LEVEL, 0),
				introSeen = Boolean.Parse (PlayerPrefs.GetString (INTRO_SEEN, "false")),
				soccaBeenKicked = PlayerPrefs.GetInt (STATS_SOCCA_KICKED, 0)
			};
		}

		public void doSave ()
		{
			PlayerPrefs.SetInt (MY_HIGH_SCORE, myHighScore);
			PlayerPrefs.SetInt (MY_LEVEL, myLevel);
			PlayerPrefs.SetString (INTRO_SEEN, introSeen.ToString ());
			PlayerPrefs.SetInt (STATS_SOCCA_KICKED, soccaBeenKicked);
			PlayerPrefs.Save ();
		}

		public int MyLevelBasedHighScore {
			get {
				// A total of 30 at level 2 reads as 6. Setting 4 at level 2 stores 28.
				return MyHighScore - myLevel * GameManager.SCORE_LEVEL_STEPS;
			}
			set {
				myHighScore = value + myLevel * GameManager.SCORE_LEVEL_STEPS;
			}
		}

		public int MyHighScore {
			get {
				return myHighScore;
			}
		}

		public int MyLevel {
			get {
				return myLevel;
			}
		}

		public int MyLevelWithOffset{
			// Translates between the stored level and the GameController numbering by
			// GameController.SCORE_LEVEL_OFFSET.
			get{ return myLevel + GameController.SCORE_LEVEL_OFFSET;}
			set { myLevel = value - GameController.SCORE_LEVEL_OFFSET;}
		}

		public bool IntroSeen {
			get {
				return introSeen;
			}
			set {
				introSeen = value;
				doSave ();
			}
		}

		public int SoccaBeenKicked {
			get {
				return soccaBeenKicked;
			}
			set {
				soccaBeenKicked = value;
			}
		}

		public void Reset ()
		{
			// The level is set first so the score setter below uses the reset level. The stored
			// total then equals that level times 12.
			MyLevelWithOffset = GameController.LEVEL_ID__STADIUM_FIELD;
			MyLevelBasedHighScore = 0;
			introSeen = false;
			soccaBeenKicked = 0;
			doSave ();
		}


	}
}
