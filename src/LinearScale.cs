/*
 * Grows or shrinks an object's scale linearly toward a target after an optional delay, then
 * reports finished. Each Update first spends TimeToWait, then adds or subtracts speed times frame
 * time on all three axes, choosing direction from the x axis only and snapping to the exact target
 * on overshoot. Subclasses set the target with SetEndSize and restart with ReInit.
 */
using UnityEngine;

/* Scale un item jusqu'a une certaine scale avec une certaine vitesse
 */

public class LinearScale : MonoBehaviour {

    public float TimeToWait;

    float speed = 1.0f;
    Vector3 scaleEnd;

    bool isFinished;

    public void SetSpeed(float _speed)
    {
        speed = _speed;
    }

    public void SetEndSize(Vector3 vec)
    {
        scaleEnd = vec;
    }

    public void SetTimeToWait(float sec)
    {
        TimeToWait = sec;
    }

	protected virtual void Start () {
        isFinished = false;
	}

    protected virtual void ReInit()
    {
        TimeToWait = 0;
        isFinished = false;
    }

    public bool isScaleFinished()
    {
        return isFinished;
    }

    
	protected virtual void Update () {

        if (isFinished)
            return;

        if (TimeToWait > 0)
        {
            TimeToWait -= Time.deltaTime;
        }
        else if (gameObject.transform.localScale.x < scaleEnd.x)
        {
            gameObject.transform.localScale += new Vector3(Time.deltaTime * speed, Time.deltaTime * speed, Time.deltaTime * speed);

            if (transform.localScale.x > scaleEnd.x)
            {
                transform.localScale = scaleEnd;
            }
        }
        else if (gameObject.transform.localScale.x > scaleEnd.x)
        {
            gameObject.transform.localScale -= new Vector3(Time.deltaTime * speed, Time.deltaTime * speed, Time.deltaTime * speed);

            if (transform.localScale.x < scaleEnd.x)
            {
                transform.localScale = scaleEnd;
            }
        }
        else
        {
            // Finishing takes one more frame with x equal to the target, which is reached through
            // the snap or an exact hit.
            isFinished = true;
        }

	}

}
