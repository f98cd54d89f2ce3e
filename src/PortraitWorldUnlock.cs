/*
 * Shows which friends have voted to unlock world PopUpUnlockWorld.numWorld. Nothing is shown when
 * the world is unlocked or there is no connection, one friend portrait for VOTE_1 and two for
 * VOTE_2, each using the material of that friend's existing portrait.
 */
using UnityEngine;

public class PortraitWorldUnlock : MonoBehaviour
{
    public GameObject   Bg;
    public GameObject   portrait1;
    public GameObject   portrait2;
    public GameObject   portrait3;

    // Use this for initialization
    void Start()
    {
        // Other states leave the portraits as authored.
        if (SavedProperties.GetUnlockWorld(PopUpUnlockWorld.numWorld) == SavedProperties.WorldState.UNLOCK
            || FBEltanixMgr.isConnected() == false)
        {
            portrait1.SetActive(false);
            portrait2.SetActive(false);
            portrait3.SetActive(false);
            Bg.SetActive(false);
        }
        else if (SavedProperties.GetUnlockWorld(PopUpUnlockWorld.numWorld) == SavedProperties.WorldState.VOTE_1)
        {
            SetMaterial(portrait1, 0);
        }
        else if (SavedProperties.GetUnlockWorld(PopUpUnlockWorld.numWorld) == SavedProperties.WorldState.VOTE_2)
        {
            SetMaterial(portrait1, 0);
            SetMaterial(portrait2, 1);
        }
    }


    
        void SetMaterial(GameObject portrait, int pos)
        {
            // pos selects the stored voter id; an unknown account only logs, and a missing
            // portrait or visual leaves the material unchanged.
            FBFriendAccount account = AccountMgr.GetFriendAccount(SavedProperties.GetIdWorldUnlock(PopUpUnlockWorld.numWorld, pos));

            if (account == null)
            {
                Debug.Log("FB Unlock Account Did not exist");
                return;
            }

            if (account.GetPortrait() != null && account.GetPortrait().GetVisual() != null)
                portrait.renderer.material = account.GetPortrait().GetVisual().renderer.material;

        } 
  
}
