/*
 * Home icon during play: a click passes through the ad counter, then leaves to the menu with the
 * ball's current score.
 */
using UnityEngine;
using System;

public class MenuIconController :  MonoBehaviour{

	GameObject theBall;
	BallFspsController theBallScript;

	void Awake()
	{
		theBall = GameObject.FindGameObjectWithTag("Player");
		theBallScript = theBall.GetComponent<BallFspsController>();
	}

	void OnMouseUp () {
		if(GameController.TAG_MENU_HOME.Equals (gameObject.tag)) {
		    GameController.instance().showAdvert(
		        leaveGameToMainMenuWithScore
		    ,false);
		}
	}

	/// <summary>
	/// The score is read when the action runs.
	/// </summary>
	void leaveGameToMainMenuWithScore() {
		GameController.instance().LeaveGameToMainMenu(this.theBallScript.score);
	}
}
