/*
 * Keeps one process-wide store of the signed-in user's account and the friend accounts keyed by
 * id. Init must run first: it builds the store once, and later calls reset the user and every
 * stored friend in place instead of replacing them. Lookups return null before Init, while
 * CreateNewFriendAccount assumes Init has already run.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccountMgr{

	private Dictionary<string, FBFriendAccount> dicFriends;
	private FBUserAccount fbUserAccount;

	
	static AccountMgr singletonMgr = null;
	
	private AccountMgr() {	
		dicFriends = new Dictionary<string, FBFriendAccount>();
		fbUserAccount = new FBUserAccount();
	}
	
	private static AccountMgr GetAccountMgr() {
		return singletonMgr;
	}

	public static bool isInitialized() {
		if (singletonMgr == null) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Reached only through Init once the store exists; friends stay in the dictionary and are
	/// reset one by one.
	/// </summary>
	private static void ReInit() {
		
		if (!isInitialized()) {
			Init();
		}
		else {
			GetAccountMgr().fbUserAccount.ReInit();
			
			foreach(KeyValuePair<string, FBFriendAccount> kv in GetAccountMgr().dicFriends) {
				kv.Value.ReInit();
			}
		}
	}
	
	public static void Init() {
		if (singletonMgr == null) {
			singletonMgr = new AccountMgr();
		}
		else {
			ReInit();
		}
	}
	
	public static FBUserAccount GetUserAccount() {
		if (!isInitialized()) {
			return null;	
		}
	
		return GetAccountMgr ().fbUserAccount;
	}
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate id, so each friend id can be created only once.
	/// </summary>
	public static FBFriendAccount CreateNewFriendAccount(string id) {
		FBFriendAccount fbFriendAccount = new FBFriendAccount();
		GetAccountMgr().dicFriends.Add(id, fbFriendAccount);
		
		return fbFriendAccount;
	}
	
	public static FBFriendAccount GetFriendAccount(string id) {
		if (!isInitialized()) {
			return null;	
		}
	
		if (GetAccountMgr().dicFriends.ContainsKey(id)) {
			return GetAccountMgr().dicFriends[id];
		}
		
		return null;	
	}
	
	public static Dictionary<string, FBFriendAccount> GetFriendsAccount() {
		if (!isInitialized()) {
			return null;	
		}
	
		return GetAccountMgr().dicFriends;
	}
	
	void Update () {
	}

}
