/*
 * Runs the slow-down power-up while T or a UI button is held: it shows the turbo effect and sound,
 * fades the camera FOV and ambience pitch, slows every attacker through GameController and drains
 * the PowerUpsStatus store. One unit is taken on start and one every 0.2 seconds while active, and
 * running dry ends the effect early. Every frame the bar's width is set to the units left.
 */
using UnityEngine;
using System.Collections;
using com.selbetix.socca.controller;

public class PowerUpSlowEmDownController : MonoBehaviour
{
    // fov >= 0
    public const int FOV_DEFAULT = 60;
    public const int FOV_TURBO = 70;
    public const float TURBO_EFFECT_FADE_SPEED = 0.5f;

    public const float PITCH_DEFAULT = 1f;
    public const float PITCH_TURBO = 0.4f;

    /// <summary>
    /// Guards against repeated start or stop calls; it is set even when the store was empty, so the
    /// stop call still clears the visuals.
    /// </summary>
    private bool keyPressed = false;

    GameObject turboEffect;
    AudioSource turboSound;

    AudioSource ambience;

    Camera mainCam;

    private bool isTurbo;

    public const string NAV_TAG_SLOW_EM_DOWN = "NavTag_powerUp_SlowEmDown";
    public RectTransform slowEmDownBar;
    /// <summary>
    /// Cleared when the attackers were never slowed or were already restored, so stop does not
    /// restore them again; stop then sets it back to true.
    /// </summary>
    private bool resetToNormalSpeedOnStopPowerUp = true;

    // Use this for initialization
    void Start()
    {
        // Found while active, then switched off; later code relies on the stored reference.
        turboEffect = GameObject.FindGameObjectWithTag("EffectTurbo");
        turboEffect.SetActive(false);
        GameObject theLocation = GameObject.FindGameObjectWithTag(NAV_TAG_SLOW_EM_DOWN);
        GameObject goal = GameObject.Find("Goal");
        turboSound = theLocation.GetComponent<AudioSource>();
        ambience = goal.GetComponent<AudioSource>();
        mainCam = Camera.main;
    }

    void Update()
    {
        int slowEmDownDurantion = GameController.instance().PowerUpsStatus.PowerTool_slowEmDown;
        // One unit of power maps to one unit of bar width.
        slowEmDownBar.sizeDelta = new Vector2(slowEmDownDurantion, slowEmDownBar.rect.height);

        if (Input.GetKeyDown(KeyCode.T))
        {
            this.startConsumePowerUp();
        }

        if (Input.GetKeyUp(KeyCode.T))
        {
            this.stopConsumePowerUp();
        }
    }

    public void startConsumePowerUp()
    {
        if (!keyPressed)
        {
            keyPressed = true;

            // KONSUM des PowerUp
            // is there something to consume &&
            bool hasPowerTool = GameController.instance().PowerUpsStatus.consumePowerTool_SlowEmDown(1);
            if (hasPowerTool)
            {
                this.isTurbo = true;

                turboEffect.SetActive(true);
                turboSound.Play();

                // Both calls use the string name because StopCoroutine by name only stops
                // coroutines started by name; restarting makes the fade run from the current
                // values.
                StopCoroutine("toggleTurbo");
                StartCoroutine("toggleTurbo");

                // Five units per second while held.
                InvokeRepeating("consumePowerUp", 0.2f, 0.2f);

                GameController.instance().powerUp_slowEmDown();
            }
            else
            {
                resetToNormalSpeedOnStopPowerUp = false;
            }
        }

    }

    public void stopConsumePowerUp()
    {
        if (keyPressed)
        {
            this.isTurbo = false;

            turboEffect.SetActive(false);
            turboSound.Stop();
            StopCoroutine("toggleTurbo");
            StartCoroutine("toggleTurbo");

            keyPressed = false;

            if (resetToNormalSpeedOnStopPowerUp) {
                GameController.instance().powerUp_slowEmDown_backNormal();
            } else {
                resetToNormalSpeedOnStopPowerUp = true;
            }

            CancelInvoke("consumePowerUp");
        }
    }

    private void consumePowerUp()
    {
        // KONSUM des PowerUp
        // is there something to consume &&
        bool hasPowerTool = GameController.instance().PowerUpsStatus.consumePowerTool_SlowEmDown(1);
        // Only the first failing tick acts; the cleared flag then keeps later ticks and the stop
        // call from restoring the players again. The repeating invoke keeps running until
        // stopConsumePowerUp cancels it.
        if (!hasPowerTool && resetToNormalSpeedOnStopPowerUp)
        {
            resetToNormalSpeedOnStopPowerUp = false; // SINCE THER ISN'T ANY POWER, SO WE DON'T NEED TO CONSUME IT HARDER TO PART (#A)
            this.isTurbo = false;

            turboEffect.SetActive(false);
            turboSound.Stop();
            StopCoroutine("toggleTurbo");
            StartCoroutine("toggleTurbo");
            
            mainCam.fieldOfView = PowerUpSlowEmDownController.FOV_DEFAULT;

            GameController.instance().powerUp_slowEmDown_backNormal();
        }
    }


    IEnumerator toggleTurbo()
    {
        float t = 0f; //t is the timer

        // Starting from the current values lets a fade reversed midway continue smoothly.
        float startFOV = mainCam.fieldOfView;
        float targetFOV;

        float startPitch = ambience.pitch;
        float targetPitch;

        if (isTurbo)
        {
            targetFOV = PowerUpSlowEmDownController.FOV_TURBO;
            targetPitch = PowerUpSlowEmDownController.PITCH_TURBO;
        }
        else
        {
            targetFOV = PowerUpSlowEmDownController.FOV_DEFAULT;
            targetPitch = PowerUpSlowEmDownController.PITCH_DEFAULT;
        }

        // (#A) --RE-COLLECT--
        while (t <= 1.0)    //Linearly interpolate between two values.
        {
            // t rises by deltaTime / 0.5, so a fade takes about half a second; Lerp clamps t, so
            // the last pass lands exactly on the target.
            t += Time.deltaTime * (1 / PowerUpSlowEmDownController.TURBO_EFFECT_FADE_SPEED); //float t value is the same as Time.deltaTime

            mainCam.fieldOfView = Mathf.Lerp(startFOV, targetFOV, t);
            ambience.pitch = Mathf.Lerp(startPitch, targetPitch, t);

            yield return null;
        }
    }
}
