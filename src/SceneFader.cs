using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Lost in space on a uGUI Image, its child 0: fades to black, shows lostInSpace instead of the
/// ball, resets the ball, fades back in and hides the image again, so the next fall runs it again.
/// </summary>
public class SceneFader : MonoBehaviour {

	public float fadeSpeed = 1.5f;
	public float lostInSpaceInSec = 4.5f;

	public GameObject ballControllerParent;
	public GameObject lostInSpace;

	public void fadeToLostInSpaceAndBack() {
		StartCoroutine(doFadeToLostInSpaceAndBack());
	}

	IEnumerator doFadeToLostInSpaceAndBack() {
		GameObject faderImage = transform.GetChild(0).gameObject;
		Image image = faderImage.GetComponent<Image>();
		image.color = Color.clear;
		faderImage.SetActive(true);

		while (image.color.a < 0.95f) {
			image.color = Color.Lerp(image.color, Color.black, fadeSpeed * Time.deltaTime);
			yield return null;
		}
		image.color = Color.black;
		lostInSpace.SetActive(true);
		ballControllerParent.SetActive(false);

		yield return new WaitForSeconds(lostInSpaceInSec);

		ballControllerParent.transform.Find("TheBall").GetComponent<BallFspsController>().resetPlayerPosition();
		ballControllerParent.SetActive(true);
		lostInSpace.SetActive(false);

		while (image.color.a > 0.05f) {
			image.color = Color.Lerp(image.color, Color.clear, fadeSpeed * Time.deltaTime);
			yield return null;
		}
		image.color = Color.clear;
		faderImage.SetActive(false);
	}
}
