/*
 * Runs the assigned material's alpha through a one-shot fade-in, hold and fade-out paced by
 * CustomTime's delta time. currentTime restarts at each state change, and FINISH stops all
 * updates.
 */
using UnityEngine;


// Permet d'appliquer le script mat anim sur un gameObject
public class MatAppearAndDisappear : MonoBehaviour {
    
    public enum MatState
    {
        APPEARING,
        VISIBLE,
        DISAPPEARING,
        FINISH
    }


    public Material mat;

    public float TimeAppear = 1.0f;
    public float TimeVisible = 3.0f;
    public float TimeDisappear = 1.0f;

    MatState matState;
    float currentTime;

    // Use this for initialization
	void Start () {
        matState = MatState.APPEARING;
	}
	
	// Update is called once per frame
	void Update () {

        if (matState == MatState.FINISH)
            return;

        currentTime += CustomTime.GetDeltaTime();

        switch (matState)
        {
            case MatState.APPEARING :
                // Alpha is elapsed time over TimeAppear clamped to 0..1, so with TimeAppear 1 half
                // a second gives 0.5; the exact 1.0 test succeeds once the clamp takes hold.
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, Mathf.Clamp(currentTime / TimeAppear, 0.0f, 1.0f));
                if (mat.color.a == 1.0f)
                {
                    matState = MatState.VISIBLE;
                    currentTime = 0;
                }
                break;
            case MatState.VISIBLE :
                if (currentTime > TimeVisible)
                {
                    matState = MatState.DISAPPEARING;
                    currentTime = 0;
                }
                break;
            case MatState.DISAPPEARING :
                // Fade-out mirrors this as 1 minus the time fraction and ends when the clamp pins
                // alpha at 0.
                mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, Mathf.Clamp((1.0f - currentTime / TimeDisappear), 0.0f, 1.0f));
                if (mat.color.a == 0)
                {
                    matState = MatState.FINISH;
                    currentTime = 0;
                }
                break;
        }
	}
}
