/*
 * Drives a full-screen GUITexture overlay that fades from its current colour to clear when the
 * scene starts. EndScene, called repeatedly from elsewhere, fades the overlay to black. It then
 * deactivates the ball's parent and activates lostInSpace. After 4.5 s it resets the player and
 * starts the fade-in again.
 */
using UnityEngine;
using System.Collections;

public class SceneFade : MonoBehaviour {
	
	public float fadeSpeed = 1.5f;
	
	private bool sceneStarting = true;

	public GameObject ballControllerParent;
	public GameObject lostInSpace;
	
	private BallFspsController ballController;

	void Awake ()
	{
		GetComponent<GUITexture>().pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);

		ballController = ballControllerParent.transform.Find("TheBall").GetComponent<BallFspsController>();
	}

	void Update ()
	{
		if(sceneStarting)
			StartScene();
	}

	
	void FadeToClear ()
	{
		// Lerping a fixed fraction each frame approaches clear only gradually. At fadeSpeed 1.5
		// and 60 fps, alpha shrinks by 2.5% per frame and takes about two seconds to fall below
		// 0.05.
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.clear, fadeSpeed * Time.deltaTime);
	}
	
	
	void FadeToBlack ()
	{
		GetComponent<GUITexture>().color = Color.Lerp(GetComponent<GUITexture>().color, Color.black, fadeSpeed * Time.deltaTime);
	}
	
	
	void StartScene ()
	{
		FadeToClear();
		
		if(GetComponent<GUITexture>().color.a <= 0.05f)
		{
			GetComponent<GUITexture>().color = Color.clear;
			GetComponent<GUITexture>().enabled = false;
			sceneStarting = false;
		}
	}

	public void EndScene ()
	{

		GetComponent<GUITexture>().enabled = true;

		FadeToBlack();
		
		if(GetComponent<GUITexture>().color.a >= 0.95f)
		{
			lostInSpace.SetActive(true);
			ballControllerParent.SetActive(false);

			GetComponent<GUITexture>().color = Color.clear;

			StartCoroutine("WaitAndRestoreScene");
		}
	}

	void RestoreNormailty() {
		ballController.resetPlayerPosition();
		ballControllerParent.SetActive(true);
		lostInSpace.SetActive(false);
		
		sceneStarting = true;
		// Setting the colour to black and setting sceneStarting restarts the fade-in from an
		// opaque overlay.
		GetComponent<GUITexture>().color = Color.black;
	}

	IEnumerator WaitAndRestoreScene() {
		yield return new WaitForSeconds(4.5f);
		RestoreNormailty();
	}


}
