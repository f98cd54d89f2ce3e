/*
 * Pulses the material alpha between 0 and 1 at speed units per second, reversing at each end. The
 * colour is always white. The frame that hits a limit clamps val and flips direction without
 * writing the colour.
 */
using UnityEngine;

public class BlinkMaterial : MonoBehaviour {

	// Use this for initialization
	void Start () {
		appear = true;
		disappear = false;
	}
	
	// Update is called once per frame
	void Update () {

		Material mat = renderer.material;

		if(appear)
		{
			val += Time.deltaTime * speed;
			if(val > 1.0f)
			{
				appear = false;
				disappear = true;
				val = 1.0f;
			}
			else
			{
				mat.color = new Color(1.0f, 1.0f, 1.0f, val);
			}
		}
		else if(disappear)
		{
			val -= Time.deltaTime * speed;
			if(val < 0.0f)
			{
				appear = true;
				disappear = false;
				val = 0.0f;
			}
			else
			{
				mat.color = new Color(1.0f, 1.0f, 1.0f, val);
			}
		}
	
	}

	public float speed;
	bool appear;
	bool disappear;
	float val;
}
