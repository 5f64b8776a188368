/*
 * Charges a kick meter while the Jump button or an on-screen button is held, then pushes the ball
 * with a force scaled by the charge. Charging is paid from the slow-down store in PowerUpsStatus:
 * one unit to start and one per whole second of charging. Releasing or reaching full power calls
 * Shoot, which blocks new charging until the cooldown coroutine clears the shooting flag. The
 * direction comes from the input axes or virtual joystick, or from the ball's own velocity.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using com.selbetix.socca.controller;
using System;

public class JumpController : MonoBehaviour
{
    public enum DirectionMethod { directionFromController, directionFromBall }
    public DirectionMethod directionMethod;

    public Image jumpBar;

    public GameObject kickParticles;
    public AudioClip kick;

    public float shotForce = 1000f;
    public float ballKickCoolDownInSec = 0.1f;
    public float jumpFactor = 0.3f;
    public float barSpeed = 0.2f;

    GameObject theBall;
    float fullPower = 1f;
    float thePower;
    bool increasing;
    bool shooting;
    GameObject ps;
    VirtualJoystick joystick;

    void Awake()
    {
        theBall = GameObject.FindGameObjectWithTag("Player");
        joystick = VirtualJoystick.FindObjectOfType<VirtualJoystick>();
    }

    void Start()
    {
        jumpBar.fillAmount = 0;
        thePower = 0;
    }

    /// <summary>
    /// Charges the kick bar while Jump is held; each press and each second of charging draws 1 unit
    /// from the slow-down power store.
    /// </summary>
    void Update()
    {
        if (!shooting && Input.GetButtonDown("Jump") && GameController.instance().PowerUpsStatus.consumePowerTool_SlowEmDown(1f))
        {
            increasing = true;
        }

        if (!shooting && Input.GetButtonUp("Jump"))
        {
            increasing = false;
            if (thePower > 0)
            {
                Shoot(thePower);
            }
        }

        if (increasing)
        {
            // Power grows only while the store still pays, 1 unit for each second of charging (the
            // store rounds a fraction up to a whole unit); once it is empty the bar freezes.
            float nextPower = thePower + Time.deltaTime * barSpeed;
            // thePower / barSpeed counts seconds of charging. With barSpeed 0.2, a step from 0.19
            // to 0.21 moves it from 0.95 to 1.05, crossing a whole second and costing a unit,
            // while steps inside a second are free.
            if (Mathf.Floor(nextPower / barSpeed) == Mathf.Floor(thePower / barSpeed) || GameController.instance().PowerUpsStatus.consumePowerTool_SlowEmDown(1f))
            {
                thePower = nextPower;
                thePower = Mathf.Clamp(thePower, 0f, fullPower);
                jumpBar.fillAmount = thePower;
            }
        }

        // Auto-fires at full charge; if the store runs dry just before full, the power stalls
        // below 1 and only a release fires.
        if (thePower >= fullPower)
        {
            Shoot(thePower);
        }
    }

    void Shoot(float power)
    {
        increasing = false;
        shooting = true;
        AddParticles();
        // The direction is not normalized: with full tilt (1, 0.3, 0), power 1 and shotForce 1000,
        // the force is (1000, 300, 0).
        theBall.GetComponent<Rigidbody>().AddForce(getDirection() * power * shotForce);
        AudioSource.PlayClipAtPoint(kick, theBall.transform.position);
        thePower = 0;
        jumpBar.fillAmount = 0;
        StartCoroutine("kickCooldown");
    }

    Vector3 getDirection()
    {
        Vector3 jumpDirection = new Vector3();
        if (directionMethod == DirectionMethod.directionFromController)
        {
            float dirX = Input.GetAxis("Horizontal");
            float dirZ = Input.GetAxis("Vertical");

            // A non-zero joystick vector replaces the keyboard or gamepad axes.
            if (joystick != null) {
                if (!joystick.inputDirection.Equals(Vector3.zero)) {
                    dirX = joystick.inputDirection.x;
                    dirZ = joystick.inputDirection.z;
                }
            }

            jumpDirection = new Vector3(dirX, jumpFactor, dirZ);
        }
        else if (directionMethod == DirectionMethod.directionFromBall)
        {
            // A resting ball has zero velocity, which normalizes to zero, so the kick becomes (0,
            // jumpFactor, 0).
            jumpDirection = theBall.GetComponent<Rigidbody>().velocity.normalized;
            jumpDirection.y = jumpFactor;
        }
        return jumpDirection;
    }

    void AddParticles()
    {
        // Parented to the ball so the burst follows it; removed after one second.
        ps = Instantiate(kickParticles, theBall.transform.position, theBall.transform.rotation);
        ps.transform.parent = theBall.transform;
        Destroy(ps, 1f);
    }

    IEnumerator kickCooldown()
    {
        yield return new WaitForSeconds(ballKickCoolDownInSec);
        shooting = false;
    }

    public void OnButtonDown()
    {
        // The unit is drawn before the shooting check, so a press during cooldown still uses one.
        bool hasPowerTool = GameController.instance().PowerUpsStatus.consumePowerTool_SlowEmDown(1f);

        if (!shooting && hasPowerTool)
        {
            increasing = true;
        }
    }

    public void OnButtonUp()
    {
        if (!shooting)
        {
            increasing = false;
            if (thePower > 0)
            {
                Shoot(thePower);
            }
        }
    }
}
