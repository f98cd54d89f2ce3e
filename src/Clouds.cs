/*
 * On wake, sizes and places the cloud particle emitter and its collision plane from the main
 * orthographic camera, then starts the particles in Start.
 */
using UnityEngine;

public class Clouds : MonoBehaviour {

    public GameObject collisionPlane;
    // Use this for initialization
    void Awake()
    {
        transform.localScale = new Vector3(Camera.main.orthographicSize, 5, 1);
        // Sits 1.25 orthographic sizes left of the camera centre at the camera's height, keeping
        // its own depth.
        transform.position = new Vector3(Camera.main.transform.position.x - Camera.main.orthographicSize * 1.25f, Camera.main.transform.position.y, transform.position.z);
        collisionPlane.transform.localPosition = new Vector3(0, 0, Camera.main.orthographicSize * 2.5f);
    }

	    
	void Start () {
        particleSystem.Play();
	}
}
