/*
 * Shows pending app requests as selectable items and answers the selected ones on confirm.
 * SendAllRequests drives the flow: it batches selected life requests into one gift, then credits
 * received lives, records received world gifts and replies to world requests. bSendingRequest and
 * currentRequest are shared with onDialogComplete: a send sets the flag and queues request ids,
 * and the callback deletes them on success, then clears both so the coroutine can move on and
 * finally dismiss the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AppRequestSpin : HorizSpin {
	
	/// <summary>
	/// Source for item creation; set by InitRequest, whose count becomes the item total.
	/// </summary>
	Dictionary<string, FBAppRequestData> dicRequestData;
	
	/// <summary>
	/// True from a send until onDialogComplete runs; SendAllRequests waits on it so sends don't
	/// overlap.
	/// </summary>
	private bool bSendingRequest;
	/// <summary>
	/// Ids of the requests answered by the send in progress, deleted together once that send
	/// succeeds.
	/// </summary>
	private List<string> currentRequest;

	// Use this for initialization
	protected override void Start () {
		// These settings are assigned before base.Start(), so any use of them there sees these
		// values; oneSelectOnly false allows several items to be selected.
		bSendingRequest = false;
		itemWidthRatio = 0.75f;
		itemHeightRatio = 0.5f;
		isFix = false;
		isSpring = true;
		posSpin = enumPosSpin.NONE;
		oneSelectOnly = false;
		currentRequest = new List<string>();
		base.Start();

	}
	
	private void SendLifeGift(System.Collections.Generic.List<string> requestTo) {
		FBEltanixMgr.SendRequest(requestTo, "Gift", "I Offer you a Life", "send_life", onDialogComplete);
		bSendingRequest = true;		
	}
	
	/// <summary>
	/// Replies to one sender with the gift matching the world asked for, e.g. UNLOCK3_REQUEST is
	/// answered with send_world_3. The request id is queued so it is deleted only after the send
	/// succeeds.
	/// </summary>
	private void SendWorldRequest(FBAppRequestData requestData) {
		Debug.Log ("Send World to" + requestData.GetIdFrom());
		
		string reply = null;
		
		switch (requestData.GetRequestType()) {
		case FBAppRequestData.FBRequestType.UNLOCK2_REQUEST:
			reply = FBAppRequestData.FB_SEND_WORLD2;	
			break;
		case FBAppRequestData.FBRequestType.UNLOCK3_REQUEST:
			reply = FBAppRequestData.FB_SEND_WORLD3;	
			break;
		case FBAppRequestData.FBRequestType.UNLOCK4_REQUEST:
			reply = FBAppRequestData.FB_SEND_WORLD4;	
			break;
		case FBAppRequestData.FBRequestType.UNLOCK5_REQUEST:
			reply = FBAppRequestData.FB_SEND_WORLD5;	
			break;
		}
		
		FBEltanixMgr.SendRequest(requestData.GetIdFrom(), "Gift", "I Offer you access to new World", reply, onDialogComplete);
		bSendingRequest = true;		
		currentRequest.Add(requestData.GetIdRequest());
		
	}
	
	/// <summary>
	/// Records a received world gift as an unlock vote from its sender, then deletes the request.
	/// </summary>
	private void ReceiveWorldRequest(FBAppRequestData data) {
		
		int numWorld = 0;
		
		
		if (data.GetRequestType () == FBAppRequestData.FBRequestType.UNLOCK2_SENT) {
			numWorld = 2;
		}
		else if (data.GetRequestType () == FBAppRequestData.FBRequestType.UNLOCK3_SENT) {
			numWorld = 3;
		}
		else if (data.GetRequestType () == FBAppRequestData.FBRequestType.UNLOCK4_SENT) {
			numWorld = 4;
		}
		else if (data.GetRequestType () == FBAppRequestData.FBRequestType.UNLOCK5_SENT) {
			numWorld = 5;
		}
		
		
		// Types other than the four world gifts return here without deleting the request.
		if (numWorld == 0) {
			return;	
		}
		
		// Sender ids fill slots 0, 1, 2 by the world's vote state, and a sender already in an
		// earlier slot is not stored again. Example: world 3 in VOTE_1 with slot 0 holding A; a
		// gift from A changes nothing, one from B goes to slot 1.
		if (SavedProperties.GetUnlockWorld(numWorld) == SavedProperties.WorldState.LOCK) {
			SavedProperties.SetIdWorldUnlock(numWorld, 0, data.GetIdFrom());
		}
		else if (SavedProperties.GetUnlockWorld(numWorld) == SavedProperties.WorldState.VOTE_1) {
			if (SavedProperties.GetIdWorldUnlock(numWorld, 0) != data.GetIdFrom()) {
				SavedProperties.SetIdWorldUnlock(numWorld, 1, data.GetIdFrom());
			}
		}
		else if (SavedProperties.GetUnlockWorld(numWorld) == SavedProperties.WorldState.VOTE_2) {
			if (SavedProperties.GetIdWorldUnlock(numWorld, 0) != data.GetIdFrom()
				&& SavedProperties.GetIdWorldUnlock(numWorld, 1) != data.GetIdFrom()) {
				SavedProperties.SetIdWorldUnlock(numWorld, 2, data.GetIdFrom());
			}
		}
		
		// Deleted whatever the vote state, so a repeated gift is consumed without counting twice.
		StartCoroutine (FBEltanixMgr.DeleteRequest(data.GetIdRequest()));
		
	}
	
	/// <summary>
	/// Gathers every selected life request into one recipient list so a single gift send covers
	/// them all; nothing is sent when none are selected.
	/// </summary>
	public void SendAllLives() {
		List<string> requestTo = new List<string>();
		
		
		foreach(HorizSpinItem item in itemList) {
			if (item.IsSelected()) {
				
				FBAppRequestVisual itemAppRequest = (FBAppRequestVisual)item;
				
				if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.LIFE_REQUEST) {
				
					requestTo.Add(itemAppRequest.GetAppRequestData().GetIdFrom());
					currentRequest.Add(itemAppRequest.GetAppRequestData().GetIdRequest());
				}
			}
		}
		
		if (requestTo.Count > 0) {
			SendLifeGift(requestTo);
		}
	}
	
	public IEnumerator SendAllRequests() {
		Debug.Log("Send All Requests");
		
		// Lives go first; the loop below waits on bSendingRequest before each selected item, so
		// this send completes before any other handling.
		SendAllLives();
		
		foreach(HorizSpinItem item in itemList) {
			if (item.IsSelected()) {
				
				FBAppRequestVisual itemAppRequest = (FBAppRequestVisual)item;
				
				// Polls every 0.33 s; world replies also set the flag, so each reply waits for the
				// previous dialog to close.
				while(bSendingRequest) {
					yield return new WaitForSeconds(0.33f);	
				}
				
				
				if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.LIFE_SENT) {
				
					
					// A received life is credited locally and its request deleted at once, with no
					// dialog.
					StartCoroutine (FBEltanixMgr.DeleteRequest(itemAppRequest.GetAppRequestData().GetIdRequest()));
					SavedProperties.IncreaseRemainingLife();
			
				}
				
				else if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.UNLOCK2_SENT) {
					
					ReceiveWorldRequest(itemAppRequest.GetAppRequestData());
					
				}
				
				else if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.UNLOCK3_SENT) {
					
					ReceiveWorldRequest(itemAppRequest.GetAppRequestData());
					
				}
				
				else if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.UNLOCK4_SENT) {
					
					ReceiveWorldRequest(itemAppRequest.GetAppRequestData());
					
						
				}
				
				else if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.UNLOCK5_SENT) {
					
					ReceiveWorldRequest(itemAppRequest.GetAppRequestData());
					
						
				}
				else if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.UNLOCK2_REQUEST) {
					
					SendWorldRequest(itemAppRequest.GetAppRequestData());
				}
				
				else if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.UNLOCK3_REQUEST) {
					
					SendWorldRequest(itemAppRequest.GetAppRequestData());
				}
				
				else if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.UNLOCK4_REQUEST) {
					
					SendWorldRequest(itemAppRequest.GetAppRequestData());
				}
				
				else if (itemAppRequest.GetAppRequestData().GetRequestType() ==
					FBAppRequestData.FBRequestType.UNLOCK5_REQUEST) {
					
					SendWorldRequest(itemAppRequest.GetAppRequestData());
				}
			}
		}
		
		// onDialogComplete empties the queue whether the send succeeded or not, so this ends after
		// the last dialog and then closes the parent panel.
		while (currentRequest.Count > 0) {
			yield return new WaitForSeconds(0.33f);	
		}
		
		
		transform.parent.gameObject.GetComponent<AppRequest>().Dismiss(); 
		
	}
	
	
	
	public void InitRequest(Dictionary<string, FBAppRequestData> dic) {
		dicRequestData = dic;
		nbTotalItem = dicRequestData.Count;
		
	}
	
	/// <summary>
	/// A null result counts as failure: the queued requests are not deleted but are still dropped
	/// from the queue. On success each queued id is deleted through a coroutine run on
	/// UndestroyableGameObject rather than on this component.
	/// </summary>
	private void onDialogComplete(FBResult result) {
		
		
		if (result == null) {
			Debug.Log ("Failed to Send Request");
			
		}
		else {
			Debug.Log ("Sending Request Success");
			
			foreach (string request in currentRequest) {
				UndestroyableGameObject.GetUndestroyableGameObject().StartCoroutine( 
					FBEltanixMgr.DeleteRequest(request));
			}
		}
		
		
		// Clearing and resetting in both cases is what lets the waits in SendAllRequests end.
		currentRequest.Clear();
		bSendingRequest = false;

	}


	
	private GameObject InstantiateUnknwon() {
		return (GameObject)Instantiate(Resources.Load("Spell/Unknown"));	
	}
	
	public override GameObject InstantiateVisualSelectedItem() {	
		return null;
	}
	
	/// <summary>
	/// Builds the item at index pos by walking the dictionary in its enumeration order, e.g. pos 2
	/// takes the third entry; the prefab depends on the request type and is then bound to its data.
	/// Returns null when pos is past the end.
	/// </summary>
	public override GameObject InstantiateGameObjectForItem(int pos) {
		GameObject go = null;
	
		int i = 0;
		foreach(KeyValuePair<string, FBAppRequestData> kv in dicRequestData) {

			if (i == pos) {



				
				if (kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.LIFE_REQUEST) {
					go = (GameObject)Instantiate(Resources.Load("HUD/LifeRequest"));	
				}

				else if (kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.LIFE_SENT) {
					go = (GameObject)Instantiate(Resources.Load("HUD/LifeOffer"));	
				}

				else if (kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.UNLOCK2_REQUEST ||
					kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.UNLOCK3_REQUEST ||
						kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.UNLOCK4_REQUEST ||
							kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.UNLOCK5_REQUEST) {
					go = (GameObject)Instantiate(Resources.Load("HUD/WorldRequest"));
				}

				else if (kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.UNLOCK2_SENT ||
					kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.UNLOCK3_SENT ||
						kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.UNLOCK4_SENT ||
							kv.Value.GetRequestType() == FBAppRequestData.FBRequestType.UNLOCK5_SENT){
					go = (GameObject)Instantiate(Resources.Load("HUD/WorldOffer"));
				}

				go.GetComponent<FBAppRequestVisual>().SetRequestData(kv.Value);
				
			}


			i++;
		}	

		
		return go;

	}

	public override void OnItemSelect(HorizSpinItem item) {
	
	}
	
	public void InitVisualRequestFromData() {
		
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update();
	}
}
