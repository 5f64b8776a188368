/*
 * Kick meter that draws its charge as a stretched cube in front of the parent camera instead of a
 * UI image, and costs no power. Holding Jump raises thePower by barSpeed per second up to
 * fullPower; a release or a full bar calls Shoot, which kicks the ball, resets the bar and waits
 * out a cooldown before charging may start again.
 */
using UnityEngine;
using System.Collections;

public class PowerBarController : MonoBehaviour
{
    public enum DirectionMethod { directionFromController, directionFromBall }
    public DirectionMethod directionMethod;

    public GameObject kickParticles;
    public AudioClip kick;

    public float fullPower = 1000f;
    public float shotForce = 1f;
    public float ballKickCoolDownInSec = 0.1f;
    public float jumpFactor = 0.3f;
    public float barSpeed = 200f;

    GameObject theBall;
    float thePower;
    bool increasing;
    bool shooting;
    GameObject ps;
    Vector3 scale3 = new Vector3(0f, 1f, 1f);
    Vector2 scale2 = new Vector3(0f, 1f);
    MeshRenderer meshRenderer;

    void Awake()
    {
        theBall = GameObject.FindGameObjectWithTag("Player");
    }

    void Start()
    {
        float screenHeightFromTop = Screen.height - 30f;
        // The parent must have a Camera; screen point (5, height − 30) at depth 1 pins the bar
        // near the top-left corner, and a child named PowerCube must exist.
        Vector3 vPos = transform.parent.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(5f, screenHeightFromTop, 1f));
        transform.position = vPos;
        transform.localScale = scale3;

        meshRenderer = transform.Find("PowerCube").GetComponent<MeshRenderer>();
        meshRenderer.material.mainTextureScale = scale2;
    }

    void Update()
    {
        if (!shooting && Input.GetButtonDown("Jump"))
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
            // With barSpeed 200 and fullPower 1000 the bar fills in 5 seconds.
            thePower += Time.deltaTime * barSpeed;
            thePower = Mathf.Clamp(thePower, 0f, fullPower);
            // The 0.001 factor maps a charge of 0..1000 to a width of 0..1, and the texture scale
            // follows so the texture is cropped rather than squeezed; a fullPower of 500 would cap
            // the width at 0.5.
            scale3.x = thePower * 0.001f;
            transform.localScale = scale3;
            
            scale2.x = thePower * 0.001f;
            meshRenderer.material.mainTextureScale = scale2;
        }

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
        // With shotForce 1 the force equals the charge, up to 1000 along the unnormalized
        // direction.
        theBall.GetComponent<Rigidbody>().AddForce(getDirection() * power * shotForce);
        AudioSource.PlayClipAtPoint(kick, theBall.transform.position);
        thePower = 0;
        scale3.x = 0;
        scale2.x = 0;
        transform.localScale = scale3;
        meshRenderer.material.mainTextureScale = scale2;
        StartCoroutine("kickCooldown");
    }

    Vector3 getDirection()
    {
        Vector3 jumpDirection = new Vector3();
        if (directionMethod == DirectionMethod.directionFromController)
        {
            float dirX = Input.GetAxis("Horizontal");
            float dirZ = Input.GetAxis("Vertical");
            jumpDirection = new Vector3(dirX, jumpFactor, dirZ);
        }
        else if (directionMethod == DirectionMethod.directionFromBall)
        {
            // Zero velocity normalizes to zero, leaving a vertical kick.
            jumpDirection = theBall.GetComponent<Rigidbody>().velocity.normalized;
            jumpDirection.y = jumpFactor;
        }
        return jumpDirection;
    }

    void AddParticles()
    {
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
        if (!shooting)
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
