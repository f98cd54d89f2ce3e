/*
 * Life popup that appears on start: button 1 pushes the buy-life popup, button 2 calls
 * FBAppRequestData.RequestLife, and the base class handles -1 as back.
 */
using UnityEngine;

public class PopUpLife : PopUpBase
{
	// Use this for initialization
	protected override void Start () {
        base.Start();

		StartAppear();
	}


	protected override void Update () {
		base.Update();
	}

    public override void ClickOnButton(Button _button)
    {
        base.ClickOnButton(_button);

        switch (_button.GetId())
        {
            case 1: PushPopUp("HUD/MenuBuyLife"); break;
            case 2: FBAppRequestData.RequestLife(); break;
        }
    }
}
