/*
 * Win popup. Init(null) adds no buttons and only rescales the panel, autoRemove is set, and the
 * popup appears at once; button 1 fades out and loads level select.
 */
using UnityEngine;
using System.Collections;

public class PopupWinner : PopUp
{
    public Button buttonNext;
	// Use this for initialization
	protected override void Start () {
        base.Start();
        Init(null);
        autoRemove = true;
        StartAppear();
	}


	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}
	
    IEnumerator GoToMenu()
    {
       // Closing clears the history so that, with pauseGame set, the time scale is restored and
       // the fade waits can advance.
       CloseAllPopUp();
       fadeScreen.SetAlphaGoal(1);

       yield return new WaitForSeconds(1);

       while (!fadeScreen.isFinished())
       {
           yield return new WaitForSeconds(0.25f);
       }
       Application.LoadLevel("LevelSelect");

    }

    public override void ClickOnButton(Button _button)
    {
        base.ClickOnButton(_button);

        int id = _button.GetId();
        switch (id)
        {
            case 1: StartCoroutine(GoToMenu()); break;
        }

    }

    /// <summary>
    /// The empty override also keeps the object active for the GoToMenu coroutine.
    /// </summary>
    protected override void SetDisappear()
    {
        //No exit to avoid several exit/replay
    }
}
