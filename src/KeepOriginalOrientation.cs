using UnityEngine;

/// <summary>
/// Restores the starting rotation every frame, cancelling any spin from physics.
/// </summary>
public class KeepOriginalOrientation : MonoBehaviour {
	// Use this for initialization
	Quaternion m_Quat;
	
	void Start () {
		m_Quat = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		transform.rotation = m_Quat;
	}
}
