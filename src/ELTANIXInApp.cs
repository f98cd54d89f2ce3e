using UnityEngine;
using System;

/// <summary>
/// Receives the product id passed by RestoreTransactions.
/// </summary>
public delegate void InAppHandler(string str);


// Lance avec ELTANIXInAppMgr


// Le mettre dans un object ne devant jamais disparaitre (un objet undestroyable)
public class ELTANIXInApp : MonoBehaviour {
  
	public string[] iosProductIds;
	public string[] androidSkus;  //android link using skus and ignoring productIds

	public bool bConsumable;

    private FadeScreen fadeBuy = null;

	public event EventHandler PurchaseSuccess;

	public event EventHandler PurchaseFail;

	public event InAppHandler RestoreSuccess;

    /// <summary>
    /// Index of the product being bought; -1 means nothing is pending, and TryToBuy(int) ignores
    /// requests otherwise.
    /// </summary>
    int posToBuy = -1;

	// Use this for initialization
	void  Start () {

		// Set your billing Key 
		// Supplied on the Google Play / Developer Console.
		// (NOTE: This is just an example of a setting my own key. 
		// You will need to set your own Billing key
		// after setting the value to the GoogleIABManager instance.)
		string key = "your public key from the Android developer portal here";

		key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

		//Initialize the Google Play / Apple's StoreKit
		IAP.init (key);

	
		// Overrides the inspector value, so every purchase takes the consumable path.
		bConsumable = true;

		// Subscribe for purchase cancelation. 
		// fail callback for androids will only get called if we cancel before purchase 
		GoogleIABManager.consumePurchaseFailedEvent += cancelInApp;
		GoogleIABManager.purchaseFailedEvent += cancelInApp;
	}

	/// <summary>
	/// Unsubscribing stops the static Google events from calling this destroyed component.
	/// </summary>
	void  OnDestroy (){
		GoogleIABManager.consumePurchaseFailedEvent -= cancelInApp;
		GoogleIABManager.purchaseFailedEvent -= cancelInApp;
	}

  	public void RestoreTransactions() {
        CreateVisualInProcessEffect();
        // RestoreSuccess fires with each product id the callback receives.
        IAP.restoreCompletedTransactions( productId =>
        {
            if (RestoreSuccess != null)
                RestoreSuccess(productId);
        });
   	}

    void TryToBuyConsumable(string iOsId, string AndroidId)
    {
        string productId = AndroidId;

        Debug.Log("Try To Buy Consumable");
        IAP.purchaseConsumableProduct(productId, didSucceed =>
        {
            Debug.Log("purchasing product " + productId + " result: " + didSucceed);
            if (didSucceed && PurchaseSuccess != null)
            {
                DestroyVisualInProcessEffect();
                PurchaseSuccess(null, posToBuy);
                posToBuy = -1;
            }

            // Failure goes through cancelInApp, which removes the fade, raises PurchaseFail and
            // resets posToBuy.
            if (!didSucceed)
               cancelInApp("purchase failed");
        
        });
    }

    void TryToBuyNonConsumable(string iOsId, string AndroidId)
    {
        string productId = AndroidId;

        IAP.purchaseNonconsumableProduct(productId, didSucceed =>
        {
            Debug.Log("purchasing product " + productId + " result: " + didSucceed);
            if (didSucceed && PurchaseSuccess != null)
            {
                PurchaseSuccess(null, posToBuy);
                posToBuy = -1;
                DestroyVisualInProcessEffect();
            }

            if (!didSucceed)
                cancelInApp("purchase failed");

        });
    }

    void CreateVisualInProcessEffect()
    {
        Debug.Log("Create Visaul Effect");
        // The prefab is loaded from Resources and must carry a FadeScreen component.
        GameObject o = Instantiate(Resources.Load("GUIFadeScreenOff")) as GameObject;
        fadeBuy = o.GetComponent<FadeScreen>();
        fadeBuy.SetAlphaGoal(0.3f);
    }

	/// <summary>
	/// A purchase or restore counts as in process while the fade object exists.
	/// </summary>
	public bool isInProcess()
    {
        if (fadeBuy == null)
            return false;
        return true;         
    }
    
    void DestroyVisualInProcessEffect()
    {
        if (fadeBuy != null)
            Destroy(fadeBuy.gameObject);
    }



	/// <summary>
	/// posToBuy indexes both arrays, so they need matching lengths.
	/// </summary>
	void TryToBuy () {
		
		if (bConsumable) 
		{
            TryToBuyConsumable(iosProductIds[posToBuy], androidSkus[posToBuy]);
		} 
        else 
        {
            TryToBuyNonConsumable(iosProductIds[posToBuy], androidSkus[posToBuy]);
        }
	}
    
    public void TryToBuy(int pos)
    {
        // A second request is ignored while one is pending.
        if (posToBuy != -1)
            return;

        CreateVisualInProcessEffect();

        posToBuy = pos;
        // Product data for both platforms is fetched first; a null list aborts the purchase.
        IAP.requestProductData(iosProductIds, androidSkus, productList =>
        {
            if (productList == null)
                cancelInApp("request Product Fail");
            else
                TryToBuy();
        });
    }

    void cancelRestoreApp(string error)
    {
        Debug.Log("Restore App Error : " + error);
        DestroyVisualInProcessEffect();
    }

    void cancelInApp(string error) 
    {
        DestroyVisualInProcessEffect();
        Debug.Log("Transaction Failed: " + error);

        // The event fires only when a purchase was pending, so failures with nothing pending stay
        // silent.
        if (PurchaseFail != null && posToBuy != -1)
            PurchaseFail(null, posToBuy);

        posToBuy = -1;
    }
}
