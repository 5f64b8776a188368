/*
 * Makes the camera trail the Player-tagged object at the offset it had in Awake, easing position
 * and rotation every physics step. switchCamViewForFlyout lowers the look-at point and adds drag
 * to the player's Rigidbody.
 */
using UnityEngine;

public class CameraConnectSmooth : MonoBehaviour
{
	public float smooth = 16f;
	public float yOffset = 0.6f;

	[Range (0.1f, 2f)]
	public float horizontalFollowRatio = 1f;
	
	private float zCam;
	private Vector3 offSet = new Vector3 (0f, 1f, 0f);
	private Transform player;
	private Rigidbody playerRB;
	private Vector3 relCameraPos;

	void Awake ()
	{
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		playerRB = player.GetComponent<Rigidbody> ();

		relCameraPos = transform.position - player.position;
		zCam = relCameraPos.z;
		offSet.y = yOffset;
	}

	void FixedUpdate ()
	{
		Vector3 newPos = player.position + relCameraPos;
		// The whole x target is divided by the ratio. A target x of 4 with ratio 2 becomes 2.
		newPos.x = newPos.x / horizontalFollowRatio;

		// With smooth 16 and a 0.02 s step, the camera covers 32% of the remaining gap each step.
		// Factors of 1 or more snap it in place.
		transform.position = Vector3.Lerp (transform.position, newPos, smooth * Time.deltaTime);
		SmoothLookAt ();
	}

	void SmoothLookAt ()
	{
		offSet.y = yOffset;
		Vector3 relativePos = player.position - transform.position + offSet;
		Quaternion newRotation = Quaternion.LookRotation (relativePos, Vector3.up);

		transform.rotation = Quaternion.Lerp (transform.rotation, newRotation, smooth * Time.deltaTime);
	}
	
	public void switchCamViewForFlyout()
	{
		// SmoothLookAt rereads yOffset every step, so this takes effect on the next step.
		yOffset = -1.5f;
		zCam = -0.6f;
		playerRB.angularDrag = 4;
		playerRB.drag=4;

	}
	



}
