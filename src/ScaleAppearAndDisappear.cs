/*
 * Pops an object from zero up to its authored scale, holds it for WaitTimeBeforeDisappear seconds,
 * then shrinks it back to zero through LinearScale. Start keeps the authored scale and wait as the
 * values ReInit restores.
 */
using UnityEngine;

// Un object apparait d'un coup puis disparait au bout d'un certain temps
public class ScaleAppearAndDisappear : LinearScale {
    
    
    bool isAppear;
    bool isDisappear;

    Vector3 vecInitial;
    float waitInitial;

    public float WaitTimeBeforeDisappear = 0;

    protected override void Start()
    {
        vecInitial = transform.localScale;
        waitInitial = WaitTimeBeforeDisappear;
        base.Start();
        SetEndSize(transform.localScale);
        transform.localScale = new Vector3(0, 0, 0);
        isAppear = true;
        isDisappear = false;
    }

    void StartDisappear()
    {
        isDisappear = true;
        SetEndSize(new Vector3(0, 0, 0));
        // Base ReInit clears the inherited delay and the finished flag so the shrink starts at
        // once.
        base.ReInit();
    }

    protected override void Update()
    {
        base.Update();

        if (isAppear)
        {
            // The hold countdown runs only after the grow finishes; once the shrink is under way
            // nothing more happens here.
            if (isScaleFinished() && !isDisappear)
            {
                if (WaitTimeBeforeDisappear <= 0)
                    StartDisappear();
                else
                {
                    WaitTimeBeforeDisappear -= Time.deltaTime;
                }
            }
            
        }

    }

    protected override void ReInit()
    {
        SetEndSize(vecInitial);
        WaitTimeBeforeDisappear = waitInitial;
        transform.localScale = new Vector3(0, 0, 0);
        base.ReInit();
        isAppear = true;
        isDisappear = false;
    }
}
