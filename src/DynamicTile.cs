using UnityEngine;

public class DynamicTile : MonoBehaviour {

	// Use this for initialization
	void Start () {

		float ratio = (float) Screen.width/ (float) Screen.height/0.563f;
		
		// Example: 768x1024 gives a ratio of about 1.33, so x tiling is multiplied by it; y tiling
		// is forced to 1.
		renderer.material.mainTextureScale = new Vector2(renderer.material.mainTextureScale.x * ratio, 1.0f);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
