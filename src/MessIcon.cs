/*
 * Hidden icon that shows while the reported request count is above zero, and opens the requests
 * when clicked with no start menu or popup open.
 */
using UnityEngine;

public class MessIcon : MonoBehaviour {

	public TextMesh guiNbMess;

	// Use this for initialization
	void Start () {
		gameObject.SetActive (false);
		// The static subscription stays live while the icon is inactive, so it can reactivate
		// itself.
		FBEltanixMgr.RequestUpdated += OnRequestUpdated;
		LevelSelectManager.GetInstance().OnGameObjectClic += OnGameObjectClic;
	}
	
	void OnGameObjectClic (Object o, int e) {
		if (o == gameObject
		    && LevelSelectManager.GetInstance().GetSpinStartLevel() == null
		    && PopUpBase.GetCurrent() == null) {
						FBEltanixMgr.ShowRequest();
				}
	}

	void OnDestroy() {
		FBEltanixMgr.RequestUpdated -= OnRequestUpdated;
	}

	void OnRequestUpdated (Object o, int nb) {
		guiNbMess.text = nb.ToString ();
		if (nb > 0) {
						gameObject.SetActive (true);
				} else {
			gameObject.SetActive(false);
		}

	}
}
