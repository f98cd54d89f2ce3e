using UnityEngine;


// Applique wait avant jouer l'animation
public class WaitBeforeAnim : MonoBehaviour
{
    public float waitTime;
    private bool bPlay;

    // Use this for initialization
    void Start()
    {
        bPlay = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (waitTime > 0)
        {
            waitTime -= Time.deltaTime;
        }

        // bPlay makes the animation start only once; a waitTime of 0 or less plays on the first
        // frame.
        if (waitTime <= 0 && ! bPlay)
        {
            bPlay = true;
            animation.Play();
        }
    }
}
