/*
 * Pins an object to a screen-relative spot in front of the main camera and sizes it from the
 * camera width, recomputing both in Start and every Update.
 */
using UnityEngine;

public class Hud3D : MonoBehaviour {

    public float x = 0.5f;
    public float y = 0.5f;
    public float scaleScreenFactor = 0.5f;

	// Use this for initialization
	void Start () {
        UpdatePosition();
        UpdateScale();
	}

    void UpdatePosition()
    {
        Vector3 temp = Camera.main.transform.position;
        // x and y are fractions from the camera centre: y scales orthographicSize, x scales the
        // CamUtils width.
        temp.y += Camera.main.orthographicSize * y;
        temp.x += CamUtils.GetCameraWidth() * x;
        temp.z = transform.position.z;
        transform.position = temp;
    }

    void UpdateScale()
    {
        this.transform.localScale = new Vector3(CamUtils.GetCameraWidth() * scaleScreenFactor, CamUtils.GetCameraWidth() * scaleScreenFactor, 1);
    }
	
	// Update is called once per frame
	void Update () {
        UpdatePosition();
        UpdateScale();
	}
}
