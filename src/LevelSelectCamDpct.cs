/*
 * Moves and zooms the level-select camera through physics. Dragging pushes it toward the point
 * under the finger, the mouse wheel and a two-finger pinch change the orthographic size, and the
 * map's ends pull it back. Start fits the size to the screen and places the edge colliders. The
 * first Update jumps to the target given through InitialPosTarget, and every zoom change rewrites
 * the joint limit.
 */
using UnityEngine;

public class LevelSelectCamDpct : MonoBehaviour {

	private const float maxForceDragging = 10f;


	private float camDragWhenMoving = 10f;
	private float camDragWhenReleased = 1f;

	private const float mapWidthSize = 7.5f;		// longueur de la moitié de la carte
	private const int mapNbSquareHeight = 5;			// nombre de niveaux en hauteur

	public GameObject mTopLimit;
	public GameObject mBottomLimit;
	public GameObject mLeftLimit;
	public GameObject mRightLimit;

	Vector2 prevDist = new Vector2(0,0);
	Vector2 curDist = new Vector2(0,0);
	Vector3 previousFingerPos;
	Vector3 previousCamPos;
	Vector3 currentCamPos;
	/// <summary>
	/// SoftJointLimit is a struct, so this copy only takes effect when written back to the joint,
	/// as UpdateJoint does.
	/// </summary>
	SoftJointLimit jointLimit;

	float orthographicSizeMax;
	float orthoToScaleRatio;
	
	bool inZoom = false;

	float touchDelta = 0;

	bool bFirstInit = true;
	Vector3 initialPosTarget;

	public void StopMoving() {
		this.rigidbody.velocity = Vector3.zero;
	}

	private void UpdatePinch() {
		if(Input.touchCount == 2) {
			prevDist = curDist;
			curDist = Input.GetTouch(0).position - Input.GetTouch(1).position;
			
			touchDelta = curDist.magnitude - prevDist.magnitude;
			
			if(inZoom) {
				// The first two-touch frame only records the spread, since inZoom is still false;
				// after that, spreading the fingers lowers the size (zooms in) by the pixel change
				// per second, kept between 3 and 98% of the starting size.
				Camera.main.orthographicSize = Mathf.Clamp(Camera.main.orthographicSize - touchDelta * Time.deltaTime, 3f, orthographicSizeMax * 0.98f);
				this.UpdateJoint();
			}
			
			inZoom = true;

		} else {
			inZoom = false;
		}
	}

	// Use this for initialization
	void Start () {

		// Divides by the aspect over 0.563: an aspect of 1.126 halves the size, 0.563 keeps it;
		// the result is the widest zoom allowed.
		Camera.main.orthographicSize = Camera.main.orthographicSize / ( (float)Screen.width / (float)Screen.height / 0.563f);
		orthographicSizeMax = Camera.main.orthographicSize;

		// init la position des limites de l'écran
		InitPhysicLimit ();

		// Retrieve soft limit
		jointLimit = this.GetComponent<ConfigurableJoint> ().linearLimit;


		Camera.main.transform.position = new Vector3 (0, Camera.main.orthographicSize - mapWidthSize, Camera.main.transform.position.z);

	}

	public void InitialPosTarget(Vector3 pos) {
		initialPosTarget = pos;
	}

	// Initialisation du collider placé devant l'écran
	private void InitPhysicLimit ()
	{
		float rap = (float)Screen.width / (float)Screen.height;
		
		Vector3 v3 = new Vector3 (this.transform.position.x,
		                          this.transform.position.y + this.camera.orthographicSize + mTopLimit.transform.localScale.y / 2, 
		                          this.transform.position.z);
		
		mTopLimit.transform.position = v3;
		
		v3 = new Vector3 (this.transform.position.x,
		                  this.transform.position.y - this.camera.orthographicSize - mTopLimit.transform.localScale.y / 2, 
		                  this.transform.position.z);
		
		mBottomLimit.transform.position = v3;
		
		v3 = new Vector3 (this.transform.position.x - this.camera.orthographicSize * rap - mTopLimit.transform.localScale.y / 2,
		                  this.transform.position.y, 
		                  this.transform.position.z);
		
		mLeftLimit.transform.position = v3;
		
		v3 = new Vector3 (this.transform.position.x + this.camera.orthographicSize * rap + mTopLimit.transform.localScale.y / 2,
		                  this.transform.position.y, 
		                  this.transform.position.z);
		
		mRightLimit.transform.position = v3;		
	}

	/// <summary>
	/// Positive by how far the view's bottom edge is below −7.5.
	/// </summary>
	private float getBottomLimit() {
		return -Camera.main.transform.position.y + Camera.main.orthographicSize - mapWidthSize;
	}

	/// <summary>
	/// Positive by how far the view's top edge is above 67.5.
	/// </summary>
	private float getTopLimit() {
		return Camera.main.transform.position.y + Camera.main.orthographicSize - 67.5f;	// 67.5f est fixe
	}

	void ManageOuterMap() {
	

		if (getBottomLimit () > 0) {
			this.rigidbody.velocity = Vector3.zero;
			// Removes 30% of the overshoot per frame: 1 unit over becomes 0.7, then 0.49.
			Camera.main.transform.Translate(new Vector3(0f, getBottomLimit () * 0.3f, 0f));
		} else if (getTopLimit () > 0) {
			this.rigidbody.velocity = Vector3.zero;
			Camera.main.transform.Translate(new Vector3(0f, -getTopLimit () * 0.3f, 0f));
		}
	}
	void Initialize() {
		bFirstInit = false;

		float targetY = initialPosTarget.y;
		// Keeps the view within −7.5 to 67.5: with size 5, y ends between −2.5 and 62.5. With no
		// target set, the zero vector is used.
		if (targetY < Camera.main.orthographicSize - mapWidthSize) {
			targetY = Camera.main.orthographicSize - mapWidthSize;
		} else if (targetY > 67.5f - Camera.main.orthographicSize) {
			targetY = 67.5f - Camera.main.orthographicSize;
		}

		Camera.main.transform.position = new Vector3 (0, targetY, Camera.main.transform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		// Done in Update so every scene object's Start, including the current LevelButton's, has
		// already run.
		if (bFirstInit)
			Initialize ();
		if (!HorizSpin.IsShowing() && PopUpBase.GetCurrent () == null) {
			this.ManageDragging ();
				
			this.ManageZoom ();
			this.UpdatePinch ();
		}
		ManageOuterMap ();
	}

	private void UpdateJoint() {
		// 7.125 minus half the visible width: size 5 at a 0.5625 aspect gives 4.3125.
		jointLimit.limit = 7.125f - Camera.main.orthographicSize * Screen.width/Screen.height;


		this.GetComponent<ConfigurableJoint> ().linearLimit = jointLimit;
	}

	private void ManageZoom() {

		// Wheel steps are 0.3 and stop zooming in at 6.33 or below, a higher floor than the
		// pinch's 3.
		if (Input.GetAxis ("Mouse ScrollWheel") > 0 && Camera.main.orthographicSize > 6.33f) {
			Camera.main.orthographicSize -= 0.3f;
			this.UpdateJoint();
		}
		if (Input.GetAxis ("Mouse ScrollWheel") < 0 && Camera.main.orthographicSize < orthographicSizeMax - 0.33f) {
			Camera.main.orthographicSize += 0.3f;
			this.UpdateJoint();
		}
		
		

	}

	public bool isDragging() {
		if(this.rigidbody.velocity.magnitude < 1)
			return false;
		return true;
	}

	private void ManageDragging() {

		// MOUSE DOWN
		if (Input.GetMouseButtonDown (0)) {
			
			Vector3 vec = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f);
			previousFingerPos = Camera.main.ScreenToWorldPoint (vec);
			previousCamPos = Camera.main.transform.position;
			
			Camera.main.rigidbody.drag = camDragWhenMoving;
			
			// MOUSE MOVE
		} else if (Input.GetMouseButton(0)) {
			
			Vector3 movePosition = new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0.0f);
			currentCamPos = Camera.main.transform.position;
			// The camera is put back at its press position for the conversion, so finger travel is
			// measured in that fixed view and not the moving one.
			Camera.main.transform.position = previousCamPos;
			movePosition =  Camera.main.ScreenToWorldPoint (movePosition);
			Camera.main.transform.position = currentCamPos;
			
			Vector3 changeInPosition = (previousFingerPos - movePosition) * 1;
			
			// Force grows with the gap to where the press point would sit under the finger: a 0.5
			// gap at 0.016 s per frame gives 0.8. Each axis is clamped to ±10, then scaled by 20.
			Vector3 f = ((previousCamPos + changeInPosition) - this.transform.position) * Time.deltaTime * 100;

			f = new Vector3(Mathf.Clamp(f.x, -maxForceDragging, maxForceDragging),
			                Mathf.Clamp(f.y, -maxForceDragging, maxForceDragging), 0f);

			if (getBottomLimit () > 0 && f.y < 0) {
			} else if (getTopLimit () > 0 && f.y > 0) {
			}
			else {
			Camera.main.rigidbody.AddForce(f * 20f);
			}

			// MOUSE UP
		} else if (Input.GetMouseButtonUp (0)) {
			
			// Low drag on release lets the camera coast after a fling.
			Camera.main.rigidbody.drag = camDragWhenReleased;
		}
	}

}
