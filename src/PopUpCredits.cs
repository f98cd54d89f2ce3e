/*
 * Credits shop popup. Buttons 0-3 start an in-app purchase for that slot, and the purchase
 * component's success or failure event grants credits and returns to the previous popup. A second
 * path parses a payment result, credits the pending amount and reports the payment to a server
 * before switching to a result popup. autoRemove makes each instance destroy itself after closing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using System;

public class PopUpCredits : PopUp
{
    private int     amountToBuy;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        gameObject.SetActive(false);
        autoRemove          = true;
		StartAppear();
        gameObject.GetComponent<ELTANIXInApp>().PurchaseSuccess += onPurchaseSuccess;
        gameObject.GetComponent<ELTANIXInApp>().PurchaseFail += onPurchaseFail;
    }

    protected override void Update()
    {
        base.Update();
    }



    void TryAddMoney(int amount, int inAppPos)
    {
        // Only the slot index is passed on; the credits granted come from the table in
        // onPurchaseSuccess.
        gameObject.GetComponent<ELTANIXInApp>().TryToBuy(inAppPos);
    }

    public override void ClickOnButton(Button _button)
    {
        switch (_button.GetId())
        {
            case -1: PopPopUp(); break;
            case 0: TryAddMoney(100, 0); break;
            case 1: TryAddMoney(300, 1); break;
            case 2: TryAddMoney(1000, 2); break;
            case 3: TryAddMoney(5000, 3); break;
        }
    }


 
    /// <summary>
    /// Posts the payment id, the status and an MD5 hash of the id plus the configured key, then
    /// switches to the pack popup.
    /// </summary>
    IEnumerator FBAddPaymentRequest(string Id, int Status)
    {

        Debug.Log("Deb:" + Id);
        WWWForm form = new WWWForm();
        form.AddField("Id", Id);
        form.AddField("Status", Status);
        string hash = FBEltanixMgr.Md5(Id + FBEltanixMgr.GetConfig().GetSecretKey());
        form.AddField("hash", hash);
        // WaitForSeconds runs on scaled time, so the time scale is 1 while polling and goes back
        // to 0 afterwards.
        Time.timeScale = 1;
        WWW web = new WWW(FBEltanixMgr.GetConfig().GetFbAddPaymentRequest(), form);


        while (!web.isDone)
        {
            yield return new WaitForSeconds(0.25f);
        }

        Time.timeScale = 0;
        SwitchPopUp("HUD/FB/MenuFBPaymentPack");

    }

    void onFBPurchaseCallback(FBResult result)
    {
        Debug.Log("Call Fab ok");
        if (result.Text != null)
        {
            Dictionary<string, object> dict = Prime31.JsonExtensions.dictionaryFromJson(result.Text);

            // A reply without a status key changes nothing.
            if (dict != null && dict.ContainsKey("status"))
            {
                // completed credits the pending amount and reports the payment with status 1;
                // initiated and any other status switch to their own popups, and all three paths
                // reset amountToBuy.
                if (dict["status"].ToString() == "completed")
                {
                    SavedProperties.AddCredits(amountToBuy);
                    amountToBuy = 0;
                    StartCoroutine(FBAddPaymentRequest(dict["payment_id"].ToString(), 1));
                
                }
                else if (dict["status"].ToString() == "initiated")
                {
                    SwitchPopUp("HUD/FB/MenuFBPaymentInitiated");
                    amountToBuy = 0;
                }
                else
                {
                    SwitchPopUp("HUD/FB/MenuFBPaymentFail");
                    amountToBuy = 0;
                }
            }
        }
        else
        {
            SwitchPopUp("HUD/FB/MenuFBPaymentFail");
            amountToBuy = 0;
        }
    }




    void onPurchaseSuccess(UnityEngine.Object o, int e)
    {
        int   amount = 0;

        // Slots 0-3 grant 100, 300, 1000 and 5000 credits; any other slot adds 0.
        switch (e)
        {
            case 0: amount = 100; break;
            case 1: amount = 300; break;
            case 2: amount = 1000; break;
            case 3: amount = 5000; break;

        }
        SavedProperties.AddCredits(amount);
        // Success and failure both end by popping back to the popup that pushed this one.
        CancelInApp();
    }
    void CancelInApp()
    {
        PopPopUp();

    }
    void onPurchaseFail(UnityEngine.Object o, int e)
    {
        CancelInApp();
    }
}
