/*
 * Removes this object at start once saved progression exceeds maxLevelBeforeDestroying, e.g. limit
 * 5 removes it at 6.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	
	public int maxLevelBeforeDestroying;

	// Use this for initialization
	void Start () {
	
		if (SavedProperties.GetProgression() > maxLevelBeforeDestroying) {
			Destroy(gameObject);	
		}
	}
	
}
