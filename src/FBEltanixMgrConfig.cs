/*
 * Abstract source of per-deployment settings: a key that account requests combine with the player
 * id to sign their forms, the endpoint URLs those requests post to, a default avatar URL and
 * payment entries.
 */
using UnityEngine;

public abstract class FBEltanixMgrConfig
{

	public abstract string GetSecretKey();
	public abstract string GetDetailedDataRequestURL();
    public abstract string GetProgressRequestURL();
    public abstract string GetSetProgressRequestURL();

	public abstract string GetRecordRequestURL();
	public abstract string GetSetRecordRequestURL();

	public abstract string GetAddProfileRequestURL();
    public abstract string GetDefaultAvatarURL();

    public abstract string GetFbInAppPack();
    public abstract string GetFbInAppWorld();
    public abstract string GetFbAddPaymentRequest();
    public abstract string GetFbRTUActionRequest();

}
