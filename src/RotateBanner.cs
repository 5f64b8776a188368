/*
 * Scrolls a material's texture vertically through a strip of seven banners stacked heightOfBanner
 * apart, moving one step every rotateTimeDelay seconds. It bounces between offset 0 and the last
 * banner instead of wrapping.
 */
using UnityEngine;
using System.Collections;

public class RotateBanner : MonoBehaviour {

	public float rotateTimeDelay = 6;
	public float heightOfBanner = 0.125f;
	public float scrollSpeed = 0.02F;

	int numberOfBanners = 7;

	int direction = -1;

	GameObject banner;
	int step;

	MeshRenderer renderer;

	float initalYOffset;
	
	float minOffSet;
	float maxOffSet;

	float start;
	float end;

	// Use this for initialization
	void Start () {
		banner = gameObject;
		renderer = banner.GetComponent<MeshRenderer>();
		initalYOffset = renderer.material.mainTextureOffset.y;

		// With seven banners of 0.125 each, the lowest offset is -0.75.
		maxOffSet = (numberOfBanners - 1) * heightOfBanner * -1;

		start = renderer.material.mainTextureOffset.y;

		InvokeRepeating("startRotate", rotateTimeDelay, rotateTimeDelay);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void startRotate () {
		float nextOffset  = start + heightOfBanner * direction;
		if (nextOffset < maxOffSet && direction < 0) {
			direction = 1;
		}
		else if (nextOffset > (minOffSet + 0.001) && direction > 0) {
			direction = -1;
		}

		end  = start + heightOfBanner * direction;

		StopCoroutine("doRotate");
		StartCoroutine("doRotate");
	}

	public IEnumerator doRotate () {
		float count = 0;
		while (count <= 1.0f) {
			float theY = Mathf.Lerp(start, end, count);
			renderer.material.mainTextureOffset = new Vector2(0, theY);
			// At the defaults the slide takes about fifty steps of 0.02 s, roughly one second.
			count += scrollSpeed;

			yield return new WaitForSeconds(scrollSpeed);
		}

		start = end;
	}
}
