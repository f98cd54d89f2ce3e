/*
 * Panel around the request spin: it routes clicks reported by LevelSelectManager to close,
 * select-all or confirm actions and passes incoming request data to the spin.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AppRequest : FullWidthSpin {
	
	public GameObject closeButton;
	public GameObject confirmButton;
	public GameObject selectAllButton;

	public GameObject bg;
	

	// Use this for initialization
	public override void Start () {
		base.Start();

		LevelSelectManager.GetInstance().OnGameObjectClic += new EventHandler (OnGameObjectClic);	
	}

	void OnGameObjectClic(UnityEngine.Object o, int e) {
		// Closing is ignored while the panel is still animating in or out.
		if ((GameObject)o == closeButton && (!isAppearing && !isDisapearing)) {
			Dismiss();	
		}
		else if ((GameObject)o == selectAllButton) {
			spin.SelectAll();	
		}
		else if ((GameObject)o == confirmButton) {
			StartCoroutine(((AppRequestSpin)spin).SendAllRequests());
		}
	}

	public void InitRequest(Dictionary<string, FBAppRequestData> dic) {
		
		// A null dictionary leaves the spin untouched.
		if (dic == null) {
			return;	
		}
		
		((AppRequestSpin)spin).InitRequest(dic);
		
	}
}
