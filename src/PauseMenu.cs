/*
 * Pauses play with the P key or UI buttons by showing the pause panel and setting Time.timeScale
 * to 0; the static isPaused flag is shared by every instance. Each exit path puts timeScale back
 * to 1 first, because the value is global and persists through scene loads.
 */
using UnityEngine;
using com.selbetix.socca.controller;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour {

	public static bool isPaused = false;

	public GameObject pauseMenuUI;
	public GameObject theBall;

	BallFspsController theBallScript;

	void Start()
	{
		theBallScript = theBall.GetComponent<BallFspsController>();
	}

	// Update is called once per frame
	void Update () {
		// Update still runs at timeScale 0, so the same key also resumes.
		if (Input.GetKeyDown(KeyCode.P)) {
			this.OnPauseKeyPressed();
		}
	}

	public  void OnPauseKeyPressed () {
		if (isPaused) {
			resumeGame();
		} else {
			pauseGame();
		}
	}

	public  void resumeGame () {
		isPaused = false;
		pauseMenuUI.SetActive(false);
		Time.timeScale = 1f;
	}

	public  void pauseGame () {
		isPaused = true;
		this.toggleButtons(true);
		pauseMenuUI.SetActive(true);
		Time.timeScale = 0f;
	}

	public  void chargePowerbarByAds () {
		// Hides the panel's children rather than the panel, so pauseGame switches them back on.
		this.toggleButtons(false);

		Time.timeScale = 1f;
		isPaused = false;

		GameController.instance().showAdvert(
			GameManager.instance().goPlayingByScore
		,true);
	}

	public  void goToMenu () {
		this.toggleButtons(false);

		Time.timeScale = 1f;
		isPaused = false;

		GameController.instance().LeaveGameToMainMenu(this.theBallScript.score);
	}

	public  void quitGame () {
		this.toggleButtons(false);

		GameController.instance().DoApplicationQuit();
	}

	private void toggleButtons(bool isActive) {
		foreach (Transform child in pauseMenuUI.transform)
		{
			child.gameObject.SetActive(isActive);
		}

	}
}
