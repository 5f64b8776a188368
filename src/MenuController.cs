/*
 * Handles clicks on 3D menu items and UI buttons: hovering tints and resizes the item through its
 * Renderer and Animation, and a click dispatches on the object's tag. Leaving to the menu and
 * starting play go through showAdvert, counted or forced, while quitting, resetting and the intro
 * call GameController directly.
 */
using UnityEngine;
using com.selbetix.socca.controller;
using System;

public class MenuController : MonoBehaviour {

	private void Start () {}

	private void Update () {}

  void OnMouseEnter() {
  	GetComponent<Renderer>().material.color = new Color(0.11f, 0.88f, 0.99f, 1f);
  	GetComponent<Animation>().Play("ResizeUp");

  }

  void OnMouseExit() {
  	GetComponent<Renderer>().material.color = Color.white;
  	GetComponent<Animation>().Play("ResizeDown");
  }

	void OnMouseUp() {
		// There are sone Listeners on the Menu Buttons

		if(GameController.TAG_MENU_PLAY.Equals (gameObject.tag)) {
			GoPlaying();
		} else
		if(GameController.TAG_MAIN_MENU_QUIT.Equals (gameObject.tag)) {
			GameController.instance().DoApplicationQuit();
		} else
		if(GameController.TAG_SUB_MENU_TO_MAIN.Equals (gameObject.tag)) {
			LeaveGameToMainMenu();
		} else
		if(GameController.TAG_MAIN_MENU_SCORE.Equals (gameObject.tag)) {
			GameManager.instance().showAchievementsByScore();
		} else
		if(GameController.TAG_ACHIEVEMENTS_RESET.Equals (gameObject.tag)) {
			this.ResetAchievments();
		} else
		if(GameController.TAG_MAIN_MENU_INTRO.Equals (gameObject.tag)) {
			GameController.instance().ShowIntro();
		} else
		if(GameController.TAG_MAIN_MENU_WATCH_ADS.Equals (gameObject.tag)) {
			// true loads the ad scene regardless of the counter.
			GameController.instance().showAdvert(
				GameController.instance().LeaveGameToMainMenu
			,true);
		}
	}

	public void ResetAchievments () {
		GameController.instance().ResetAchievments();
	}

	public void LeaveGameToMainMenu() {
		// The method group binds to the parameterless overload, which clears the ghost score.
		GameController.instance().showAdvert(
			GameController.instance().LeaveGameToMainMenu
		,false);
	}
	public void LeaveGameToMainMenuWithoutAd() {
		GameController.instance().LeaveGameToMainMenu();
	}
	

	public void GoPlaying ()
	{
		// Counted call: the level starts at once unless this is the call due for an ad.
		GameController.instance().showAdvert(
			GameManager.instance().goPlayingByScore
		,false);
	}

	public void GoPlayingAndWatchAd ()
	{
		GameController.instance().showAdvert(
			GameManager.instance().goPlayingByScore
		,true);
	}

	public void ShowTheAboutUsPage()
	{
		GameController.instance().ShowAboutUs();
	}

	public void ShowIntroPage()
	{
		GameController.instance().ShowIntro();
	}
	public void ShowSfxLorneriaWeb ()
	{
        Application.OpenURL("https://gaming.example");
	}

	public void ShowFbWeb()
	{
        Application.OpenURL("https://www.facebook.com/examplegame/");
	}
}
