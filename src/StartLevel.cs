/*
 * Level start panel that shows numLevel as its title. It listens for LevelSelectManager clicks:
 * close dismisses it unless it is animating, and confirm asks the manager to load the level.
 */
using UnityEngine;

public class StartLevel : FullWidthSpin {

	public GameObject closeButton;
	public GameObject confirmButton;

	public GameObject bg;

	public TextMesh titleText;

	public int numLevel;


	public override void Start()
	{
		base.Start();

		LevelSelectManager.GetInstance().OnGameObjectClic += OnGameObjectClic;
		titleText.text = numLevel.ToString();
	}

	void OnGameObjectClic(Object o, int e)
	{
		if((GameObject)o == closeButton && !isAppearing && !isDisapearing)
		{
			Dismiss();
		}
		else if((GameObject)o == confirmButton)
		{
			LevelSelectManager.GetInstance().TryToLoadLevel(numLevel);
		}
	}
}
