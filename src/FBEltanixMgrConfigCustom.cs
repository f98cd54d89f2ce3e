/*
 * Supplies server endpoints and the secret key to the base config by overriding its getters. Every
 * URL is the shared prefix plus a fixed path suffix, so changing the prefix moves every endpoint
 * at once.
 */
using UnityEngine;

public class FBEltanixMgrConfigCustom : FBEltanixMgrConfig {
    /// <summary>
    /// Read once, when the class is first used. The environment value takes priority over the
    /// built-in fallback. It must end with a slash, because the suffixes are appended with no
    /// separator.
    /// </summary>
    private static readonly string URLPrefix = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://www.game-server.example/games/bombzombies/";
    
    public FBEltanixMgrConfigCustom(){
    }
    
    /// <summary>
    /// Reads the key from the GAME_SECRET_KEY setting; unset, the placeholder stays.
    /// </summary>
    public override string GetSecretKey()
    {
        return System.Environment.GetEnvironmentVariable("GAME_SECRET_KEY") ?? "YOUR_SECRET_KEY";
    }
    
    public override string GetDetailedDataRequestURL()
    {
        return URLPrefix + "get_detailed_data.php";
    }
    
    public override string GetProgressRequestURL()
    {
        return URLPrefix + "get_progress.php";
    }
    
    public override string GetSetProgressRequestURL()
    {
        return URLPrefix + "set_progress.php";
    }
    
    public override string GetRecordRequestURL()
    {
        return URLPrefix + "get_record.php";
    }
    
    public override string GetSetRecordRequestURL()
    {
        return URLPrefix + "set_record.php";
    }
    
    public override string GetAddProfileRequestURL()
    {
        return URLPrefix + "add_profile.php";
    }
    
    public override string GetDefaultAvatarURL()
    {
        return URLPrefix + "facebook/avatar.png";
    }
	
	public override string GetFbInAppPack()
	{
		return URLPrefix + "facebook/fb_inapp_pack";
	}
	
	public override string GetFbInAppWorld()
	{
		return URLPrefix + "facebook/fb_inapp_world";
	}
	
	public override string GetFbAddPaymentRequest()
	{
		return URLPrefix + "facebook/update_payment.php";
	}
	
	public override string GetFbRTUActionRequest()
	{
		return URLPrefix + "facebook/get_rtu_action.php";
	}
}
