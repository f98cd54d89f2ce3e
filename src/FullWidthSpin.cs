/*
 * Slides a screen-wide panel up from two camera heights below the view until it is centred on the
 * camera, and after Dismiss slides it back down and destroys it. Start places and scales it.
 * Update runs the appear and disappear phases from the two flags and one shared timer. SetPosition
 * carries the linked spin to the same height each time.
 */
#pragma warning disable 0649

using UnityEngine;

public class FullWidthSpin : MonoBehaviour {
	private const float INITIAL_CAM_WIDTH = 7.319f;
	protected bool isAppearing;
	protected bool isDisapearing;
	private float timeSwitchAppear;
	public HorizSpin spin;


	// Use this for initialization
	public virtual void Start () {
		isAppearing = true;
		timeSwitchAppear = 0f;
		Vector3 pos = new Vector3 (Camera.main.transform.position.x, 
		                           Camera.main.transform.position.y - 2 * CamUtils.GetCameraHeight (),
		            			   transform.position.z);
		SetPosition (pos);
		float width = CamUtils.GetCameraWidth ();
		
		// Scale follows the visible width: a camera width of 14.638 gives a scale of 2 on x and y.
		transform.localScale = new Vector3 (width / INITIAL_CAM_WIDTH, width / INITIAL_CAM_WIDTH, 1);
	}
	
	public virtual void SetPosition (Vector3 pos) {
		transform.position = pos;

		spin.SetPosition(new Vector3(spin.gameObject.transform.position.x, pos.y, spin.gameObject.transform.position.z));
	}

	/// <summary>
	/// Ignored until the appear phase has ended, so the panel can't start leaving before it
	/// arrives.
	/// </summary>
	public virtual void Dismiss () {
		if (isAppearing)
						return;
		timeSwitchAppear = 0f; 
		isDisapearing = true;
		spin.Dismiss ();
	}

	// Update is called once per frame
	public virtual void Update () {
		if (isAppearing) {
						
						// The timer runs at half speed, so SmoothStep's t reaches 1 after two
						// seconds and lands the panel exactly on the camera's height; easing from
						// the current y each frame makes most of the move happen early.
						timeSwitchAppear += Time.deltaTime * 0.5f;
		
						if (transform.position.y < Camera.main.transform.position.y) {

								SetPosition (new Vector3 (transform.position.x,
		                                 Mathf.SmoothStep (transform.position.y, Camera.main.transform.position.y, timeSwitchAppear),
										transform.position.z));
						} else {
								isAppearing = false;
						}
				} else if (isDisapearing) {
			timeSwitchAppear += Time.deltaTime * 0.5f;
			
			if (transform.position.y > Camera.main.transform.position.y - 2 * CamUtils.GetCameraHeight () + 0.05f) {
				SetPosition (new Vector3 (transform.position.x,
				                          Mathf.SmoothStep (transform.position.y, Camera.main.transform.position.y - 2 * CamUtils.GetCameraHeight (), timeSwitchAppear),
				                          transform.position.z));
			} else {
				Destroy(gameObject);
			}
				}
	}
}
