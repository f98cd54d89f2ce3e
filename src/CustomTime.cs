/*
 * Measures frame time from the real-time clock, so Time.timeScale does not affect it. The value is
 * static so any script can read it through GetDeltaTime. Until an instance has started,
 * GetDeltaTime returns Time.deltaTime.
 */
using UnityEngine;

public class CustomTime : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		previousTime = Time.realtimeSinceStartup;
		initialized = true;
	}

	void OnDestroy(){
		
		initialized = false;
	}

	static float previousTime = 0;
	static float deltaTime;
	static bool initialized;
	
	public static float GetDeltaTime()
	{
		if(initialized)
			return deltaTime;
		return Time.deltaTime;
	}

	// Update is called once per frame
	void Update () {
	
		deltaTime = Time.realtimeSinceStartup - previousTime;
		previousTime = Time.realtimeSinceStartup;
	}
}
