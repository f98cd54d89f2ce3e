/*
 * Places the HUD back button and reacts to the level result. On a win it shows the winner menu and
 * saves unlock progress, best score, an extra life and stars. On a loss it shows the lose menu. It
 * is found through the main camera, and its score getters forward to GameLogicMgr.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	// Use this for initialization
	
	void Start () {
		// Anchors the button at the bottom-right of the view; the translate then pulls it inward
		// by 0.6 of its size.
		Vector3 pos = new Vector3(Camera.main.transform.position.x + CamUtils.GetCameraWidth(), -CamUtils.GetCameraHeight() + Camera.main.transform.position.y, -2.5f);
		GameObject obj = (GameObject)Instantiate(Resources.Load("HUD/Back"), pos, Quaternion.identity);
		obj.transform.localScale = new Vector3(CamUtils.GetCameraWidth()/4,CamUtils.GetCameraWidth()/4,1);
		obj.transform.Translate(-obj.transform.localScale.x*0.6f,obj.transform.localScale.y*0.6f,0);
		
		obj.AddComponent<CustomTime>();
		GameLogicMgr.GetInstance().eventLevelLose += OnLevelLose;
		GameLogicMgr.GetInstance().eventLevelWin += OnLevelWin;
    }
	
	public static LevelManager GetInstance()
	{
		return Camera.main.GetComponent<LevelManager>();
	}
	
	private void OnLevelWin( Object sender, int e){
		Instantiate(Resources.Load("HUD/MenuWinner"));
		SaveProgress();
	}
	
	private void OnLevelLose( Object sender, int e){
		Instantiate(Resources.Load("HUD/MenuLose"));
	}
	
	public void PlayerBuyContinue(){
		SaveProgressLevel();
		Application.LoadLevel("LevelSelect");
	}
	
	public int GetCurrentLevel(){
		string level = Application.loadedLevelName;
		// Drops the first six characters of the scene name and parses the rest as the level
		// number; int.Parse throws if the rest is not an integer.
		level = level.Remove(0,6);
		return int.Parse(level);
	}
	
	//SAVE THE PROGRESSION OF THE CURRENT LEVEL (Automatic Check)
	private void SaveProgressLevel(){
		int currentSavedLevel = SavedProperties.GetProgression();
		// Unset progression reads as 0 and is treated as level 1.
		if(currentSavedLevel == 0)
			currentSavedLevel =1;
		int currentLevel = GetCurrentLevel();
		// Progress advances only when the finished level is the furthest reached, so replaying
		// older levels changes nothing.
		if(currentLevel == currentSavedLevel)
			SavedProperties.SetProgression(currentLevel+1);
	}
	
	private void SaveProgress()
	{
		SaveProgressLevel();
		int level = GetCurrentLevel();
		// Lower scores are better. A stored 0 means no score yet, so the first finish is always
		// saved.
		if(GetIntScore() < SavedProperties.GetScore(level) || SavedProperties.GetScore(level) == 0 )
		{
    		SavedProperties.SaveScore(level, GetIntScore());
			if(AccountMgr.GetUserAccount() != null)
        	{
				UndestroyableGameObject.GetUndestroyableGameObject().StartCoroutine(AccountMgr.GetUserAccount().SaveScore(level,GetIntScore()));
        	}
			SpinPlayerScore.Reinit();
		}
		
		// Every win returns one life; SavedProperties caps the count at MAX_NB_LIFE.
		SavedProperties.IncreaseRemainingLife();
		
		if(GetNbStars() > SavedProperties.GetStarInLevel(Application.loadedLevelName))
			SavedProperties.SetStarInCurrentLevel(GetNbStars());
	}
	
	public int GetNbStars()
	{
		return GameLogicMgr.GetInstance().GetNbStars();
	}
	
	public string GetScore()
	{
		return GameLogicMgr.GetInstance().GetStringScore();
	}
	
	public int GetIntScore()
	{
		return GameLogicMgr.GetInstance().GetIntScore();
	}
	
	public string GetBonus()
	{
		return GameLogicMgr.GetInstance().GetBonus();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
