/*
 * Scales the object to the main orthographic camera's full visible width. CENTER also fills the
 * full height and centres on the camera. TOP and BOTTOM set the height, then pin the object's
 * matching edge to that edge of the view. Runs once at start, or every frame when onUpdatePosition
 * is set.
 */
using UnityEngine;

public class FitInScreen : MonoBehaviour {

	public enum alignVert{
		TOP,
		CENTER,
		BOTTOM
	}

	// Use this for initialization
	void Start () {
	
		UpdatePosition ();
	}

	void UpdatePosition()
	{
		// orthographicSize is half the view height, so width is 2 × size × aspect. Size 5 on
		// 1080x1920 gives 5.625.
		float wScale = Camera.main.orthographicSize * Screen.width/Screen.height * 2;

		if (verticalAlign == alignVert.CENTER) {
			transform.localScale = new Vector3(wScale, Camera.main.orthographicSize * 2, 1.0f);
			transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, transform.position.z);

		} else {

			if (!stretchY){
				// Keeps the existing height/width proportion of the scale.
				transform.localScale = new Vector3(wScale, wScale * transform.localScale.y/transform.localScale.x, transform.localScale.z);
			}
			else{
				// Divides the height by GetRatioScale, so wider screens make the object shorter.
				transform.localScale = new Vector3(wScale, transform.localScale.y/CamUtils.GetRatioScale(), transform.localScale.z);
			}
		}

		if (verticalAlign == alignVert.BOTTOM) {
			// The camera's bottom edge is at y minus orthographicSize. The centre is raised by
			// half the scaled height so the lower edge meets it.
			transform.position = new Vector3(Camera.main.transform.position.x, 
			                                 -Camera.main.orthographicSize + transform.localScale.y/2 + Camera.main.transform.position.y, 
			                                 transform.position.z);
		} else if (verticalAlign == alignVert.TOP) {
			transform.position = new Vector3(Camera.main.transform.position.x, 
			                                 Camera.main.orthographicSize - transform.localScale.y/2 + Camera.main.transform.position.y, 
			                                 transform.position.z);
		}
	}
	
	// Update is called once per frame
	void Update () {

		if(onUpdatePosition)
				UpdatePosition();
	}

	public alignVert verticalAlign = alignVert.BOTTOM;
	public bool stretchY = false;

	public bool onUpdatePosition = false;
}
