/*
 * Creates the in-game menu panel from a resource and toggles it on click. The panel is held in a
 * static field so isVisible can be queried from anywhere; it returns false before Start has run.
 */
using UnityEngine;

public class MenuInGame : MonoBehaviour
{
	static private PopUp popUp;

	void Start () {
		GameObject popUpGameObject = (GameObject)Instantiate(Resources.Load("HUD/MenuInGame"));
		popUp = popUpGameObject.GetComponent<PopUp>();
		
	}

	static public bool isVisible() {
		if (popUp == null)
			return false;
		return popUp.IsVisible();
	}

	public void OnClick () {
		// A visible menu closes with its popup history cleared, and a hidden one slides in.
		if (popUp.IsVisible()) {
			popUp.CloseAllPopUp();
		}
		else {
			popUp.StartAppear();
		}

	}

	void Update () {
	
	}
}
