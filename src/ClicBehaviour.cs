using UnityEngine;

public class ClicBehaviour : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void onFingerDown()
	{
		// With particles, hide the object and drop its collider so the effect can play out;
		// otherwise destroy it at once.
		if (particleSystem)
		{
			particleSystem.Play();
			renderer.enabled = false;
			if(gameObject.collider)
			{
				Destroy(gameObject.collider);
			}
			if(gameObject.transform.childCount == 1)
			{
				gameObject.transform.GetChild(0).renderer.enabled = false;
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
