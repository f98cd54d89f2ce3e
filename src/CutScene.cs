/*
 * Cut scene that fades in, then on the first mouse release fades out and loads the level given by
 * nextLevelToLoad.
 */
using UnityEngine;
using System.Collections;

public class CutScene : MonoBehaviour {

	public static int nextLevelToLoad = 1;
	private bool isLoading;

	// Use this for initialization
	void Start () {
	
		isLoading = false;
		Instantiate(Resources.Load("FadeScreenOn"));
	}
	
	// Update is called once per frame
	void Update () {
		// isLoading makes later clicks do nothing, so only one fade-and-load runs.
		if (Input.GetMouseButtonUp(0) && !isLoading) {

			isLoading = true;
			
			StartCoroutine(FadeAndLoad());
	
		}
	
	}

	IEnumerator FadeAndLoad() {

		FadeScreen fs = ((GameObject)Instantiate(Resources.Load("FadeScreenOff"))).
			GetComponent<FadeScreen>();

		// Polls every 0.25 s until the fade-out reports finished.
		while(!fs.isFinished()) {
			yield return new WaitForSeconds(0.25f);	
		}


		Application.LoadLevel(LevelSelectManager.GetStringLevel(nextLevelToLoad));
	}

}
