using UnityEngine;

public class PickUp : MonoBehaviour {

	public ParticleSystem ps;

	/// <summary>
	/// The pickup object is destroyed at the end of the frame, so its sound plays at its place.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if(other.tag == "Player") {
			var chunks = Instantiate(ps, transform.position, transform.rotation);
			// The particle copy removes itself after 2 seconds.
			Destroy(chunks.gameObject, 2);
			Destroy(gameObject);
			AudioSource sound = GetComponent<AudioSource>();
			AudioSource.PlayClipAtPoint(sound.clip, transform.position, sound.volume);
		}
	}

	// Use this for initialization
	void Start () {}

	// Update is called once per frame
	void Update () {}
}
