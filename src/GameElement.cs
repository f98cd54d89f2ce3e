/*
 * Base behaviour for scored level objects. It keeps the physics body awake every frame. On the
 * first trigger contact with anything that is not a bomb, it plays its sound, hides itself and its
 * direct children, and destroys itself two seconds later. Subclasses extend the removal step to
 * unregister from GameLogicMgr.
 */
using UnityEngine;

public class GameElement : MonoBehaviour {
	private bool isRemoving;
	
	public enum GameElementType {
		BAD, 
		GOOD,
		NEUTRAL
	}
	protected GameElementType type;
	// Use this for initialization
	protected virtual void Start () {
		isRemoving = false;
		if(rigidbody != null)
		{
			// SetDensity recomputes mass from the collider volume, so larger bodies weigh
			// proportionally more.
			rigidbody.SetDensity(1.0f);
		}
	}
	
	// Update is called once per frame
	protected virtual void Update () {
		if(rigidbody != null)
		{
			// Keeping the body awake means GameLogicMgr.isMoving never reads the velocity of a
			// sleeping body.
			rigidbody.WakeUp();
		}
	}
	
	protected virtual void RemoveGameElement()
	{
		isRemoving = true;
		if(this.audio)
		{
			this.audio.Play();
		}
		collider.enabled = false;
		// Only direct children are hidden; deeper descendants keep their renderers on.
		for(int i = 0 ; i < this.transform.childCount ; ++i)
		{
			if(this.transform.GetChild(i).renderer != null)
			{
				this.transform.GetChild(i).renderer.enabled = false;
			}
		}
		renderer.enabled = false;
		// The two-second delay leaves time for the removal sound before the object disappears.
		Destroy(this.gameObject, 2.0f);
	}
	
	void OnTriggerEnter(Collider other) {
		// The flag makes removal happen once, even if several triggers are entered before
		// destruction.
		if(isRemoving == false)
		{
			GameObject obj = other.collider.gameObject;
			if(obj.GetComponent<PhysicExplosionMgr>() == null)
			{
				isRemoving = true;
		    	RemoveGameElement();
			}
		}
	}
}
