/*
 * Stores player progress in PlayerPrefs under string keys: world unlock slots, level progress,
 * best scores and stars, lives with a next-life time, credits, and a login flag. Dates are saved
 * as DateTime.ToBinary numbers written as strings, and most setters also stamp a save date. Unset
 * integer keys read as 0, which callers treat as no data.
 */
using UnityEngine;

public class SavedProperties {
    public const float SECONDS_BEFORE_EARNING_LIFE = 180.0f;
    public const int MAX_NB_LIFE = 5;
    
    // 0 LOCK -> NOT UNLOCKED
    // 1 LOCK hide 
    // 2 LOCK hide - 
    // 3 UNLOCKED
    public enum WorldState{LOCK, VOTE_1, VOTE_2, UNLOCK};
    
    public static WorldState GetUnlockWorld( int world)
    {
        // Slots are checked from 2 down, and a slot counts when its stored id is not empty. For
        // example, slot 1 filled with slot 2 empty gives VOTE_2.
        if( GetIdWorldUnlock(world, 2) != "")
        {
            return WorldState.UNLOCK;
        }
        
        if( GetIdWorldUnlock(world, 1) != "")
        {
            return WorldState.VOTE_2;
        }
        
        if( GetIdWorldUnlock(world, 0) != "")
        {
            return WorldState.VOTE_1;
        }
        
        return WorldState.LOCK;
    }
    
    public static string GetIdWorldUnlock( int world, int pos)
    {
        return PlayerPrefs.GetString("WorldLock_" + world + "_" + pos);
    }
    
    public static void SetIdWorldUnlock( int world, int pos, string id)
    {
        PlayerPrefs.SetString("WorldLock_" + world + "_" + pos, id);
    }
    
    public static void SetWorldBought(int world)
    {
        // Filling all three slots makes GetUnlockWorld return UNLOCK.
        SetIdWorldUnlock(world, 0, "bought");
        SetIdWorldUnlock(world, 1, "bought");
        SetIdWorldUnlock(world, 2, "bought");
    }
    
    public static void FirstInit()
    {
		
        // Resets to level 1 and full lives, and schedules the next life
        // SECONDS_BEFORE_EARNING_LIFE from now.
        PlayerPrefs.SetInt("CurrentLevel",1);
        PlayerPrefs.SetInt("RemainingLife",MAX_NB_LIFE);

        System.DateTime dateAdded = System.DateTime.Now.AddSeconds(SECONDS_BEFORE_EARNING_LIFE);
        string dateDBString = dateAdded.ToBinary().ToString();

        //And you can store it in a string variable and save it like this:
        PlayerPrefs.SetString("DateNextLife",dateDBString);
    }
	
	public static void SetPlayerUsingFacebook(bool b)
	{
		if( b == true )
			PlayerPrefs.SetInt("Facebook_connect", 1);
		else
			PlayerPrefs.SetInt("Facebook_connect", 0);
	}
	
	public static bool isPlayerUsingFacebook()
	{
		int p = PlayerPrefs.GetInt("Facebook_connect");
		if( p == 1 )
			return true;
		else
			return false;
	}
 	
	public static void SaveScore(int level, int score)
	{
		// Keyed by level number. The scores are GameLogicMgr's hundredths of a second, where lower
		// is better.
		PlayerPrefs.SetInt("Level_"+level.ToString(),score);
	}
	
	public static int GetScore(int level)
	{
		return PlayerPrefs.GetInt("Level_"+level.ToString());
	}
	
	public static int GetProgression()
	{
		int levelToGet = PlayerPrefs.GetInt("CurrentLevel");
		return levelToGet;
	}
	
	public static void SetProgression(int l)
	{
		PlayerPrefs.SetInt("CurrentLevel",l);
		UpdateSaveDate();
	}
	
	public static int GetRemainingLife(){
		return PlayerPrefs.GetInt("RemainingLife");
	}
	
	public static void SetRemainingLife(int nb){
        // Values above MAX_NB_LIFE are clamped; lower values are stored as given.
        if (nb > MAX_NB_LIFE)
        {
            nb = MAX_NB_LIFE;
        }
		PlayerPrefs.SetInt("RemainingLife",nb);
        UpdateSaveDate();
	}
	
	public static void IncreaseRemainingLife(){
		
		int currentLifeNb = GetRemainingLife();
		
		if (currentLifeNb < MAX_NB_LIFE)
        {
			SetRemainingLife(currentLifeNb+1);
		}
	}
	
	public static bool DecreaseRemainingLife(){
		int currentLifeNb = GetRemainingLife();
		if(currentLifeNb > 0)
		{
			
			// The regeneration timer starts only when leaving full lives, so losing more lives
			// does not push the next life back.
			if(currentLifeNb == MAX_NB_LIFE)
			{
				SetAutoDateNextLife();
			}
			
			SetRemainingLife(GetRemainingLife()-1);
			Debug.Log("Decrease Life");
			return true;
		}
		else
		{
			// Returning false tells the caller no life was available and nothing was changed.
			return false;
		}
	}
	
	public static System.DateTime GetDateNextLife(){
		string date = PlayerPrefs.GetString("DateNextLife");
		
		// Needs a value written by FirstInit or SetDateNextLife; text that is not an integer makes
		// Convert.ToInt64 throw.
		System.DateTime dateToReturn = System.DateTime.FromBinary(System.Convert.ToInt64(date));
		
		return dateToReturn;
	}
	public static void SetAutoDateNextLife(){
		SetDateNextLife(System.DateTime.Now.AddSeconds(SECONDS_BEFORE_EARNING_LIFE));
	}
	
	public static void AddCredits(int nb){
		PlayerPrefs.SetInt("Credit",GetCredits()+nb);
		UpdateSaveDate();
	}
	
	public static int GetCredits()
	{
		return PlayerPrefs.GetInt("Credit");		
	}
	
	public static void SetCredits(int nb)
	{
		PlayerPrefs.SetInt("Credit",nb);
		UpdateSaveDate();
	}
	
	//Save the current date
	public static void UpdateSaveDate(){
		Debug.Log ("Save UPdated");
		// Written on every progress, life, credit or next-life change; GetSaveDate reads it back
		// the same way.
		PlayerPrefs.SetString("SaveDate",System.DateTime.Now.ToBinary().ToString());
	}
	
	public static System.DateTime GetSaveDate(){
		return System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("SaveDate")));
	}
	
	public static void SetDateNextLife(System.DateTime date){
	        //And you can store it in a string variable and save it like this:
        	string dateDBString = date.ToBinary().ToString();
        	PlayerPrefs.SetString("DateNextLife",dateDBString);
			UpdateSaveDate();
	}
	
	///////////////
	// SAVE LEVEL AND STARS
	
	public static void SetStarInCurrentLevel(int nb){
		// Keyed by the loaded scene name, matching GetStarInLevel when it is passed
		// Application.loadedLevelName.
		PlayerPrefs.SetInt(Application.loadedLevelName+"_stars",nb);
	}
	public static int GetStarInLevel(string level){
		return PlayerPrefs.GetInt(level+"_stars");
	}
	
}
