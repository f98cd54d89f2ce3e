using UnityEngine;

public class AutoRemoveParticles : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This is also true before the system starts, which destroys it on its first frame.
		if(!particleSystem.isPlaying)
			Destroy(gameObject);
	}
}
