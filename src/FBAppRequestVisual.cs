/*
 * One selectable entry in the request spin, showing the sender's name and portrait and keeping the
 * request it stands for.
 */
using UnityEngine;


public class FBAppRequestVisual : HorizSpinItem {



	public TextMesh textMesh;
	public GameObject checkOn;
	
	
	public GameObject portrait;
	
	private FBAppRequestData appRequestData;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public override void SetSelected(bool b) {
		checkOn.SetActive(b);		
		base.SetSelected(b);
	}
	
	public FBAppRequestData GetAppRequestData() {
		return appRequestData;
	}
	
	/// <summary>
	/// The sender must already have a friend account in AccountMgr, since the lookup result is used
	/// without a null check.
	/// </summary>
	public void SetRequestData(FBAppRequestData data) {
		
		appRequestData = data;
		
		FBFriendAccount fbFriendAccount = AccountMgr.GetFriendAccount(data.GetIdFrom());
		textMesh.text = fbFriendAccount.GetName();
		
		portrait.renderer.material = fbFriendAccount.GetPortrait().GetVisual().renderer.material;
	}
	
	
	
}
