using UnityEngine;

public class PickUp : MonoBehaviour {

	public ParticleSystem ps;

	/// <summary>
	/// The pickup object is destroyed at the end of the frame, so its own sound may be cut off.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if(other.tag == "Player") {
			var chunks = Instantiate(ps, transform.position, transform.rotation) as ParticleSystem;
			// The particle copy removes itself after 2 seconds.
			Destroy(chunks.gameObject, 2);
			Destroy(gameObject);
			GetComponent<AudioSource>().Play();
		}
	}

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}
}
