using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using com.selbetix.socca.controller;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, on the scenes that it builds, with progress in a file of
/// its own; the static game state is set here for each test.
/// </summary>
public static class Game {

	public static string PrefsFile;

	/// <summary>A first start with no saved progress when prefs is null.</summary>
	public static void Start(GamePrefs prefs, string prefsFile = null) {
		PrefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "socca-" + Guid.NewGuid() + ".txt");
		Host.Boot(PrefsFile);
		Scenes.Register();
		GameManager.instance().overwriteGamePrefs(prefs);
		GameManager.instance().resetGhostScore();
		PauseMenu.isPaused = false;
		Host.LoadScene(0);
	}

	/// <summary>From the main menu into the stadium of the saved level, the counter's first action.</summary>
	public static BallFspsController Stadium(GamePrefs prefs) {
		Start(prefs);
		Play("wait 0.1", "send Play OnMouseUp", "wait 0.1");
		return Find("TheBall").GetComponent<BallFspsController>();
	}

	public static void Play(params string[] lines) {
		foreach (string line in lines) {
			Program.Run(line);
		}
		// The engine prints what a script throws and goes on; a test fails on it.
		Assert.DoesNotContain(Host.log, printed => printed.StartsWith("exception"));
	}

	/// <summary>Plays frames until the condition holds, at most the given seconds.</summary>
	public static void Until(Func<bool> condition, float seconds) {
		for (int i = 0; i < seconds / Host.Step && !condition(); i++) {
			Host.Frame();
		}
		Assert.True(condition());
	}

	public static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

	public static GameObject Find(string name) {
		return Array.Find(Host.Objects(), o => o.name == name);
	}

	public static bool Shown(string name) {
		return GameObject.Find(name) != null;
	}

	public static bool Printed(string start) {
		return Host.log.Exists(line => line.StartsWith(start));
	}

	public static int Gauge { get { return GameController.instance().PowerUpsStatus.PowerTool_slowEmDown; } }

	public static T Field<T>(object target, string name) {
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	/// <summary>What is saved in the prefs file, read back as a later start would.</summary>
	public static GamePrefs Saved() {
		Host.Boot(PrefsFile);
		return GamePrefs.doLoad();
	}
}
