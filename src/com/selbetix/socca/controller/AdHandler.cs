/*
 * Shows an ad between rounds, or a local wait screen with a filling bar, and both paths end by
 * invoking GameController's ad continuation. Start chooses the path: with no network it shows the
 * wait screen at once. Otherwise ShowAdWhenReady initialises the ad service and polls it. It falls
 * back to the wait screen after initTimeout seconds for initialisation or showTimeout seconds for
 * the zone to be ready. AdSupplyMobile shows the ad, charges a power-up when the ad finishes, and
 * then runs the continuation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System;

namespace com.selbetix.socca.controller
{

	public class AdHandler : MonoBehaviour
	{

		public string gameIdApple = "YOUR_APPLE_GAME_ID";
		public string gameIdGoogle = "YOUR_GOOGLE_GAME_ID";
		public float initTimeout = 15F;
		public float showTimeout = 15F;
		/// <summary>
		/// Polling interval for both wait loops in ShowAdWhenReady.
		/// </summary>
		private float _yieldTime = 0.5F;
		public float fillBarStep = 5F;
		public float fillBarSpeed = 0.001F;

		public GameObject soccaSad;
		public GameObject soccaHappy;
		public GameObject soccaEvil;

		public GameObject greyBackground;
		public GameObject blackBackground;
		public GameObject waitBar;
		public GameObject cablePanic;
		public Image waitBarGreen;
		public string zoneId;

		private bool isDebugBuild = false;
		private bool adShowFailed = true;
		private AdSupply adSupply;

		public void initAdSystem(){

			Advertisement.Initialize(gameIdGoogle, isDebugBuild);
			adSupply = new AdSupplyMobile ();

		}

		private void ShowLocalWaitScreen()
		{
			blackBackground.SetActive (false);
			greyBackground.SetActive (true);
			soccaHappy.SetActive (false);
			soccaSad.SetActive (true);
			waitBar.SetActive(true);
			cablePanic.SetActive(true);
			waitBarGreen.fillAmount = 0F;
			// Started by name so OnDisable and OnDestroy can stop it by the same name.
			StartCoroutine ("doConsumeWait");
		}


		public IEnumerator doConsumeWait() {

			float counter = 0F;
			// counter rises by fillBarStep per second of frame time, so with the default 5 the bar
			// fills in about 20 seconds. The sad face is shown first, the happy one above 60 and
			// the evil one above 95.
			while (counter < 100F) {
				if (counter > 95F) {
					soccaEvil.SetActive (true);
				} else if (counter > 60F) {
					soccaHappy.SetActive (true);
				}
				counter += fillBarStep * Time.deltaTime;
				waitBarGreen.fillAmount = counter / 100F;
				yield return new WaitForSeconds(fillBarSpeed);
			}

			// The continuation runs only after the bar is full, and only if one is set.
			if (GameController.instance ().getAdFuture () != null) {
				GameController.instance ().getAdFuture ().Invoke ();
			}
		
		}


		// Use this for initialization
		void Start()
		{

			isDebugBuild = Debug.isDebugBuild;
		
			soccaSad.SetActive (false);
			soccaHappy.SetActive (true);
			soccaEvil.SetActive (false);
			waitBar.SetActive (false);
			cablePanic.SetActive (false);
			greyBackground.SetActive (false);

			if(Application.internetReachability == NetworkReachability.NotReachable) {
				ShowLocalWaitScreen();
			} else {
				StartCoroutine ("ShowAdWhenReady");
			}

		}

		void OnDisable()
		{
			StopCoroutine ("ShowAdWhenReady");
			StopCoroutine ("doConsumeWait");
		}
		
		void OnDestroy()
		{
			StopCoroutine ("ShowAdWhenReady");
			StopCoroutine ("doConsumeWait");
		}
		
		IEnumerator ShowAdWhenReady()
		{

			// Each run initialises the service again and creates the AdSupplyMobile used below.
			initAdSystem ();
			adShowFailed = true;

			// prepare timer
			float startTime = Time.timeSinceLevelLoad;

			// On unsupported platforms the wait screen runs the continuation instead.
			if (!Advertisement.isSupported)
			{
				ShowLocalWaitScreen();
				yield break;
			}
			// wait until the ad system is initialized
			while (!Advertisement.isInitialized)
			{
				// we still wait for init but too long so prepare showing of no ad
				if (Time.timeSinceLevelLoad - startTime > initTimeout){
					ShowLocalWaitScreen();
					yield break;
				}
				soccaHappy.SetActive (true);
				yield return new WaitForSeconds(_yieldTime);
			}

			// reset timer for next action
			startTime = Time.timeSinceLevelLoad;

			// wait until the ad is ready for display
			while (!Advertisement.IsReady(zoneId))
			{
				// we still wait for ad show but too long so prepare showing of no ad
				if (Time.timeSinceLevelLoad - startTime > showTimeout)
				{
					ShowLocalWaitScreen();
					yield break;
				}
				yield return new WaitForSeconds(_yieldTime);
			}

			adShowFailed = false;

			soccaHappy.SetActive (false);

			// ad is ready and shows :)
			adSupply.showAd(GameController.instance().getAdFuture(), zoneId);
		}




	}

	/// <summary>
	/// Base supply shows nothing and runs the continuation immediately.
	/// </summary>
	class AdSupply {
		public virtual void showAd(Action doAfterAdAction = null,string zoneId = null){
			// stub
			if (doAfterAdAction != null) {
				doAfterAdAction.Invoke ();
			}
		}

	}

	class AdSupplyMobile : AdSupply {

		private Action doAfterAdAction;

		/// <summary>
		/// The continuation is kept in a field until Show's callback arrives. A second call before
		/// then replaces it.
		/// </summary>
		override public void showAd(Action doAfterAdAction = null,string zoneId = null){
			this.doAfterAdAction = doAfterAdAction;
			ShowOptions options = new ShowOptions();
			options.resultCallback = adShowResult;
			Advertisement.Show(zoneId, options);
		
		}

		/// <summary>
		/// Only a finished ad charges the slow-down power-up, with 45. Every result, including
		/// Failed and Skipped, then runs the continuation.
		/// </summary>
		public  void adShowResult(UnityEngine.Advertisements.ShowResult result){
			switch (result) {
			case ShowResult.Finished:
				GameController.instance().PowerUpsStatus.chargePowerTool_SlowEmDown(45);
				break;
			case ShowResult.Failed:
				break;
			case ShowResult.Skipped:
				//a rewarded ad wasn't completed, so the player doesn't get the prize
				break;
			}

			if (this.doAfterAdAction != null) {
				this.doAfterAdAction.Invoke ();
			}
		}
	}
}
