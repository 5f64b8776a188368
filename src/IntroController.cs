/*
 * Plays the intro movie on a first visit and reports to GameManager that it has been seen. A
 * first-time player also gets a full slow-down power store before the movie starts. When the intro
 * was seen already, the raw image is just hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using com.selbetix.socca.controller;

[RequireComponent(typeof(AudioSource))]

public class IntroController : MonoBehaviour {
	public const string MOVIE_FILE = "Socca_Anthem_Comic_Final.mp4";

	public RawImage rawImage;
	public Button playControlButton;
	public AudioSource jukeBox;

	void Awake () {
	}

	void Start () {
		if(GameManager.instance().hasIntroBeenSeen()) {
			rawImage.enabled = false;
		} else {
			GameController.instance().PowerUpsStatus.chargePowerTool_SlowEmDown(PowerUpsStatus.POWER_TOOL_SLOWEMDOWN_MAX);
			startStopMovie();
			
			Invoke("SetIntroSeen",5);
		}
	}

	void Update () {}

	public void startStopMovie ( ){
        Handheld.PlayFullScreenMovie(MOVIE_FILE, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFill);

		if(rawImage != null) {
			rawImage.enabled = false;
		}

		// we have to delay it so the movie has a chance to play
		Invoke("SetIntroSeen", 5);
		// SetIntroSeen runs now and again after 5 and 10 seconds, on top of the call Start
		// schedules, so GameManager hears it several times.
		Invoke("SetIntroSeen", 10);
		
		SetIntroSeen();
	}

    private void SetIntroSeen() {
        GameManager.instance().notifyIntroIsSeen();
    }
}
