using UnityEngine;

public class CamConstantWidth : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Example: 768x1024 gives 0.75/0.563 ≈ 1.33, so the view height shrinks by that factor.
		Camera.main.orthographicSize /= ((float)Screen.width/(float)Screen.height)/0.563f;
	}
}
