/*
 * On start, swaps the text of any attached GUIText and TextMesh for its localised string, using
 * the current text as the key.
 */
using UnityEngine;

public class AutoLocalisation : MonoBehaviour {

	// Use this for initialization
	void Start () {

		if(gameObject.guiText != null)
		{
			gameObject.guiText.text = Localisation.GetLoc(gameObject.guiText.text);
		}

		TextMesh _tmp = gameObject.GetComponent<TextMesh>();

		if(_tmp != null)
		{
			_tmp.text = Localisation.GetLoc(_tmp.text);
		}
	
	}
}
