using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using com.selbetix.socca.controller;

/// <summary>
/// Player ball: reads keyboard or joystick input, counts down match time, detects goals and
/// out-of-bounds, and runs the goal flyout.
/// </summary>
public class BallFspsController : MonoBehaviour
{	
	public GUIText scoreCountText;                                              // Store a reference to the UI Text componen
	public GUIText timeRemainingInSecText; 
	public AudioClip cheerClip;
	public AudioClip bounceClip;
	public AudioClip whistle1;
	public AudioSource flyoutVoice;
	public AudioSource flyOutMusic;
	public GameObject face;
	
	public AudioClip[] ouchClips;
	public AudioClip[] happyClips;
	public float cheerClipVolume = 0.5f;
	public float bounceClipVolume = .012f;
	public float voiceEffectsVolume = 0.4f;	
	public GameObject bonusTimeText;
	
	public float maxSpeed = 8; 									// The fastest the player can travel in the x axis.
	public float timeRemainingInSec = 60;
	public float speedFactor = 100;		// How fast the player moves sidewards and forwards.
	public float speedFactorOnHit = 0.2f; // The speed on hit
	public float slowDownFactor = 0.9f;
	public float maxOutOfBoundsDist = 50;		// Dist which defines the player "out of bounds"
	public int score = 0;
	public const string NAV_TAG_JOYSTICK = "NavTag_joystick";
	public const string HORI = "Horizontal";
	public const string VERT = "Vertical";
	public bool allowControlInFlight = true;
	Rigidbody rb;
	bool isTouchingGround;
	/// <summary>
	/// Set on goal, respawn trigger or out-of-bounds; blocks input and repeated goal handling until
	/// resetPlayerPosition clears it.
	/// </summary>
	bool isRespawning;			// sort of flag to synchronize player fall outs with the respawn process
	private readonly object respawningLock_ = new object();  // lock obj for synchronizing the flag isRespawning
	private Vector3 startPosition;								// The original start position of the player
	private Vector3 flyoutPosition;								// Position for the flyout of Socca
	private Vector3 middle;										// the middle of the arena

	private SceneFader lostInSpaceSceneFader;
	private GameObject sceneFaderImage;

	private VirtualJoystick joystick;

	private void setIsRespawning(bool val){
		lock (respawningLock_) {
			isRespawning = val;
		}
	}

	private bool getIsRespawning(){
		bool val = false;
		lock (respawningLock_) {
			val = isRespawning;
		}
		return val;
	}

	void Awake(){
		lostInSpaceSceneFader = (SceneFader)FindObjectOfType (typeof(SceneFader));
		sceneFaderImage = lostInSpaceSceneFader.transform.GetChild(0).gameObject;
		rb = gameObject.GetComponent<Rigidbody>();
		
	}

	// Use this for initialization
	void Start()
	{
		// The displayed score starts from the saved level-based high score, so a match continues
		// from the last saved multiple of 4.
		setScore (GameManager.instance().getMyLevelBasedHighScore());
		
		startPosition = transform.position;
		// Respawn point is the spawn position raised to y = 5 so the ball drops back in.
		startPosition.y = 5f;

		middle = GameObject.FindWithTag("Middle").transform.position;
		flyoutPosition = new Vector3(startPosition.x, startPosition.y+80f, startPosition.z-70f);

		joystick = FindObjectOfType(typeof(VirtualJoystick)) as VirtualJoystick;

	}
	
	// Get the movement input
	Vector3 getMovement()
	{
		float x = Input.GetAxisRaw (HORI);
		float z = Input.GetAxisRaw (VERT);

		// A non-zero joystick direction overrides keyboard axes; a zero one leaves them in place.
		if (joystick != null) {
			if (!joystick.inputDirection.Equals (Vector3.zero)) {
				x = joystick.inputDirection.x;
				z = joystick.inputDirection.z;
			}
		}

		// On the ground each axis is cut separately once its speed exceeds maxSpeed; in the air
		// forward input is dropped and sideways input boosted by 1.5 instead.
		if (isTouchingGround) {
			if (Mathf.Abs (rb.velocity.x) > maxSpeed)
				x = 0;
		}
		
		if (isTouchingGround) {
			if (Mathf.Abs (rb.velocity.z) > maxSpeed)
				z = 0;
		}
		
		if (! isTouchingGround) {
			if (rb.velocity.magnitude > maxSpeed) {
				z = 0;
				x *= 1.5f;
			}
		}

		Vector3 movementVector = new Vector3 (x, 0, z);
		
		// Caps diagonal input at length 1 so it is not faster than straight input.
		return movementVector.magnitude > 1 ? movementVector.normalized : movementVector;
	}
	
	void FixedUpdate (){

		// first fulfill the count down for the time remaining
		if(timeRemainingInSec >= 0) {
			timeRemainingInSec -= Time.fixedDeltaTime;
			// E.g. 75.4 s remaining shows as 1:15; the minutes value is clamped to 0..99. Seconds are
			// cut and clamped like the minutes, so 59.98 shows as 0:59 and the last step as 0:00.
			string minutes = Mathf.Clamp(Mathf.Floor(timeRemainingInSec / 60), 0, 99).ToString();
			string seconds = Mathf.Clamp(Mathf.Floor(timeRemainingInSec % 60), 0, 59).ToString("00");
			timeRemainingInSecText.text = minutes + ":" + seconds;
		} else if (timeRemainingInSec > -99){
			LongWhistle();
			timeRemainingInSec = -99;
			Invoke("TimedOut", 4f);
		}

		if (! getIsRespawning()) {
			Vector3 movement = getMovement ();
			// When not grounded and flight control is off, the raw unscaled input is still applied
			// as force.
			if (isTouchingGround || allowControlInFlight) {
				movement = movement * speedFactor * Time.fixedDeltaTime; // time.DeltaTime ist abhängig von der Wiederholungsrate. 
			}
			rb.AddForce (movement);

			// Without input on the ground, velocity falls by slowDownFactor per physics step until
			// it reaches zero.
			if (isTouchingGround && movement == Vector3.zero) {
				if (rb.velocity.sqrMagnitude > 0) {
					rb.velocity = Vector3.MoveTowards (rb.velocity, Vector3.zero, slowDownFactor);
				}
			}
		}
	}

	void Update () {



		// out of bounds -> inverted race horse sceneReset
		if(transform.position.y > maxOutOfBoundsDist || transform.position.y < -1){

			// Starts the fade only if the fader image is not already showing, so it fires once per
			// fall rather than every frame.
			if(! sceneFaderImage.activeInHierarchy){
				lostInSpaceSceneFader.fadeToLostInSpaceAndBack();
			} 
			
		}

		// out of bounds -> sceneReset
		if (!getIsRespawning() && (Mathf.Abs (transform.position.x) > maxOutOfBoundsDist || Mathf.Abs (transform.position.z) > maxOutOfBoundsDist)) {
			setIsRespawning(true);
			resetPlayerPosition ();
		}
	}

	void OnTriggerEnter (Collider other) {

		// player in goal area
		if (!getIsRespawning () && other.gameObject.tag.Equals ("GoalNorth")) {
			setIsRespawning (true);
			GameController.instance().StopAttackSocca();
			Instantiate (bonusTimeText);
			rb.velocity = Vector3.zero;
			setScore (score, 1);
			AudioSource.PlayClipAtPoint (cheerClip, transform.position, cheerClipVolume);
			playHappyClip ();
			// In escape mode the ball flies out and is not reset here; the flyout coroutine is
			// stopped after 7 s.
			if (!GameController.instance().isGoalToEscapeEffectsActive()){
				Invoke ("resetPlayerPosition", 1.5f);
				Invoke ("Scored", 1.5f);
			}
			else{
				Handheld.Vibrate();
				Invoke ("flyout", 0.5f);
				Invoke ("flyoutStop", 7f);
				Invoke ("Scored", 2.2f);
			}

		} else if (!getIsRespawning() && other.gameObject.tag.Equals ("Respawn")) {
			setIsRespawning(true);
			Invoke ("resetPlayerPosition", 1.2f);
		}
	}

	/// <summary>
	/// Turns off gravity so the lerp toward flyoutPosition, 80 up and 70 back from start, is not
	/// fought by physics.
	/// </summary>
	void flyout(){
		Camera.main.GetComponent<CameraConnectSmooth> ().switchCamViewForFlyout ();
		rb.useGravity = false;
		flyOutMusic.volume = 0.8f;
		flyoutVoice.volume = 0.88f;
		flyOutMusic.gameObject.SetActive(true);
		flyoutVoice.gameObject.SetActive(true);
		// Stopping first keeps a single running flyout coroutine if flyout is invoked twice.
		StopCoroutine ("doFlyoutCoroutine");
		StartCoroutine ("doFlyoutCoroutine");
		Invoke ("showSoccasFace", 1f);
	}
	
	void flyoutStop(){
		StopCoroutine ("doFlyoutCoroutine");
	}
	
	public IEnumerator doFlyoutCoroutine() {
		// Moves 5 percent of frameTime per step toward a target at y = 85, which is below 100, so
		// the loop ends only via flyoutStop.
		while (transform.position.y <= 100) {
			transform.position = Vector3.Lerp(transform.position, flyoutPosition, Time.deltaTime*0.05f);
			yield return new WaitForFixedUpdate ();
		}
	}


	void showSoccasFace(){
		face.SetActive (true);
	}
	
	void setScore(int aScore, int increment = 0)
	{
		// Add the current step to the score total.
		score = aScore + increment;
		
		// Update the text field of our 'count' variable.
		scoreCountText.text = score.ToString();
	}
	
	void OnCollisionEnter(Collision collision) {
		GameObject other = collision.collider.gameObject;

		// check if ball is layed out on the ground and play a pub sound in that case
		if (other.tag.Equals ("Ground")) {
			//play a pub sound
			float volumeAmp = collision.relativeVelocity.y * 0.02f;
			// Louder bounces for harder vertical impacts; a relative y speed of 10 adds 0.2 to the
			// volume.
			AudioSource.PlayClipAtPoint (bounceClip, transform.position, bounceClipVolume + volumeAmp);
			isTouchingGround = true;
		}

	}

	
	void OnCollisionExit(Collision collision) {
		GameObject other = collision.collider.gameObject;
		if (other.tag.Equals ("Ground")) {
			isTouchingGround = false;
			
		}

	}

	public void playOuchClip(){
		AudioSource.PlayClipAtPoint (ouchClips [UnityEngine.Random.Range (0, ouchClips.Length)], transform.position, voiceEffectsVolume);
	}

	public void playHappyClip(){
		AudioSource.PlayClipAtPoint (happyClips [UnityEngine.Random.Range (0, happyClips.Length)], transform.position, voiceEffectsVolume);
	}

	public void Scored () {
		GameController.instance().RateAndTreatScore(score);
	}

	public void TimedOut () {
		GameController.instance().RateAndTreatScore(score, true);
	}

	public void LongWhistle () {
		GameController.instance().playLongWhistle(transform.position);
	}

	/// <summary>
	/// Clears respawning and re-enables attacks; gravity disabled by flyout is not restored here.
	/// </summary>
	public void resetPlayerPosition() {
		transform.position = startPosition;
		rb.velocity = Vector3.zero; // stop movement immediately
		setIsRespawning (false);
		GameController.instance().StartAttackSocca();
	}

}
