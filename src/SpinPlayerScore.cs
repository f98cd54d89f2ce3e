/*
 * Shows a scrolling list of players' scores for startLevel's level. On start it posts the user's
 * id and the ids of friends with the app to a record URL. It parses the JSON reply of id to score,
 * sorts it and caches it per level in a static dictionary until Reinit. Items are built on demand
 * by position. The user's own entry is reconciled with the locally saved score, either saving the
 * server value locally or uploading the local one. Without server data, one item shows the local
 * score.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

/// <summary>
/// Pairs a player id with a score. SetScore sets both together.
/// </summary>
public class LevelScoreData
{
	private string id;
	private int score;

	public LevelScoreData()
	{
	}

	public int GetScore()
	{
		return score;
	}

	public string GetId()
	{
		return id;
	}

	public void SetScore(string _id, int _score)
	{
		id = _id;
		score = _score;
	}
}

public class SpinPlayerScore : HorizSpin {

	/// <summary>
	/// Static cache keyed by level number, shared across instances until Reinit.
	/// </summary>
	static Dictionary<int, List<LevelScoreData>> dicScore;

	public GameObject loading;
	public StartLevel startLevel;
	public GameObject spinItemPlayerScore;

	/// <summary>
	/// True ranks higher scores first. Both sorting and the local/server comparison read it.
	/// </summary>
	protected static bool greaterFirst = true;

	/// <summary>
	/// Configures the spin layout, then loads scores. Items are only built when CreateScoreList
	/// calls Init.
	/// </summary>
	protected override void Start () {
		itemWidthRatio = 0.75f;
		itemHeightRatio = 0.5f;
		isFix = false;
		isSpring = true;
		posSpin = HorizSpin.enumPosSpin.NONE;
		oneSelectOnly = false;

		if(dicScore == null)
			dicScore = new Dictionary<int, List<LevelScoreData>>();

		Debug.Log("Before begin");
		StartCoroutine(CreateScoreList());
	}
	
	/// <summary>
	/// Drops the cache so the next Start recreates it and fetches again.
	/// </summary>
	public static void Reinit()
	{
		if(dicScore != null)
			dicScore.Clear();
		dicScore = null;
	}

	IEnumerator CreateScoreList()
	{
		Debug.Log("Begin");
		// Fetches at most once per cached level, and only when a friend list exists.
		if(AccountMgr.GetFriendsAccount() != null && dicScore != null && !dicScore.ContainsKey(startLevel.numLevel))
		{
			WWWForm form = new WWWForm();
			form.AddField("level", startLevel.numLevel);
			// Each repeated "id[]" field adds one array element: the user first, then each friend
			// with the app installed.
			form.AddField("id[]", AccountMgr.GetUserAccount().GetId());

			foreach(KeyValuePair<string, FBFriendAccount> entry in AccountMgr.GetFriendsAccount())
			{
				if(entry.Value.isAppInstalled())
				{
					form.AddField("id[]", entry.Key);
				}
			}

			// The request is signed with an MD5 of the user id followed by the configured key.
			string hash = FBEltanixMgr.Md5(AccountMgr.GetUserAccount().GetId() + FBEltanixMgr.GetConfig().GetSecretKey());
			form.AddField("hash", hash);

			WWW www = new WWW(FBEltanixMgr.GetConfig().GetRecordRequestURL(), form);

			// Polls the request every quarter second until it completes.
			while(!www.isDone)
				yield return new WaitForSeconds(0.25f);

			// Expects a flat JSON object of player id to score. Each value is read with int.Parse,
			// which throws on non-integer text. A null result caches nothing.
			Dictionary<string, object> data = www.text.dictionaryFromJson();

			Debug.Log("Progress:" + www.text);

			if(data != null)
			{
				List<LevelScoreData> _list = new List<LevelScoreData>();

				foreach(KeyValuePair<string, object> entry in data)
				{
					LevelScoreData scoreData = new LevelScoreData();
					scoreData.SetScore(entry.Key, int.Parse(entry.Value.ToString()));
					_list.Add(scoreData);
				}

				// Sorted descending when greaterFirst is set, otherwise ascending.
				_list.Sort(CompareByScore);
				dicScore.Add(startLevel.numLevel, _list);
			}
		}

		loading.SetActive(false);

		// Uses one item per cached entry, or a single fallback item when nothing is cached. An
		// empty reply yields zero items.
		if(dicScore.ContainsKey(startLevel.numLevel))
			nbTotalItem = dicScore[startLevel.numLevel].Count;
		else
			nbTotalItem = 1;

		Init();
	}

	GameObject InstantiateUnknwon()
	{
		return (GameObject)Instantiate(Resources.Load("Spell/Unknown"));
	}

	public override GameObject InstantiateVisualSelectedItem()
	{
		return new GameObject("VisualSelected");
	}

	/// <summary>
	/// Overridable formatting of the score text.
	/// </summary>
	protected virtual string GetStringToDisplayFromScore(int _score)
	{
		return _score.ToString();
	}

	public override GameObject InstantiateGameObjectForItem(int pos)
	{
		GameObject itemParent = null;
		int value = 0;

		// Fallback item: shows the local score, or the SPIN_NO_SCORE text when the saved score is
		// 0.
		if(pos == 0 && !dicScore.ContainsKey(startLevel.numLevel))
		{
			itemParent = (GameObject)Instantiate(spinItemPlayerScore);

			int bestScore = SavedProperties.GetScore(startLevel.numLevel);

			if(bestScore == 0)
			{
				itemParent.GetComponent<SpinItemPlayerScore>().SetInfo(null, "BadZomb", pos + 1, Localisation.GetLoc("SPIN_NO_SCORE"));
			}
			else
			{
				itemParent.GetComponent<SpinItemPlayerScore>().SetInfo(null, "BadZomb", pos + 1, GetStringToDisplayFromScore(SavedProperties.GetScore(startLevel.numLevel)));
			}
		}
		else
		{
			// Walks the sorted list counting positions and builds only the entry at pos. A pos
			// past the end returns null.
			foreach(LevelScoreData entry in dicScore[startLevel.numLevel])
			{
				Material mat = null;
				if(value == pos)
				{
					itemParent = (GameObject)Instantiate(spinItemPlayerScore);
					
					string name;
					
					// The owner is a friend, else the user, else "Unknown". mat stays null without
					// a portrait visual.
					FBFriendAccount friendAcc = AccountMgr.GetFriendAccount(entry.GetId());
					
					if(friendAcc != null)
					{
						if(friendAcc.GetPortrait() != null && friendAcc.GetPortrait().GetVisual() != null)
						{
							mat = friendAcc.GetPortrait().GetVisual().renderer.material;
						}
						
						name = friendAcc.GetName();
					}
					else if(AccountMgr.GetUserAccount().GetId() == entry.GetId())
					{
						if(PortraitMgr.GetUserPortrait().GetVisual() != null)
						{
							mat = PortraitMgr.GetUserPortrait().GetVisual().renderer.material;
						}
						
						name = AccountMgr.GetUserAccount().GetName();
						
						int savedScore = SavedProperties.GetScore(startLevel.numLevel);
						
						// If greaterFirst, a higher server score is saved locally. Otherwise lower
						// is better and a saved 0 counts as no score. For example, saved 120
						// against server 150 saves 150; saved 180 against 150 makes the entry 180
						// and uploads it.
						if(greaterFirst ? savedScore < entry.GetScore() : savedScore == 0 || savedScore > entry.GetScore())
						{
							SavedProperties.SaveScore(startLevel.numLevel, entry.GetScore());
						}
						else if(savedScore != entry.GetScore())
						{
							// The local score wins: the displayed entry is overwritten and
							// uploaded. The list is not re-sorted.
							entry.SetScore(entry.GetId() ,savedScore);
							StartCoroutine(AccountMgr.GetUserAccount().SaveScore(startLevel.numLevel, entry.GetScore()));
						}
					}
					else
					{
						name = "Unknown";
					}
					
					// The rank shown is pos + 1, following the sorted list order.
					itemParent.GetComponent<SpinItemPlayerScore>().SetInfo(mat, name, pos + 1, GetStringToDisplayFromScore(entry.GetScore()));
				}
				
				value++;
			}
		}
		return itemParent;
	}

	public override void OnItemSelect(HorizSpinItem item)
	{

	}

	protected override void Update ()
	{
		base.Update();
	}

	/// <summary>
	/// Nulls sort before any entry, and equal scores compare as 0. List.Sort is unstable, so ties
	/// can come out in any order.
	/// </summary>
	static int CompareByScore(LevelScoreData x, LevelScoreData y)
	{
		if (x == null) 
		{
            if (y == null) 
			{
                return 0;
            }
            else 
			{
                return -1;
            }
		}
        else 
		{
           
            if (y == null) 
			{
                return 1;
            }
            else 
			{
               
				int xtemp = x.GetScore();
                int ytemp = y.GetScore();

				if(xtemp == ytemp)
					return 0;
				else if(xtemp < ytemp)
				{
					if(greaterFirst)
						return 1;
					else
						return -1;				
				}
				else
				{
					if(greaterFirst)
						return -1;
					else
						return 1;
				}
            }
        }
	}
}
