/*
 * On start, reads the stored NoAds setting and clears the process-wide first-start flag.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{

    static bool bFirst = true;

    // Use this for initialization
    void Start()
    {
        int iAd = PlayerPrefs.GetInt("NoAds");
        if (iAd == 0 && bFirst)
        {
        }
        bFirst = false;
    }
}
