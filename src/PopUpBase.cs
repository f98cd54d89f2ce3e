/*
 * Shared behaviour for slide-in popups. Start centres the panel on the camera, scales it and
 * spawns a hidden fade overlay; StartAppear slides it in from the right and may pause the game,
 * and Update then either animates or polls clicks. StartDisappear slides it off to the left until
 * SetDisappear hides or destroys it. Static fields hold a two-deep history of popup names so
 * PushPopUp and PopPopUp can reopen the previous popup from its resource, and current tracks the
 * visible one.
 */
using UnityEngine;

public class PopUpBase : MonoBehaviour
{
	public const float POP_UP_WIDTH = 0.75f;
    public bool autoRemove = false;
    public bool autoAppear = false;
    public bool pauseGame = true;


	protected FadeScreen fadeScreen;
    protected Button buttonClicked;
    protected bool bAppear = false;
    protected bool bDisappaear = false;
    /// <summary>
    /// prevPopUp is the most recently pushed name and prevPrevPopUp the one before it; PopPopUp
    /// rebuilds popups from these names under HUD/.
    /// </summary>
    protected static string prevPrevPopUp;
    protected static string prevPopUp = null;
    protected static PopUpBase current;

	// Use this for initialization
	protected virtual void Start () {

        transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, transform.position.z);
        transform.localScale = new Vector3(CamUtils.GetCameraWidth() / 10.0f, transform.localScale.y / transform.localScale.x *  CamUtils.GetCameraWidth() / 10, transform.localScale.z);

		// The overlay sits at z -5 and stays inactive until StartAppear.
		GameObject fadeGameObject = (GameObject)Instantiate(Resources.Load("FadeScreenOff"));
		fadeScreen = fadeGameObject.GetComponent<FadeScreen>();
		fadeGameObject.transform.position = new Vector3(transform.position.x, transform.position.y, -5);
		fadeScreen.gameObject.SetActive (false);

        // Removes the last 7 characters, the "(Clone)" suffix Instantiate adds, so MenuLife(Clone)
        // becomes MenuLife and PushPopUp stores a name that PopPopUp can load as HUD/MenuLife.
        if (gameObject.name.Contains("Clone"))
        {
            gameObject.name = gameObject.name.Substring(0, gameObject.name.Length - 7);
        }
	}

    public bool IsVisible() { return gameObject.activeSelf; }

    public static PopUpBase GetCurrent() { return current; }
	
	// Update is called once per frame
	protected virtual void Update () {
        // Setting autoAppear triggers StartAppear exactly once, on the next frame.
        if (autoAppear)
        {
            autoAppear = false;
            StartAppear();
        }

        // Only one of appear, disappear or input runs per frame, so clicks are ignored while the
        // panel slides.
        if (bAppear)
            UpdateAppear();
		else if (bDisappaear)
            UpdateDisappear();
        else
            InputMgr();

        if (!bDisappaear && IsVisible())
        {
            current = this;
        }
	}



    /// <summary>
    /// buttonClicked is kept so subclass coroutines and SetDisappear overrides can read which
    /// button started them.
    /// </summary>
    void InitClickOnButton(Button _button)
    {
        buttonClicked = _button;

        ClickOnButton(_button);
    }

    public virtual void  ClickOnButton(Button _button)
    {
        // Id -1 is the back button and pops to the previous popup.
        if (_button.id == -1)
        {
            PopPopUp();
        }
    }

    void InputMgr()
    {
        // On mouse release, a ray from the main camera through the cursor picks the first collider
        // hit; only objects with a Button component count.
        if (Input.GetMouseButtonUp(0))
        {
            RaycastHit hit = new RaycastHit();
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
            if (Physics.Raycast(ray, out hit))
            {
                Button button = hit.transform.gameObject.GetComponent<Button>();
                if (button != null)
                {
                    InitClickOnButton(button);
                }
            }
        }

    }

    
    public void UpdateAppear()
    {
        // Each frame covers a fraction dt*10 of the remaining gap toward the camera centre, and
        // stops once within 0.1 in x.
        if (transform.position.x - 0.1f > Camera.main.transform.position.x)
            transform.position = Vector3.Lerp(transform.position, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, transform.position.z), CustomTime.GetDeltaTime() * 10.0f);
        else
            bAppear = false;       
    }

    public void StartAppear()
    {
        // Clearing buttonClicked lets subclass SetDisappear overrides tell a plain close from a
        // button-driven one.
        buttonClicked = null;
        gameObject.SetActive(true);
        fadeScreen.gameObject.SetActive(true);
        fadeScreen.SetAlphaGoal(0.5f);
        fadeScreen.m_Speed = 1.0f;
        bAppear = true;

        if (pauseGame)
            Time.timeScale = 0;
        // Starts offscreen to the right at camera x + 1.75 * camera width (17.5 for width 10); z
        // keeps the panel's own value because the first vector's z is 0.
        transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0) + new Vector3(CamUtils.GetCameraWidth() + POP_UP_WIDTH * CamUtils.GetCameraWidth(), 0, transform.position.z);
    }

    public void CloseAllPopUp()
    {
        // Clearing the history first lets StartDisappear restore the time scale.
        prevPrevPopUp = null;
        prevPopUp = null;
        StartDisappear();
    }
	
	void StartDisappear()
	{
        fadeScreen.SetAlphaGoal(0.0f);
        fadeScreen.m_Speed = 1.5f;
		bDisappaear = true;

        if (pauseGame && !existPrevPopUp()) // no pop up or only one
        {
            Time.timeScale = LevelSelectManager.GetDefaultTimeScale(); ;
        }
    }

    protected virtual void SetDisappear()
    {
        // Clearing bDisappaear ends the UpdateDisappear calls. With autoRemove, both the panel and
        // its overlay are destroyed; otherwise the panel is only deactivated and can appear again.
        bDisappaear = false;
        gameObject.SetActive(false);
        if (autoRemove)
        {
            Destroy(fadeScreen.gameObject);
            Destroy(gameObject);
        }
        current = null;
    }

    public void UpdateDisappear()
    {
        // Slides left at 50 units per second until past camera x - 1.75 * width, e.g. below -17.5
        // with the camera at 0 and width 10.
        if (transform.position.x > Camera.main.transform.position.x - CamUtils.GetCameraWidth() - POP_UP_WIDTH * CamUtils.GetCameraWidth())
            transform.Translate(new Vector3(-50.0f * CustomTime.GetDeltaTime(), 0, 0));
        else
            SetDisappear();
    }

    /// <summary>
    /// Records this popup's name, moving any earlier one to prevPrevPopUp, then hides this popup
    /// and loads str as the next one.
    /// </summary>
    public void PushPopUp(string str)
    {
        if (prevPopUp != null)
        {
            Debug.Log("ALready prev:" + prevPopUp);
            prevPrevPopUp = prevPopUp;

        }

        prevPopUp = gameObject.name;
        Debug.Log("Push:" + prevPopUp);
        // pauseGame false also stops this instance from pausing the game if it appears again.
        pauseGame = false;
        StartDisappear();
        Instantiate(Resources.Load(str));
    }

    /// <summary>
    /// Replaces this popup with str without touching the history.
    /// </summary>
    public void SwitchPopUp(string str)
    {

        pauseGame = false;
        StartDisappear();
        Instantiate(Resources.Load(str));
    }

    private bool existPrevPopUp()
    {
        if (prevPopUp != null)
            return true;

        return false;
    } 
  
    /// <summary>
    /// Reopens the most recently pushed popup. For example, A pushes B (prev A), then B pushes C
    /// (prevPrev A, prev B); C pops, reopening B with prev A, then B pops, reopening A with no
    /// history left. With no history it only closes.
    /// </summary>
    public void PopPopUp()
    {
        if (prevPrevPopUp != null)
        {
            Instantiate(Resources.Load("HUD/" + prevPopUp));
            Debug.Log("Instantiate PrevPrev :" + prevPopUp + " from :" + this.name);
            prevPopUp = prevPrevPopUp;
            prevPrevPopUp = null;
        }
        else if (prevPopUp != null)
        {
            Instantiate(Resources.Load("HUD/" + prevPopUp));
            Debug.Log("Instantiate Prev :" + prevPopUp + " from :" + this.name);
            prevPopUp = null;
        }
        StartDisappear();
       
    }
}
