using UnityEngine;


// Permet a une texture d'avoir une anim de mvt
public class MatOffsetAnim : MonoBehaviour {

    public Material material;

    
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
      
	}

    void FixedUpdate()
    {
        // Scrolls four texture widths per second; the modulo keeps the offset between 0 and 1.
        material.mainTextureOffset = new Vector2((material.mainTextureOffset.x + 4.0f * Time.deltaTime) % 1.0f, 0.0f);
    }

}
