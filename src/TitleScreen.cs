/*
 * Title scene. It fits the background to the camera and syncs the Facebook button label with the
 * saved login state. Each frame it raycasts on mouse release to dispatch clicks. Start fades out
 * and loads LevelSelect. The Facebook button either disconnects or connects, relabelling once a
 * linked session opens.
 */
using UnityEngine;
using System.Collections;
using Facebook;

public class TitleScreen : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Width reduces to 2 × size × aspect, the full view width. Height is that width divided by
		// 0.563, so it matches the view height only at that aspect.
		bgTitleScreen.transform.localScale = new Vector3 (Camera.main.orthographicSize * 2f * CamUtils.GetRatioScale() * 0.563f, Camera.main.orthographicSize * 2f * CamUtils.GetRatioScale(), 1f);
		bgTitleScreen.transform.position = new Vector3 (Camera.main.transform.position.x, Camera.main.transform.position.y, bgTitleScreen.transform.position.z);

		// An existing Facebook session marks the player as using Facebook.
		if(FB.IsLoggedIn && !SavedProperties.isPlayerUsingFacebook())
		{
			SavedProperties.SetPlayerUsingFacebook(true);
		}

		if(SavedProperties.isPlayerUsingFacebook() && FBEltanixMgr.isFacebookLinked())
		{
			buttonFB.textMesh.text = Localisation.GetLoc("FACEBOOK_UNCONNECT");
		}

		// The restore-purchases button is removed on every start.
		Destroy(buttonRestoreInApp.gameObject);
	}

	IEnumerator LoadLevelSelect()
	{
		// Clearing buttonStart stops later clicks from matching it, so the scene load starts only
		// once.
		buttonStart = null;

		FadeScreen _fadeScreen = ((GameObject)Instantiate(Resources.Load("FadeScreenOff"))).GetComponent<FadeScreen>();

		while(!_fadeScreen.isFinished())
			yield return new WaitForSeconds(0.25f);
		Application.LoadLevel("LevelSelect");
	}
		
	void FBButtonMgr()
	{
		if(SavedProperties.isPlayerUsingFacebook() && FBEltanixMgr.isFacebookLinked())
		{
			// The label is reset before disconnecting.
			buttonFB.textMesh.text = Localisation.GetLoc("FACEBOOK_CONNECT");
			FBEltanixMgr.DisconnectToFacebook();
		}
		else
		{
			FBEltanixMgr.ConnectToFacebook(onSessionOpen);
		}
	}

	void TryToStart()
	{
		StartCoroutine(LoadLevelSelect());
	}

	void CheckButtonClick()
	{
		// Only the first collider under the pointer is tested, and only Start and Facebook buttons
		// act.
		if(Input.GetMouseButtonUp(0))
		{
			RaycastHit hit = new RaycastHit();
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit))
			{
				Button tempButton =  hit.transform.gameObject.GetComponent<Button>();
				if(tempButton != null)
				{
					Debug.Log("CLICK!!");
					if(tempButton == buttonStart)
					{
						TryToStart();
					}
					else if(tempButton == buttonFB)
					{
						FBButtonMgr();
					}
				}
			}
		}
	}
		
	void SetFBConnected()
	{
		buttonFB.textMesh.text = Localisation.GetLoc("FACEBOOK_UNCONNECT");
		SavedProperties.SetPlayerUsingFacebook(true);
	}

	/// <summary>
	/// Matches product ids by substring, checking worlds 2 to 5 in order; the first match wins and
	/// other ids are ignored.
	/// </summary>
	void onRestoreSuccess(string id)
	{
		if(id.Contains("world_2"))
		{
			SavedProperties.SetWorldBought(2);
		}
		else if(id.Contains("world_3"))
		{
			SavedProperties.SetWorldBought(3);
		}
		else if(id.Contains("world_4"))
		{
			SavedProperties.SetWorldBought(4);
		}
		else if(id.Contains("world_5"))
		{
			SavedProperties.SetWorldBought(5);
		}
	}

	/// <summary>
	/// The label changes only if the callback finds the account linked.
	/// </summary>
	void onSessionOpen(FBResult result){
		if(FBEltanixMgr.isFacebookLinked())
		{
			SetFBConnected();
		}
	}

	// Update is called once per frame
	void Update () {
	
		CheckButtonClick();
	}

	public GameObject bgTitleScreen;

	public Button buttonStart;
	public Button buttonFB;

	public Button buttonRestoreInApp;

	public ELTANIXInApp eltanixInApp;
}
