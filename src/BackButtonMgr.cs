using UnityEngine;

public class BackButtonMgr : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame Escape is held, not only on the press.
        if (Input.GetKey(KeyCode.Escape))
        {
            OnMouseUp();
        }
    }

    void OnMouseUp()
    {
        Application.LoadLevel("LevelSelect"); // back to x select level
    }
	

}
