/*
 * On entering any trigger, puts the rigidbody back at the object's starting position.
 */
using UnityEngine;

public class LoopFromStart : MonoBehaviour {
	private Vector3 posStart;
	
	void Start () {
		posStart = transform.position;
	}
	
	void OnTriggerEnter(Collider other) {
		transform.rigidbody.position = posStart;
	}
}
