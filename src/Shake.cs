using UnityEngine;


// Applique un shake au gameObject
public class Shake : MonoBehaviour {
    
    public float time;
    public float speed = 1.0f;
    public float amplitude = 1.0f;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {

	    // Rocks around world z by up to 0.1 times amplitude degrees each frame, not scaled by
	    // frame time.
	    transform.Rotate(new Vector3(0, 0, 1), Mathf.Cos(time) * 0.1f  * amplitude, Space.World);
		time += CustomTime.GetDeltaTime() * 10 * speed;
        
	}
}
