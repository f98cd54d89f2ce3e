/*
 * Static registry of portrait groups keyed by level, plus the user's portrait, held in one
 * instance that every Init call replaces. AddLevelPortraits creates a LevelPortraits group on a
 * level's first portrait and adds later ones to that group. RecreateAllLevelPortraits destroys all
 * groups and rebuilds them from friends whose app flag is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class PortraitMgr {

	private Dictionary<int, LevelPortraits> dicLevelPortraits;
	private Portrait userPortrait;

	private PortraitMgr() {
		dicLevelPortraits = new Dictionary<int, LevelPortraits>();
	}

	private static PortraitMgr singletonMgr = null;

//**********GETTERS AND SETTERS***************
	private static PortraitMgr GetPortraitMgr() {
		// Null until Init runs, and every accessor dereferences it, so calls before Init throw
		// NullReferenceException.
		return singletonMgr;
	}

	public static void SetUserPortrait(Portrait portrait) {
		GetPortraitMgr().userPortrait = portrait;
		// The user portrait is placed on the current progression level.
		GetPortraitMgr ().userPortrait.SetLevel (SavedProperties.GetProgression ());
	}

	public static Portrait GetUserPortrait() {
		return GetPortraitMgr().userPortrait;
	}

	private static Dictionary<int, LevelPortraits> GetDicLevelPortraits() {
		return GetPortraitMgr().dicLevelPortraits;
	}
//********************************************

	public static bool isInitialized() {
		if (singletonMgr != null)
						return true;
				return false;
	}

	private static void ReInit() {
		if (!isInitialized()) {
			Init();
				} else {
			singletonMgr = new PortraitMgr();
				}
	}

	/// <summary>
	/// Either path leaves a new empty instance: the first call creates it, and later calls go
	/// through ReInit, which replaces it.
	/// </summary>
	public static void Init() {
		if (singletonMgr == null) {
			singletonMgr = new PortraitMgr();
		} else {
			ReInit();
		}
	}

	public static void AddLevelPortraits(Portrait portrait) {
		LevelPortraits levelPortrait = null;

		if (GetDicLevelPortraits () == null)
			return;
		if (portrait == null)
			return;

		if (!GetDicLevelPortraits ().ContainsKey (portrait.GetLevel ())) {
			levelPortrait = LevelSelectManager.GetInstance().InstantiateLevelPortrait();
			levelPortrait.AddPortrait (portrait);
			GetDicLevelPortraits().Add(portrait.GetLevel(), levelPortrait);
		} else {
			GetDicLevelPortraits().TryGetValue(portrait.GetLevel(), out levelPortrait);
			levelPortrait.AddPortrait(portrait);
		}
	}
	
	public static void RecreateAllLevelPortraits() {
		foreach (KeyValuePair<int, LevelPortraits> levelPortrait in GetDicLevelPortraits()) {
			LevelSelectManager.GetInstance().IndirectDestroy(levelPortrait.Value.gameObject);
		}

		GetDicLevelPortraits().Clear ();

		foreach (KeyValuePair<string, FBFriendAccount> user in AccountMgr.GetFriendsAccount()) {
			if (user.Value.isAppInstalled())
				AddLevelPortraits(user.Value.GetPortrait());
		}
	}
}
