/*
 * Stores an integer id and sets the label text on the assigned TextMesh.
 */
using UnityEngine;

public class Button : MonoBehaviour {

	public int id;
	public TextMesh textMesh;

	public void SetLabel(string _label)
	{
		textMesh.text = _label;
	}
	
	public void SetId(int _id)
	{
		id = _id;
	}

	public int GetId()
	{
		return id;
	}
}
