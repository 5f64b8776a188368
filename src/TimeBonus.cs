/*
 * Slides a GUIText toward viewport point (1, 1) while shrinking its font toward 16. Once it is
 * within 0.15, it adds bonusTimeInSecPerGoal seconds to the ball's timer a single time. The active
 * flag guards this, because Update keeps running during the one-second delayed destroy.
 */
using UnityEngine;

public class TimeBonus : MonoBehaviour {

	public int bonusTimeInSecPerGoal = 5;

	private BallFspsController BallController;

	Vector3 timerPos;
	bool active;

	// Use this for initialization
	void Start () {
		active = true;
		BallController = GameObject.FindGameObjectWithTag("Player").GetComponent<BallFspsController>();
		timerPos = new Vector3(1, 1, 0);
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 p = transform.position;
		if (Vector3.Distance(p, timerPos) > 0.15f) {
			transform.position = Vector3.Lerp(p, timerPos, Time.deltaTime * 2); 
			this.GetComponent<GUIText>().fontSize = (int) Mathf.Lerp(this.GetComponent<GUIText>().fontSize, 16, Time.deltaTime);
		}
		else if (active) {
			BallController.timeRemainingInSec += bonusTimeInSecPerGoal;
			active = false;
			Destroy(gameObject, 1);
		}
	}
}
