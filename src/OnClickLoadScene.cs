using UnityEngine;
using System.Collections;


// Redirige a une certaine autre scene
public class OnClickLoadScene : MonoBehaviour {
    public string sceneName;
    public bool   fadeScreen;
    private bool  startExit = false;


    // Exit level with a fade screen
    IEnumerator ExitWithFade()
    {
        // Set first so clicks during the fade are ignored.
        startExit = true;

        GameObject o = Instantiate(Resources.Load("GUIFadeScreenOff")) as GameObject;
        FadeScreen fade = o.GetComponent<FadeScreen>();
        while (!fade.isFinished())
        {
            // Polls four times a second, so the load can trail the end of the fade by up to 0.25
            // s.
            yield return new WaitForSeconds(0.25f);
        }

        Application.LoadLevel(sceneName);
    }


	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonUp(0))
        {
            // Only releases over this GUI texture count.
            if (guiTexture.HitTest(Input.mousePosition))
            {
                OnClick();
            }
        }
	}

    void OnClick()
    {
        if (startExit)
            return;
        // if asked display a fade screen before leaving
        if (fadeScreen)
        {
            StartCoroutine(ExitWithFade());
        }
        else
        {
            Application.LoadLevel(sceneName);
        }
    }
}
