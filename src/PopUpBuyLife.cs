/*
 * Buy-life popup that shows the player's credits and the price. Button 2 spends credits for five
 * lives or, when the player is short, pushes the credits menu; button 1 opens that menu directly.
 */
using UnityEngine;

public class PopUpBuyLife : PopUpBase
{
    public Button        buyMoney;
    public Button        buySpell;
    public int          spellCost;
    public TextMesh     textDesc;
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        buyMoney.SetLabel(string.Empty + PlayerPrefs.GetInt("Credit")); 
        buySpell.SetLabel(string.Empty + spellCost); 
         
      
		StartAppear();
    }

    protected override void Update()
    {
        base.Update();
    }
    


    void TryBuyItem()
    {
        // E.g. 120 credits and a cost of 50 leave 70 and set the remaining lives to 5.
        if (PlayerPrefs.GetInt("Credit") >= spellCost)
        {
            PlayerPrefs.SetInt("Credit", PlayerPrefs.GetInt("Credit") - spellCost);
            SavedProperties.SetRemainingLife(5);
            CloseAllPopUp();
           
        }
        else
        {
            PushPopUp("HUD/MenuCredits");
        }
    }

        public override void ClickOnButton(Button _button)
        {
            base.ClickOnButton(_button);

            switch (_button.GetId())
            {
                case -1: PopPopUp(); break;
                case 1: PushPopUp("HUD/MenuCredits"); break;
                case 2: TryBuyItem(); break;
            }
        }
    
}
