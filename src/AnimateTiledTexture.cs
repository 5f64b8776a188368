using UnityEngine;
using System.Collections;

/// <summary>
/// Cycles a sprite sheet of columns x rows frames on the shared material, so every renderer using
/// that material animates together.
/// </summary>
class AnimateTiledTexture : MonoBehaviour {
	
	public int columns = 2;
	public int rows = 2;
	public float framesPerSecond = 10f;
	private int index = 0;
	
	// Use this for initialization
	void Start() {
		StartCoroutine(updateTiling());
		// set tilesize based on texture size
		Vector2 size = new Vector2(1f / columns, 1f / rows);
		GetComponent<Renderer>().sharedMaterial.SetTextureScale("_MainTex", size);
	
	}
		
	IEnumerator updateTiling() {
		while (true) {	
			// move to the next index
			index ++;
			// Wraps after the last frame; with 2x2 the index runs 1,2,3,0,1...
			if (index >= rows*columns) index = 0;
			// split into x and y indexes 
			Vector2 offset = new Vector2((float)index / columns - (index / columns),
			                             (float)(index / columns) / rows);
			
			// GetComponent each frame; the coroutine runs forever until the object is disabled or
			// destroyed.
			GetComponent<Renderer>().sharedMaterial.SetTextureOffset ("_MainTex", offset);
			yield return new WaitForSeconds(1f / framesPerSecond);
		}
	}
}
