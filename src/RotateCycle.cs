using UnityEngine;

// Applique une rotation au gameobject cycliquement
public class RotateCycle : MonoBehaviour {

	public float angle;
	public float time;

	private float currentTime;

	public Vector3 vector = new Vector3(0, 1, 0);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // time 0 rotates smoothly at angle degrees per second; otherwise the object steps by angle
        // once every time seconds.
        if (time == 0)
        {
            transform.Rotate(vector, angle * Time.deltaTime, Space.World);
        }
        else
        {
			currentTime += Time.deltaTime;
			if (currentTime > time)
			{
				// Subtracting keeps the remainder, so the steps stay on schedule.
				currentTime -= time;
                transform.Rotate(vector, angle , Space.World);
			}
        }
	}
}
