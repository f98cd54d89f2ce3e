using UnityEngine;

public class AutoDestroy : MonoBehaviour {

	public float TimeBeforeDestroy = 1F;
	
	// Update is called once per frame
	void Update () {

		TimeBeforeDestroy -= Time.deltaTime;

		if(TimeBeforeDestroy < 0)
			Destroy(gameObject);
	
	}
}
