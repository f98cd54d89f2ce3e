/*
 * Drives one bomb once it is armed. After m_TimeBeforeExplosion seconds, it enables its collider
 * for a third of a second, spawns dust, hides itself and plays its sound. Three seconds after the
 * blast it destroys itself. While the collider is on, each rigidbody entering it gets an explosion
 * force.
 */
using UnityEngine;

public class PhysicExplosionMgr : MonoBehaviour {
	// Use this for initialization
	private float m_CurrentTime;
	public float m_TimeBeforeExplosion;
	private bool m_StartFire;
	void Start () {
		m_CurrentTime = 0;
		// The collider stays off until the blast, so a dragged bomb pushes nothing.
		collider.enabled = false;
		m_StartFire = false;
	}
	
	private void FireMgr() {
		m_CurrentTime += Time.deltaTime;
		// Phases are tested latest first. For example, with m_TimeBeforeExplosion 1: at 1.1 the
		// collider turns on, at 1.4 it turns off, and at 4.0 the bomb is destroyed.
		if(m_CurrentTime >= m_TimeBeforeExplosion+3) {
			Destroy(gameObject);
		}
		else if(m_CurrentTime >= m_TimeBeforeExplosion+0.33f) {
			collider.enabled = false;
		}
		else if(m_CurrentTime >= m_TimeBeforeExplosion) {
			// The guard makes dust and sound happen once; after 0.33 s the earlier branch takes
			// over, so this one is not reached again.
			if(collider.enabled == false)
			{
				collider.enabled = true;
				GameObject dust = (GameObject)Instantiate(Resources.Load("ExplosionDust"));
				dust.transform.position = gameObject.transform.position;
				gameObject.renderer.enabled = false;
				gameObject.audio.Play();
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(m_StartFire == true) {
			FireMgr();
		}
	}
	
	public void SetFire(bool b) {
		if(gameObject.GetComponent<ScaleAnim>() != null)
		{
			gameObject.GetComponent<ScaleAnim>().StartAnim();
		}
		m_StartFire = b;
		// The fuse sound and particles live on the first child. Passing false pauses the particles
		// but still plays the sound.
		if(transform.GetChild(0)) {
			transform.GetChild(0).audio.Play();
			if(transform.GetChild(0).particleSystem) {
				if(b)
					transform.GetChild(0).particleSystem.Play();
				else
					transform.GetChild(0).particleSystem.Pause();
			}
			else
				Debug.Log("No Particle Sytem on Bomb Child");
		}
		else
			Debug.Log("No Child on Bomb");
	}
	void OnTriggerEnter(Collider other) {
		if(other.attachedRigidbody) {
			Vector3 dir = other.attachedRigidbody.transform.position-transform.position;
			dir.z = 0;
			
			SphereCollider col = gameObject.GetComponent<SphereCollider>();
			float strength = -dir.magnitude+gameObject.transform.localScale.x*col.radius;
			Debug.Log("Add Force:"+strength+" ("+dir.magnitude+" / "+(gameObject.transform.localScale.x*col.radius)+")");
			dir.Normalize();
			Vector3 pos =transform.position;
			pos.z = 0;//ALWAYS ON THE SAME DIRECTION...2D HERE
			// Fixed force with the sphere's scaled radius; AddExplosionForce weakens with distance
			// from pos.
			other.attachedRigidbody.AddExplosionForce( 8000, pos, gameObject.transform.localScale.x*col.radius);
		}
	}
}
