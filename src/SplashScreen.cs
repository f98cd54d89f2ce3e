/*
 * Runs the splash scene. It instantiates a fade-in overlay, starts Facebook init, caps the frame
 * rate at 60 and seeds first-launch data. Once the overlay object no longer exists, Update starts
 * FadeMgr once. FadeMgr waits 1.5 s, plays a fade-out and loads TitleScreen when that fade
 * finishes.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;
using Facebook;

public class SplashScreen : MonoBehaviour {

    void Start()
    {
        fadeObject = (GameObject)Instantiate(Resources.Load("GUIFadeScreenOn"));
        fadeOffStart = false;

        FB.Init(FBEltanixMgr.OnFBInitOnly);

        Application.targetFrameRate = 60;

        // GetInt returns 0 for a missing key, so this detects a first launch and sets level 1 with
        // full lives.
        if (PlayerPrefs.GetInt("CurrentLevel") == 0)
        {
            PlayerPrefs.SetInt("CurrentLevel", 1);
            SavedProperties.SetRemainingLife(SavedProperties.MAX_NB_LIFE);
            SavedProperties.SetAutoDateNextLife();
        }
    }

    IEnumerator injectJava()
    {
        WWW www = new WWW("https://www.game-studio.example/games/zombiesfest/Facebook/iframe_inject.html");

        while (!www.isDone)
            yield return new WaitForSeconds(0.25f);
        Application.ExternalEval(www.text);
    }

    IEnumerator FadeMgr()
    {
        yield return new WaitForSeconds(1.5f);
        GameObject _fadeObject = (GameObject)Instantiate(Resources.Load("GUIFadeScreenOff"));
        FadeScreen _fadeScript = _fadeObject.GetComponent<FadeScreen>();

        // Polls the fade every 0.25 s before changing scene.
        while (!_fadeScript.isFinished())
            yield return new WaitForSeconds(0.25f);
        Application.LoadLevel("TitleScreen");
    }
	
	// Update is called once per frame
	void Update () {
        // fadeOffStart ensures the coroutine starts only once.
        if (fadeObject == null && !fadeOffStart)
        {
            fadeOffStart = true;
            StartCoroutine(FadeMgr());
        }
	}

    GameObject fadeObject;
    bool fadeOffStart;
}
