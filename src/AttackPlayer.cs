/*
 * Drives an enemy that wanders around its start point and chases and kicks the player when attacks
 * are on. A coroutine started in Start calls move at a fixed interval for as long as thePlayer is
 * set. move picks a destination and sets the Rigidbody velocity toward it. setDifficulty must be
 * called to give speed a value; until then speed is zero and the velocity it sets is zero. Trigger
 * contacts either knock the player away and count the kick in GameManager, or pick a new random
 * destination.
 */
using UnityEngine;
using System.Collections;
using com.selbetix.socca.controller;

public class AttackPlayer : MonoBehaviour {

	public GameObject thePlayer;

	public float playerAttackForce = 100f;
	public float pathFindingRefreshRateinSec = 0.25f;

	private BallFspsController playerScript;
	private Rigidbody myRigidbody;

	private int playerDistanceToStartAttack = 8;
	private int randomRunPositionStrech = 30;
	private float attackSpeedFactor = 1.2f;
	private float moveRadius = 9f;
	private float speed;
	private float speed_normal;
	private float speed_slow;
	private float yOffset;
	private Vector3 startPosition;
	private float timeSinceLastRandomRun;
	private Vector3 destination;

	/// <summary>
	/// Rows are indexed by level and columns by the level-based high score, so setDifficulty(5, 1)
	/// gives speed 5; indices outside 0..2 and 0..11 throw.
	/// </summary>
	private int[][] difficultyLevel = new int[][] { 
		new int[] { 2, 2, 2, 3,  3,  3,  2,  3,  3,  3,  2,  3 }, 
		new int[] { 3, 4, 4, 4,  4,  5,  5,  4,  5,  6,  5,  6 }, 
		new int[] { 5, 5, 5, 6,  6,  7,  5,  7,  7,  8,  8,  9 }
	};


	/// <summary>
	/// thePlayer must be assigned before Awake. The recorded start position anchors the chase clamp
	/// and the return-home rule in move.
	/// </summary>
	void Awake(){
		timeSinceLastRandomRun = Time.time;
		myRigidbody = GetComponent<Rigidbody> ();
		playerScript = thePlayer.GetComponent<BallFspsController>();
		startPosition = transform.position;
		destination = startPosition;
		yOffset = startPosition.y;
	}

	void Start () {
		StartCoroutine(moveEnemy());
	}

	public void setDifficulty(int levelBasedHighScore, int level){
		speed = difficultyLevel[level][levelBasedHighScore];
		speed_normal = speed;
		// speed is a float, so halving keeps fractions: 3 becomes 1.5.
		speed_slow = speed/2;
	}

	public void slowEmDown(){
		speed = speed_slow;
	}

	public void slowEmDown_backNormal(){
		speed = speed_normal;
	}

	void Update () {
	
	} 

	void move () {
		float objectsDistance = Vector3.Distance(transform.position, thePlayer.transform.position);
		float speedOfWalk = speed;
		// Chasing needs both nearness (under 8 units) and the global attack switch, which is off
		// while a goal is being celebrated.
		bool isClose = objectsDistance < playerDistanceToStartAttack && GameController.instance().IsAttackSocca();

		if (isClose) {
			destination = thePlayer.transform.position;

			// Keeps the chase destination within moveRadius of the start point. A player 15 units
			// from the start gives a target 9 units along that line.
			destination = Vector3.MoveTowards (startPosition, destination, moveRadius);

			speedOfWalk = speed * attackSpeedFactor;

		} else if (Time.time - timeSinceLastRandomRun > 2f) {
			// When not chasing, a fresh random target is chosen at most once every 2 seconds.
			destination = calculateRandomRunPosition ();
			timeSinceLastRandomRun = Time.time;
		}

		// The Lerp only supplies a direction, and speedOfWalk sets the magnitude. Within 0.2 units
		// of the target the enemy stops.
		if (Vector3.Distance (transform.position, destination) > 0.2) {
			Vector3 newDestination = Vector3.Lerp (transform.position, destination, Time.deltaTime);
			Vector3 dir = (newDestination - transform.position).normalized * speedOfWalk;
			myRigidbody.velocity = dir;
		} else {
			myRigidbody.velocity = new Vector3 (0, 0, 0);
		}


		float distanceToStartPositon = Vector3.Distance(transform.position, startPosition);
		// Outside the radius and not chasing, the enemy heads home until a later random pick
		// replaces the destination.
		if (distanceToStartPositon > moveRadius && ! isClose) {
			this.destination = startPosition;
		}

		transform.LookAt (thePlayer.transform.position);
		
	}


	/// <summary>
	/// The refresh rate is read once, so changing pathFindingRefreshRateinSec later has no effect.
	/// Velocity set by move persists between calls.
	/// </summary>
	IEnumerator moveEnemy() {

		float refreshRate = pathFindingRefreshRateinSec;
		while (thePlayer != null) {
			move ();
			yield return new WaitForSeconds(refreshRate);
		}
	}

	
	void OnTriggerEnter (Collider collider) {
		GameObject otherGameObject = collider.gameObject;

		// Only a hit while attacks are enabled kicks the player. Other players or walls just
		// redirect this enemy.
		if (otherGameObject == thePlayer && GameController.instance().IsAttackSocca()) {
			playerScript.playOuchClip();
			kickTheLittleBallAway();
		} else if(otherGameObject.tag.Equals("HumanPlayer") || otherGameObject.tag.Equals("AWall")){
			destination = calculateRandomRunPosition();
		}



	}

	void kickTheLittleBallAway(){


		//attacker SOCCA position
		Vector3 kickerPosition = transform.position; 

		//little ball player position
		Vector3 ballposition = thePlayer.transform.position;


		Vector3 kickDirection = ballposition - kickerPosition;
		kickDirection.Normalize();

		int randomDirectionUpwards = UnityEngine.Random.Range(30, 250);

		kickDirection = kickDirection * playerAttackForce; 
		// The upward part replaces the scaled y, so it is not multiplied by playerAttackForce. A
		// player already above 0.3 is pushed down by 1, and otherwise the push is 30 to 249
		// upward.
		kickDirection.y = (ballposition.y > 0.3) ? -1 : randomDirectionUpwards;

		// Hier will ich eine Adhoc-Überraschung einbauen, die gelegentlich einfach den Ball NOCH höher schießt als üblich.
		int randomButterFlyEffect = UnityEngine.Random.Range(1, 50);
		// Range(1, 50) yields 1..49, so this extra-high kick happens about once in 49 kicks.
		if (randomButterFlyEffect == 10) {
			kickDirection.y = 60000f;
		}

		thePlayer.GetComponent<Rigidbody>().AddForce (kickDirection);

		GameManager.instance().incrementSoccaBeenKicked();

	}



	private Vector3 calculateRandomRunPosition(){
		// Each of x and z is uniform in -1..1, then scaled by 30, giving a point within 30 units
		// of the current position on each axis.
		Vector3 destination = new Vector3 ((UnityEngine.Random.value * 2 - 1) , 0, (UnityEngine.Random.value * 2 - 1) );
		destination.x = destination.x * randomRunPositionStrech;
		destination.z = destination.z * randomRunPositionStrech;
		return transform.position + destination;
	}

}
