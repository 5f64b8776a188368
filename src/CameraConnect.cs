/*
 * Each physics step, snaps the camera to height 2 and 3 units behind theBall on z, with no
 * smoothing.
 */
using UnityEngine;

public class CameraConnect : MonoBehaviour {
	public GameObject theBall;

	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		
		Vector3 ballPosition = theBall.transform.position;
		
		Vector3 goalPosition = transform.position;
		goalPosition.Set(ballPosition.x, 2, ballPosition.z - 3);

		transform.position = goalPosition;
	}
	

	
}
