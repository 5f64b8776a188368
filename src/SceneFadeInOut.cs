/*
 * Fades a screen-sized UI Image from its starting colour to clear when the scene opens. Once
 * EndScene is called, it fades the Image to black and lowers the music volume each frame until
 * alpha reaches 0.95. It then loads the scene whose build index was set through NextScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneFadeInOut : MonoBehaviour {
	
	public float fadeSpeed 					= 0.5f;

	public GameObject musicPlayer;
	private bool sceneStarting = true;
	
	private bool sceneEnding = false;	
	private int nextScene;

	public int NextScene {
		set { nextScene = value; }
	}

	void Awake ()
	{
		GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
		sceneEnding = false;
	}
	
	void Update ()
	{
		if(sceneStarting)
			StartScene();

		if(sceneEnding)
			EndScene();
	}

	void FadeToClear ()
	{
		GetComponent<Image>().color = Color.Lerp(GetComponent<Image>().color, Color.clear, fadeSpeed * Time.deltaTime);
	}
	
	
	void FadeToBlack ()
	{
		GetComponent<Image>().color = Color.Lerp(GetComponent<Image>().color, Color.black, fadeSpeed * Time.deltaTime);
	}
	void FadeMuiscOut() {
		if (musicPlayer != null) {
			AudioSource audioPlayer = musicPlayer.GetComponent<AudioSource>();
			// Volume falls by 0.05 per second of frame time, so a volume of 1.0 would need 20 s to
			// reach zero.
			audioPlayer.volume -= 0.05f * Time.deltaTime;
		}
	}
	
	
	void StartScene ()
	{
		FadeToClear();
		
		if(GetComponent<Image>().color.a <= 0.05f) {
			setScreenLoaded();
		}

	}

	void setScreenLoaded() {
		sceneStarting = false;
		GetComponent<Image>().color = Color.clear;
		GetComponent<Image>().enabled = false;
	}

	public void EndScene ()
	{
		if (!sceneEnding) {
			setScreenLoaded(); ///yes, set it loaded and clear, so that there is no flicker on new page
		}

		// Setting sceneEnding makes Update call EndScene every frame until the load.
		sceneEnding = true;

		GetComponent<Image>().enabled = true;
		
		FadeToBlack();
		FadeMuiscOut();
		
		if(GetComponent<Image>().color.a >= 0.95f)
		{
			SceneManager.LoadScene(nextScene);
		}
	}
}
