/*
 * Stops any colliding object tagged Player by zeroing its rigidbody velocity.
 */
using UnityEngine;

public class StopMotion : MonoBehaviour {
	void OnCollisionEnter (Collision collision) {
		if (collision.collider.tag == "Player") {
			collision.collider.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
	}
}
