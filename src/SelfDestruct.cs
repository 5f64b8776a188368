/*
 * Destroys the GameObject carrying this component whenever execute runs.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {

	void execute () {
		Destroy(gameObject);
	}
}
