/*
 * Lose popup shown on start. Button 1 buys a continue for 100 credits or opens the credits menu,
 * button 2 retries the level at the cost of a life, and button 3 goes to level select; buttons 2
 * and 3 act after a fade.
 */
using UnityEngine;
using System.Collections;

public class PopUpLose : PopUpBase {

    // Use this for initialization
    protected override void Start() {
        base.Start();


        StartAppear();
    }


    protected override void Update () {
		base.Update();
	}

    IEnumerator WaitAndReload()
    {
        // CloseAllPopUp clears the history so that, with pauseGame set, StartDisappear restores
        // the time scale and the waits below can run.
        CloseAllPopUp();
        fadeScreen.SetAlphaGoal(1);

        yield return new WaitForSeconds(1);

        while (!fadeScreen.isFinished())
        {
            yield return new WaitForSeconds(0.25f);
        }
        if (buttonClicked.id == 2)
        {
            // With no lives left, the player goes to level select instead of retrying.
            if (SavedProperties.GetRemainingLife() == 0)
            {
                Application.LoadLevel("LevelSelect");
            }
            else
            {
                SavedProperties.DecreaseRemainingLife();
                Application.LoadLevel(Application.loadedLevelName);
            }
        }
        else if (buttonClicked.id == 3)
        {
            Application.LoadLevel("LevelSelect");
        }
    }

    void TryBuyContinue()
    {
        int continueCost = 100;
        // E.g. 250 credits pay for a continue and leave 150.
        if (PlayerPrefs.GetInt("Credit") >= continueCost)
        {
            PlayerPrefs.SetInt("Credit", PlayerPrefs.GetInt("Credit") - continueCost);
            LevelManager.GetInstance().PlayerBuyContinue();
            CloseAllPopUp();
        }
        else
        {
            PushPopUp("HUD/MenuCredits");
        }
    }

    public override void ClickOnButton(Button _button)
    {
        base.ClickOnButton(_button);

        switch (_button.GetId())
        {
            case 1: TryBuyContinue(); break;
            case 2: StartCoroutine(WaitAndReload()); break;
            case 3: StartCoroutine(WaitAndReload()); break;
        }
    }

    /// <summary>
    /// The empty override also keeps the object active, so the WaitAndReload coroutine is not
    /// stopped.
    /// </summary>
    protected override void SetDisappear()
    {
        //No exit to avoid several exit/replay
    }

}
