/*
 * In-game pause menu that starts hidden. Buttons 0, 1 and 2 restore the time scale, close the menu
 * and fade to black, then retry the level, open level select or open the title screen.
 */
using UnityEngine;
using System.Collections;

public class PopUpInGame : PopUp
{
	// Use this for initialization
	protected override void Start () {
        base.Start();
        gameObject.SetActive (false);
		fadeScreen.gameObject.SetActive (false);
	}


	protected override void Update () {
		base.Update();
	}

    IEnumerator WaitAndReload()
   {
       CloseAllPopUp();
       fadeScreen.SetAlphaGoal(1);

       yield return new WaitForSeconds(1);

       while (!fadeScreen.isFinished())
       {
           yield return new WaitForSeconds(0.25f);
       }
       
	   if (buttonClicked.GetId() == 1)
       {
           Application.LoadLevel("LevelSelect");
       }
	   else if (buttonClicked.GetId() == 0)
       {
		   // Decrease remaining life
		   if(SavedProperties.GetRemainingLife() == 0)
			{
					Application.LoadLevel("LevelSelect");	   
			}
			else
			{
					SavedProperties.DecreaseRemainingLife();
					Application.LoadLevel(Application.loadedLevelName);

			}
       }

       if (buttonClicked.GetId() == 2)
       {
		  Application.LoadLevel("TitleScreen");
       }
   } 
	
	public override void ClickOnButton(Button _button)
    {
        base.ClickOnButton(_button);
		
        switch (_button.GetId())
        {
            // Restoring the time scale first lets the coroutine's WaitForSeconds advance.
            case 0: Time.timeScale = LevelSelectManager.GetDefaultTimeScale();
				StartCoroutine(WaitAndReload()); break;

            case 1: Time.timeScale = LevelSelectManager.GetDefaultTimeScale();
				StartCoroutine(WaitAndReload()); break;

            case 2: Time.timeScale = LevelSelectManager.GetDefaultTimeScale();
				StartCoroutine(WaitAndReload()); break;
        }
	}

    protected override void SetDisappear()
    {
        // Only a plain close or the back button (-1) hides the panel; deactivating it after
        // buttons 0-2 would stop the WaitAndReload coroutine running on it.
        if (buttonClicked == null)
            base.SetDisappear();
        else if (buttonClicked.GetId() == -1)
            base.SetDisappear();
        //else nothing
    }
}
