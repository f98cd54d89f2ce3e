/*
 * Pulses the GUI texture's alpha each frame between about 0.2 and 0.5, rising or falling by one
 * unit per second of frame time.
 */
using UnityEngine;

public class BlinkGuiTexture : MonoBehaviour {

    float alpha = 0.5f;
    bool AlphaUp = true;
	
	// Update is called once per frame
	void Update () {
        guiTexture.color = new Color(0.5f, 0.5f, 0.5f, alpha);
        if (alpha > 0.5f && AlphaUp)
        {
            AlphaUp = false;
            // Resetting just inside the bound keeps the next frame from tripping the same test
            // again.
            alpha = 0.49f;
        }
        else if (alpha <= 0.2f)
        {
            AlphaUp = true;
            alpha = 0.21f;
        }
        if (AlphaUp)
        {
            alpha += Time.deltaTime;
        }
        else
        {
            alpha -= Time.deltaTime;
        }
	}
}
