/*
 * Runs one level. It spawns the background, four off-screen border triggers and the bomb HUD.
 * Then, each frame until a result is set, it handles mouse bomb placement, checks for a win or
 * loss, and advances the timer. Elements register through the static Add and Remove methods, which
 * reach the instance set in Awake. Results go out through eventLevelWin and eventLevelLose. The
 * score, bonus and stars are derived from the frozen time and the bombs left unused.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogicMgr : MonoBehaviour {
	/// <summary>
	/// Once no bad element remains, good elements must stay still this many seconds before the win.
	/// </summary>
	private const float TIME_TO_WAIT_BEFORE_WIN = 2.0f;
	/// <summary>
	/// Seconds that must pass with no bombs left and bad elements still before a loss; neutral
	/// elements must also be still at that moment.
	/// </summary>
	private const float TIME_TO_WAIT_BEFORE_LOSE = 8.0f;
	// --> MANAGE LISTS
	private List< GameObject > badList = new List<GameObject>();
	private List< GameObject > goodList = new List<GameObject>();
	private List< GameObject > neutralList = new List<GameObject>();
	/// <summary>
	/// Once either result flag is set, Update skips input, completion checks and timing.
	/// </summary>
	private bool bHasWin;
	private bool bHasLose;
	
	/// <summary>
	/// Both accumulators reset whenever the motion that blocks their outcome reappears; see
	/// CheckLevelCompletion.
	/// </summary>
	private float accumulatedWinningTime;
	private float accumulatedLosingTime;
	
	
	private InfosDisplay m_InfosDisplay;
	/// <summary>
	/// The bomb being dragged while the mouse button is held; null when no bomb is in hand.
	/// </summary>
	private GameObject m_CurrentBomb;

	// PUBLIC
	public int nbTotalBombs = 5;
	
	//SCORES
	public int nbSecondsToGetGold = 10;
	/// <summary>
	/// Thresholds in seconds. Below gold gives three stars and a yellow timer, below silver gives
	/// two stars and a grey timer, otherwise one star and white.
	/// </summary>
	public int nbSecondsToGetSilver = 20;
	/// <summary>
	/// Bombs still available. It starts at nbTotalBombs, and each unused one takes one second off
	/// the final score.
	/// </summary>
	private int nbBombStock;
	private float timeElapsed;
	
	public EventHandler eventLevelWin;
	public EventHandler eventLevelLose;
	
	//GET SINGLETON INSTANCE
	private static GameLogicMgr mainInstance = null;
	public static GameLogicMgr GetInstance()
	{
		if(mainInstance == null)
		{
			Debug.Log("GameLogicMgr Not Initialized !!");
		}
		return mainInstance;
	}
	
	void Awake()
	{
		// Set in Awake so the instance exists before elements register in their own Start methods.
		mainInstance = this;
	}
	
	// Use this for initialization
	void Start () {
		timeElapsed = 0.0f;
		CreateInitialObjects();
	}
	private void CreateInitialObjects()
	{
		
		GameObject bg = (GameObject)Instantiate(Resources.Load("Bg"));
		// The level number picks the background tint in bands of ten. For example, level 23 is not
		// under 20 but is under 30, so it gets the third colour; level 40 and above get red.
		int currentLevel = LevelManager.GetInstance().GetCurrentLevel();
		//WARNING HARDCODED VALUE
		if(currentLevel < 10)
			bg.renderer.material.color = new Color(103.0f/255.0f, 121.0f/255.0f, 49.0f/255.0f, 1.0f);
		else if(currentLevel < 20)
			bg.renderer.material.color = new Color(1.0f, 183.0f/255.0f, 80.0f/255.0f, 1.0f);
		else if(currentLevel < 30)
			bg.renderer.material.color = new Color(163.0f/255.0f, 101.0f/255.0f, 184.0f/255.0f, 1.0f);
		else if(currentLevel < 40)
			bg.renderer.material.color = new Color(1.0f,130.0f/255.0f,75.0f/255.0f,1.0f);
		else
			bg.renderer.material.color = new Color(1.0f,0.0f,0.0f,1.0f);
		Instantiate(Resources.Load("Decor/Clouds"));
		
		CreateTriggers();

		m_InfosDisplay = ((GameObject)Instantiate(Resources.Load("GuiBomb"))).GetComponent<InfosDisplay>();
		
		nbBombStock = nbTotalBombs;
		m_InfosDisplay.UpdateStock(GetNbBombStock());
		m_CurrentBomb = null;
		// Only the camera's x and y positions the triggers, so this z shift after CreateTriggers
		// does not move them.
		Camera.main.transform.Translate(0, 0, -90);
	}
	
	private void CreateTriggers()
	{
		// Borders sit one camera width beyond each edge and are a third of a width thick. With a
		// width of 10, the top trigger is centred orthographicSize + 10 above the camera and is 40
		// wide (2*10 + 2*10). Elements drifting there hit it and GameElement removes them.
		float pad = CamUtils.GetCameraWidth() * 1;
		float width = CamUtils.GetCameraWidth() * 0.33f;
		
		GameObject triggerTop = new GameObject("TriggerTop");
		triggerTop.transform.position = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y+(Camera.main.orthographicSize+pad),0);
		triggerTop.transform.localScale = new Vector3(CamUtils.GetCameraWidth()*2+pad*2,width,1);
		BoxCollider col = triggerTop.AddComponent<BoxCollider>();
		col.isTrigger = true;
		
		GameObject triggerBottom = new GameObject("TriggerBottom");
		triggerBottom.transform.position = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y-(Camera.main.orthographicSize+pad),0);
		triggerBottom.transform.localScale = new Vector3(CamUtils.GetCameraWidth()*2+pad*2,width,1);
		col = triggerBottom.AddComponent<BoxCollider>();
		col.isTrigger = true;
		
		GameObject triggerRight = new GameObject("TriggerRight");
		triggerRight.transform.position = new Vector3(Camera.main.transform.position.x+(CamUtils.GetCameraWidth()+pad), Camera.main.transform.position.y,0);
		triggerRight.transform.localScale = new Vector3(width, Camera.main.orthographicSize*2 + pad*2,1);
		col = triggerRight.AddComponent<BoxCollider>();
		col.isTrigger = true;
		
		GameObject triggerLeft = new GameObject("TriggerLeft");
		triggerLeft.transform.position = new Vector3(Camera.main.transform.position.x-(CamUtils.GetCameraWidth()+pad), Camera.main.transform.position.y,0);
		triggerLeft.transform.localScale = new Vector3(width, Camera.main.orthographicSize*2 + pad*2,1);
		col = triggerLeft.AddComponent<BoxCollider>();
		col.isTrigger = true;
	}
	
	// --------> NB_BOMB HANDLER
	
	private void DecreaseBombStock()
	{
		// Reached only after MouseCheckInput has checked the stock is non-zero, so the stock never
		// drops below zero.
		nbBombStock--;
	}
	
	private int GetNbBombStock()
	{
		return nbBombStock;
	}
	
	private void SetWinner()
	{
		if(eventLevelWin != null)
		{
			// The integer argument is 1 for a win and 0 for a loss; the LevelManager handlers do
			// not read it.
			eventLevelWin(this, 1);
		}
		
		if(this.audio != null) this.audio.Play();
		bHasWin = true;
		bHasLose = false;
	}
	
	private void SetLoser()
	{
		if(eventLevelLose != null)
		{
			eventLevelLose(this, 0);
		}
		bHasLose = true;
		bHasWin = false;
	}
	
	private bool isWinner()
	{
		return bHasWin;
	}
	
	private bool isLoser()
	{
		return bHasLose;
	}
	
	private void ManageTime()
	{
		timeElapsed += Time.deltaTime;
		// The colour shows the star band using raw time, while the final stars use the
		// bomb-adjusted score.
		if(timeElapsed < nbSecondsToGetGold)
			m_InfosDisplay.UpdateTime(timeElapsed, new Color(235.0f / 255.0f,237.0f / 255.0f,53.0f / 255.0f));
		else if(timeElapsed < nbSecondsToGetSilver)
			m_InfosDisplay.UpdateTime(timeElapsed,new Color(126.0f/255.0f,126.0f/255.0f,126.0f/255.0f));
		else
			m_InfosDisplay.UpdateTime(timeElapsed, Color.white);
	}
	
	// Update is called once per frame
	void Update () {
		// Because nothing runs after a result, the timer freezes at the finish time that the score
		// uses.
		if(!isWinner() && !isLoser())
		{
			MouseCheckInput();
			CheckLevelCompletion();
			ManageTime();
		}
	}
	
	void CheckLevelCompletion()
	{
		// An element counts as moving when its rigidbody speed exceeds 0.1.
		bool goodMoving = isMoving(goodList);
		bool badMoving = isMoving(badList);
		bool neutralMoving = isMoving(neutralList);
		if(GetBadList().Count > 0)
		{
			// A loss needs an empty stock, no bomb in hand and still bad elements. A released bomb
			// no longer counts as in hand. Neutral motion only holds back the final step; it does
			// not reset the count.
			if(GetNbBombStock() == 0 && m_CurrentBomb == null && !badMoving)
			{
				accumulatedLosingTime+=Time.deltaTime;
				if(accumulatedLosingTime > TIME_TO_WAIT_BEFORE_LOSE && !neutralMoving)
				{
					SetLoser();
				
				}
			}
			else
			{
				// Any enemy motion, or a bomb still in stock or in hand, restarts the losing countdown.
				accumulatedLosingTime=0.0f;
			}
		}
		else
		{
			//IF THERE IS NOT ANY TARGET, WE WIN
			if(GetGoodList().Count == 0)
			{
				// With no bad and no good elements left, the win comes at once, without the wait.
				SetWinner();
			}
			else
			{
				//IF TARGETS STOPPED MOVING FOR TIME_TO_WAIT_BEFORE_WIN seconds... WE WIN !
				if(!goodMoving)
				{
					// For example, at 60 frames per second about 121 still frames pass 2 seconds.
					accumulatedWinningTime += Time.deltaTime;
					if(accumulatedWinningTime > TIME_TO_WAIT_BEFORE_WIN)
					{
						SetWinner();
					}
					
				}
				else
				{
					accumulatedWinningTime = 0.0f;
				}
			}
		}
	}
	
	void UpdateBombPosition()
	{
		RaycastHit hit = new RaycastHit();
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// The bomb moves to wherever the mouse ray hits a collider. Without a hit it keeps its
		// last position. A z of -1 places it nearer the camera than objects at z 0.
		if (Physics.Raycast(ray, out hit))
		{
			Vector3 pNewPos = hit.point;
			pNewPos.z = -1;
			m_CurrentBomb.transform.position = pNewPos;
		}
	}
	
	
	void MouseCheckInput()
	{
		int nbBombStock = GetNbBombStock();
		
		if(Input.GetMouseButtonDown(0) ) {
			if(MenuInGame.isVisible() == true || PopUpBase.GetCurrent() != null)
				return;//DO NOT WORK IF POPUP WINDOW IS OPEN
			
			//CHECK IF CLICK ON BUTTON
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit))
			{
				MenuInGame menu = hit.transform.gameObject.GetComponent<MenuInGame>();
				if(menu != null)
				{
					menu.OnClick();
					//DO NOT CHECK BOMB INPUT IF MENU IS OPEN
					return;
				}
			}
			
			//NOT ENOUGH BOMBS --> LOOSE
			if(nbBombStock == 0)
				return;
			
			// Press spawns a bomb, hold drags it, release arms it; a press fires once, so only one
			// bomb is in hand at a time.
			m_CurrentBomb = (GameObject)Instantiate(Resources.Load("Bomb"));
			DecreaseBombStock();
			// The local copy was read before the decrement, so subtracting one shows the new
			// stock.
			m_InfosDisplay.UpdateStock(nbBombStock - 1);
			UpdateBombPosition();
		}
		else if (Input.GetMouseButtonUp(0))
		{
			if(m_CurrentBomb == null)
				return;
			// Arming hands timing and destruction to PhysicExplosionMgr. Clearing the reference
			// lets the losing countdown begin.
			m_CurrentBomb.GetComponent<PhysicExplosionMgr>().SetFire(true);
			m_CurrentBomb = null;
		}
		else if(Input.GetMouseButton(0)) {
			
			if(m_CurrentBomb == null)
				return;
			UpdateBombPosition();
		}
	}
	
	bool isMoving(List< GameObject > list)
	{
		foreach( GameObject obj in list)
		{
			// Objects without a rigidbody never count as moving.
			if(obj.rigidbody != null)
			{
				if(obj.rigidbody.velocity.magnitude > 0.1f)
				{
					return true;
				}
			}
			
		}
		return false;
	}
	
	// --> HANDLE BAD / GOOD / NEUTRAL ELEMENT LISTS
	
	private List< GameObject > GetBadList()
	{
		return badList;
	}
	private List< GameObject > GetGoodList()
	{
		return goodList;
	}
	private List< GameObject > GetNeutralList()
	{
		return neutralList;
	}
	
	public static void AddBad( GameObject _bad)
	{
		GetInstance().GetBadList().Add(_bad);
	}
	public static void AddGood( GameObject _good)
	{
		GetInstance().GetGoodList().Add(_good);
	}
	public static void AddNeutral( GameObject _neutral)
	{
		GetInstance().GetNeutralList().Add(_neutral);
	}	
	
	public static void RemoveBad( GameObject _bad)
	{
		GetInstance().GetBadList().Remove(_bad);
	}
	public static void RemoveGood( GameObject _good)
	{
		// Losing any good element ends the level as a loss unless a result is already set; the
		// element is removed from the list either way.
		if(!GetInstance().isLoser() && !GetInstance().isWinner())
			GetInstance().SetLoser();
		GetInstance().GetGoodList().Remove(_good);
	}
	public static void RemoveNeutral( GameObject _neutral)
	{
		GetInstance().GetNeutralList().Remove(_neutral);
	}
	
	public string GetStringScore()
	{
		// Converts back to seconds, e.g. a score of 1034 becomes 10.34.
		return (GetIntScore() / 100.0f).ToString();
	}
	
	public int GetIntScore()
	{
		// The score is hundredths of a second minus 100 per unused bomb, so lower is better. For
		// example, 12.345 s with 2 bombs left gives 1234 - 200 = 1034.
		return ((int)(timeElapsed*100)-(nbBombStock*100));
	}
	
	public string GetBonus()
	{
		return nbBombStock.ToString();
	}
	
	public int GetNbStars()
	{
		// With the defaults 10 and 20, a score of 1034 is 10.34 s: not under 10 but under 20, so
		// two stars.
		if((GetIntScore()/100.0f) < nbSecondsToGetGold)
			return 3;
		if((GetIntScore()/100.0f) < nbSecondsToGetSilver)
			return 2;
		
		return 1;
	}
	
}
