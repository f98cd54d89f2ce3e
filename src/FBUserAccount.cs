/*
 * Extends the friend account for the signed-in player, who always counts as having the app, and
 * syncs locally saved progress with a remote server. AddAllSavedProperties builds a signed form
 * from SavedProperties, and CreateNewProfile, CloudUpdate and SaveScore are coroutines that post
 * forms to URLs from FBEltanixMgr's config and poll until each request is done. CloudUpdate
 * compares cloud data passed in by the caller with local saves, then uploads, downloads and
 * overwrites local values, or does nothing. Avatar updates go to PortraitMgr's user portrait
 * rather than to a per-level portrait.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Prime31;

public class FBUserAccount : FBFriendAccount
{
	private string eMail;
	private int gender;
	
	/// <summary>
	/// Gates CloudUpdate; while false the coroutine only waits 0.1 s.
	/// </summary>
	private bool bNeedToSync = true;

    public FBUserAccount()
    {
        // The base constructor is empty, so the portrait is assigned here, and the ReInit override
        // below then binds texture updates to it.
        portrait = PortraitMgr.GetUserPortrait();
        ReInit();
    }

	public override bool isAppInstalled()
	{
		return true;
	}

	WWWForm AddAllSavedProperties()
	{
		WWWForm form = new WWWForm();
		form.AddField("id",GetId());

		form.AddField("level",SavedProperties.GetProgression());

		form.AddField("coin",SavedProperties.GetCredits());

        // Dates travel as DateTime.ToBinary strings; CloudUpdate reverses this with
        // Convert.ToInt64 and DateTime.FromBinary.
        form.AddField("savedate", SavedProperties.GetSaveDate().ToBinary().ToString());
        form.AddField("nextlifedate", SavedProperties.GetDateNextLife().ToBinary().ToString());

		form.AddField("life",SavedProperties.GetRemainingLife());

        // Twelve world[] values in a fixed order, worlds 2 to 5 with slots 0 to 2 each;
        // CloudUpdate reads them back as World_2_0 through World_5_2.
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(2,0));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(2, 1));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(2, 2));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(3, 0));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(3, 1));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(3, 2));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(4, 0));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(4, 1));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(4, 2));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(5, 0));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(5, 1));
        form.AddField("world[]", SavedProperties.GetIdWorldUnlock(5, 2));

		// The signature is the Md5 of the id followed by the configured key; CloudUpdate and
		// SaveScore build the same signature.
		string hashPwd = FBEltanixMgr.Md5(GetId()+(FBEltanixMgr.GetConfig()).GetSecretKey());
		form.AddField("hash",hashPwd);

		return form;
	}
	
	 public  IEnumerator CreateNewProfile()
	{
		Debug.Log("Create New User Profile");
		// Reuses the full save form and adds identity fields; the server reply is only logged.
		WWWForm form = AddAllSavedProperties();

		form.AddField("gender",GetGender());
		form.AddField("name",GetName());
		form.AddField("email",GetEmail());
		
		WWW www = new WWW(FBEltanixMgr.GetConfig().GetAddProfileRequestURL(),form);
		while(!www.isDone)
		{
			yield return new WaitForSeconds(0.25f);
		}
		Debug.Log("New profile :" + www.text);
	}
	public IEnumerator CloudUpdate(Dictionary<string,object> data)
	{
        if (bNeedToSync)
        {

            // data must hold CurrentLevel and SaveDate; a missing key or an unparsable number
            // throws before any request is made.
            int savedLevel = int.Parse(data["CurrentLevel"].ToString());
            DateTime savedDate;
            savedDate = DateTime.FromBinary(Convert.ToInt64(data["SaveDate"]));
            Debug.Log("Cloud Save Date : " + savedDate.ToString() + " / Local Save Date : " + SavedProperties.GetSaveDate());

            // Worked cases with local level 7: cloud dated earlier at level 5 uploads; cloud dated
            // earlier at level 9 downloads; cloud dated later downloads whatever its level; the
            // same date with a level of at most 7 falls through to the last branch.
            if (savedDate < SavedProperties.GetSaveDate() && savedLevel <= SavedProperties.GetProgression())
            {
                Debug.Log("Local Data More Recent, need to update Cloud !");
                WWWForm form = AddAllSavedProperties();

                WWW www = new WWW(FBEltanixMgr.GetConfig().GetSetProgressRequestURL(), form);
                while (!www.isDone)
                {
                    yield return new WaitForSeconds(0.25f);
                }
                Debug.Log("Retour Update: " + www.text);
            }
            else if (savedDate > SavedProperties.GetSaveDate() || savedLevel > SavedProperties.GetProgression())
            {
                Debug.Log("Cloud Data are More Recent, need to update Local Data !");
                WWWForm form = new WWWForm();
                // Sent as id[] even though only the player's own id is added.
                form.AddField("id[]", GetId());
                string sign = FBEltanixMgr.Md5(GetId() + FBEltanixMgr.GetConfig().GetSecretKey());
                form.AddField("hash", sign);

                WWW www = new WWW(FBEltanixMgr.GetConfig().GetDetailedDataRequestURL(), form);
                while (!www.isDone)
                {
                    yield return new WaitForSeconds(0.25f);
                }

                if (www.error == null)
                {
                    data = Prime31.JsonExtensions.dictionaryFromJson(www.text);

                    Debug.Log("Detail:" + www.text);
                    if (data != null)
                    {
                        // Each entry overwrites the same local values, so with several entries the
                        // last one wins; a null userData or a missing Coin, Life, NextLifeDate or
                        // World key throws.
                        foreach (KeyValuePair<string, object> entry in data)
                        {
                            Dictionary<string, object> userData = entry.Value as Dictionary<string, object>;

                            // Progression comes from the caller's CurrentLevel, not from the
                            // downloaded entry.
                            SavedProperties.SetProgression(savedLevel);
                            SavedProperties.SetCredits(int.Parse(userData["Coin"].ToString()));
                            SavedProperties.SetDateNextLife(DateTime.FromBinary(Convert.ToInt64(userData["NextLifeDate"])));

                            SavedProperties.SetRemainingLife(int.Parse(userData["Life"].ToString()));

                            SavedProperties.SetIdWorldUnlock(2, 0, userData["World_2_0"].ToString());
                            Debug.Log("Retour Cloud World :" + userData["World_2_0"].ToString());
                            SavedProperties.SetIdWorldUnlock(2, 1, userData["World_2_1"].ToString());
                            SavedProperties.SetIdWorldUnlock(2, 2, userData["World_2_2"].ToString());
                            SavedProperties.SetIdWorldUnlock(3, 0, userData["World_3_0"].ToString());
                            SavedProperties.SetIdWorldUnlock(3, 1, userData["World_3_1"].ToString());
                            SavedProperties.SetIdWorldUnlock(3, 2, userData["World_3_2"].ToString());
                            SavedProperties.SetIdWorldUnlock(4, 0, userData["World_4_0"].ToString());
                            SavedProperties.SetIdWorldUnlock(4, 1, userData["World_4_1"].ToString());
                            SavedProperties.SetIdWorldUnlock(4, 2, userData["World_4_2"].ToString());
                            SavedProperties.SetIdWorldUnlock(5, 0, userData["World_5_0"].ToString());
                            SavedProperties.SetIdWorldUnlock(5, 1, userData["World_5_1"].ToString());
                            SavedProperties.SetIdWorldUnlock(5, 2, userData["World_5_2"].ToString());
                        }
                    }
                }

                // Runs after the download branch whether or not the request succeeded, so the
                // level select screen rebuilds from whatever local data now holds.
                Application.LoadLevel("LevelSelect");
            }
            else if (savedDate == SavedProperties.GetSaveDate())
            {
                Debug.Log("Cloud And Local Data are Synchronised");
            }
        }
		// This final short wait runs in every case, including when syncing is switched off.
		yield return new WaitForSeconds(0.1f);
	}

    /// <summary>
    /// Posts one level's score with the same id-based signature; the reply is only logged and
    /// errors are not checked.
    /// </summary>
    public IEnumerator SaveScore(int level, int score)
    {
        WWWForm form = new WWWForm();
        form.AddField("id", GetId());
        form.AddField("level", level);
        form.AddField("score", score);

        string hashPwd = FBEltanixMgr.Md5(GetId() + (FBEltanixMgr.GetConfig()).GetSecretKey());
        form.AddField("hash", hashPwd);

        WWW www = new WWW(FBEltanixMgr.GetConfig().GetSetRecordRequestURL(), form);
        while (!www.isDone)
        {
            yield return new WaitForSeconds(0.25f);
        }
        Debug.Log(www.text);
    }
	
	public void SetEmail(string str)
	{
		eMail = str;
	}
	
	public void SetGender(int g)
	{
		gender = g;
	}
	public int GetGender()
	{
		return gender;
	}
	public string GetEmail()
	{
		return eMail;
	}

    public override void ReInit()
    {
        // Unlike the base version, this creates no portrait; it rebinds the handler to the shared
        // user portrait and pushes any cached texture to it at once.
        raiseTextureUpdate = null;
        raiseTextureUpdate += PortraitMgr.GetUserPortrait().OnPortraitTextureUpdate;
        if (texture != null)
            raiseTextureUpdate(texture,0);
    }


}
