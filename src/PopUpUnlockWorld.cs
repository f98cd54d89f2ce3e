/*
 * World-unlock popup for the world number in the static numWorld. Button 1 buys the matching
 * in-app slot, button 2 sends a world-unlock request through FBAppRequestData, and a successful
 * purchase marks the world bought. A payment-result handler does the same on completed and reports
 * the payment before switching to a result popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Prime31;

public class PopUpUnlockWorld : PopUpBase
{
    /// <summary>
    /// Static, so it is shared with PortraitWorldUnlock, which reads it to choose its world.
    /// </summary>
    public static int numWorld;
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        StartAppear();

        gameObject.GetComponent<ELTANIXInApp>().PurchaseSuccess += onPurchaseSuccess;
        gameObject.GetComponent<ELTANIXInApp>().PurchaseFail += onPurchaseFail;
    }

    protected override void Update()
    {
        base.Update();
    }


    private void TryUnlockWorld()
    {
        int world;

        // Worlds 2-5 map to purchase slots 0-3, so world 3 buys slot 1; any other world does
        // nothing.
        switch (numWorld)
        { 
            case 2: world = 0; break;
            case 3: world = 1; break;
            case 4: world = 2; break;
            case 5: world = 3; break;
            default: return;
        }
        gameObject.GetComponent<ELTANIXInApp>().TryToBuy(world);
    }

    public override void ClickOnButton(Button _button)
    {
        base.ClickOnButton(_button);
        switch (_button.GetId())
        {
            case 1: TryUnlockWorld(); break;
            case 2: FBAppRequestData.RequestWorldUnlock(numWorld); break;
        }
    }

    IEnumerator FBAddPaymentRequest(string Id, int Status)
    {

        Debug.Log("Deb:" + Id);
        WWWForm form = new WWWForm();
        form.AddField("Id", Id);
        form.AddField("Status", Status);
        string hash = FBEltanixMgr.Md5(Id + FBEltanixMgr.GetConfig().GetSecretKey());
        form.AddField("hash", hash);
        // The time scale is 1 while polling because WaitForSeconds does not advance at 0.
        Time.timeScale = 1;
        WWW web = new WWW(FBEltanixMgr.GetConfig().GetFbAddPaymentRequest(), form);


        while (!web.isDone)
        {
            yield return new WaitForSeconds(0.25f);
        }

        Time.timeScale = 0;
        SwitchPopUp("HUD/FB/MenuFBPaymentWorld");

    }

    void onFBPurchaseCallback(FBResult result)
    {
        Debug.Log("Call Fab ok");
        if (result.Text != null)
        {
            Dictionary<string, object> dict = Prime31.JsonExtensions.dictionaryFromJson(result.Text);

            // completed marks the world bought and reports the payment with status 1; initiated
            // and other statuses switch to their own popups, and a reply without a status does
            // nothing.
            if (dict != null && dict.ContainsKey("status"))
            {
                if (dict["status"].ToString() == "completed")
                {
                    SavedProperties.SetWorldBought(numWorld);
                    StartCoroutine(FBAddPaymentRequest(dict["payment_id"].ToString(), 1));
                }
                else if (dict["status"].ToString() == "initiated")
                {
                    SwitchPopUp("HUD/FB/MenuFBPaymentInitiated");
                }
                else
                {
                    SwitchPopUp("HUD/FB/MenuFBPaymentFail");
                }
            }
        }
        else
        {
            SwitchPopUp("HUD/FB/MenuFBPaymentFail");
        }
    }


    void onPurchaseSuccess(UnityEngine.Object o, int e)
    {
        // The slot index e is ignored; numWorld decides which world is marked.
        SavedProperties.SetWorldBought(numWorld);
        CancelInApp();
    }
    /// <summary>
    /// Both purchase outcomes end by popping back to the previous popup.
    /// </summary>
    void CancelInApp()
    {
        PopPopUp();
    }
    void onPurchaseFail(UnityEngine.Object o, int e)
    {
        CancelInApp();
    }
}
