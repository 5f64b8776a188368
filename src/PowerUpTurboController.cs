/*
 * Runs a hold-to-use slow-down power. Update shows the charge stored in GameController's
 * PowerUpsStatus on a fill bar, and turns T key presses and releases into startConsumePowerUp and
 * stopConsumePowerUp, which keyPressed pairs up. While the power is active, a repeating Invoke
 * drains the charge and toggleTurbo eases the camera field of view and the ambience pitch toward
 * the turbo or default values. resetToNormalSpeedOnStopPowerUp makes sure GameController's
 * slowdown is undone at most once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpTurboController : MonoBehaviour {

	public const string NAV_TAG_SLOW_EM_DOWN = "NavTag_powerUp_SlowEmDown";

	public const int FOV_DEFAULT = 60;
	public const int FOV_TURBO = 70;

	public const float TURBO_EFFECT_FADE_SPEED = 0.5f;
	public const float PITCH_DEFAULT = 1f;
	public const float PITCH_TURBO = 0.4f;

	bool keyPressed = false;
	bool resetToNormalSpeedOnStopPowerUp = true;

	public Image turboBar;

	GameObject turboEffect;

	AudioSource turboSound;

	AudioSource ambience;

	Camera mainCam;

	bool isTurbo = false;

	// Use this for initialization
	void Start () {
		turboEffect = GameObject.FindGameObjectWithTag("EffectTurbo");
		turboEffect.SetActive(false);
		GameObject turboSoundObj = GameObject.FindGameObjectWithTag(NAV_TAG_SLOW_EM_DOWN);
		GameObject ambienceObj = GameObject.Find("Goal");
		turboSound = turboSoundObj.GetComponent<AudioSource>();
		ambience = ambienceObj.GetComponent<AudioSource>();

		mainCam = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		int slowtrain = GameController.instance().PowerUpsStatus.PowerTool_slowEmDown;
		// Charge runs from 0 to 100, so a charge of 45 fills the bar to 0.45.
		turboBar.fillAmount = (slowtrain / 100f);
		if (Input.GetKeyDown(KeyCode.T)) {
			startConsumePowerUp();
		}

		if (Input.GetKeyUp(KeyCode.T)) {
			stopConsumePowerUp();
		}
		
	}

	public void startConsumePowerUp () {
		if (!keyPressed) {
			keyPressed = true; 
			bool availablePower = GameController.instance().PowerUpsStatus.consumePowerTool_SlowEmDown(1f);
			if (availablePower) {
				isTurbo = true;

				turboEffect.SetActive(true);
				turboSound.Play();

				// Stopping first keeps a single transition running. toggleTurbo reads isTurbo when
				// it starts, so isTurbo must already be set.
				StopCoroutine("toggleTurbo");
				StartCoroutine("toggleTurbo");

				// One unit every 0.2 s drains five units per second, so a full charge of 100 lasts
				// about 20 s.
				InvokeRepeating("consumePowerUp", 0.2f, 0.2f);

				GameController.instance().powerUp_slowEmDown();
			}
			else {
				// There was no charge, so the slowdown never began and the next release must not
				// undo it.
				resetToNormalSpeedOnStopPowerUp = false;
			}
		}
	}

	public void stopConsumePowerUp () {
		if (keyPressed) {
			isTurbo = false;

			turboEffect.SetActive(false); 
			turboSound.Stop();

			StopCoroutine("toggleTurbo");
			StartCoroutine("toggleTurbo");

			keyPressed = false;

			if (resetToNormalSpeedOnStopPowerUp) {
				GameController.instance().powerUp_slowEmDown_backNormal();
			}
			else {
				resetToNormalSpeedOnStopPowerUp = true;
			}

			CancelInvoke("consumePowerUp");
		}
	}

	void consumePowerUp () {
		bool availablePower = GameController.instance().PowerUpsStatus.consumePowerTool_SlowEmDown(1f);
		if (!availablePower) {
			// When the charge runs dry, clearing the flag stops the later key release from calling
			// backNormal a second time.
			if (resetToNormalSpeedOnStopPowerUp) {
				resetToNormalSpeedOnStopPowerUp = false;
				isTurbo = false; 

				turboEffect.SetActive(false); 
				turboSound.Stop();

				StopCoroutine("toggleTurbo");
				StartCoroutine("toggleTurbo");

				mainCam.fieldOfView = FOV_DEFAULT;
				GameController.instance().powerUp_slowEmDown_backNormal();
			}
		}
	}

	IEnumerator toggleTurbo () {
		float t = 0;

		float startFOV = mainCam.fieldOfView;
		float targetFOV = (isTurbo) ? FOV_TURBO : FOV_DEFAULT;

		float startPitch = ambience.pitch;
		float targetPitch = (isTurbo) ? PITCH_TURBO : PITCH_DEFAULT;

		while (t <= 1f) {
			// Doubling deltaTime makes the ease take about 0.5 s. Lerp clamps the last,
			// overshooting step to the target.
			t += Time.deltaTime * 2;
			mainCam.fieldOfView = Mathf.Lerp(startFOV, targetFOV, t);
			ambience.pitch = Mathf.Lerp(startPitch, targetPitch, t);
			yield return null;
		}
	}
}
