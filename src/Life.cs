/*
 * Shows the remaining lives and the time to the next one each frame, or FULL at the maximum. Once
 * the next-life time has passed, it credits every life earned since then and saves the next
 * deadline.
 */
using UnityEngine;
using System;

public class Life : NextLifeTimeDisplay {

	public GUIText guiNbLife;
	public GUIText guiTimeLife;
	public TextMesh nbLifeTextMesh;

	// Use this for initialization
	protected override void Start () {
		base.Start ();

		if (guiNbLife != null)
			guiNbLife.text = SavedProperties.GetRemainingLife().ToString();

		if (nbLifeTextMesh != null)
			nbLifeTextMesh.text = SavedProperties.GetRemainingLife().ToString();

	}
	
	void DisplayFull () {
		if (guiTimeLife != null)
						guiTimeLife.text = "FULL";
		if (textMesh != null)
			textMesh.text = "FULL";
	}

	// Update is called once per frame
	protected override void Update () {
		base.Update ();
		int nbLife = SavedProperties.GetRemainingLife ();
		if (guiNbLife != null)
						guiNbLife.text = "" + nbLife;

		if (nbLifeTextMesh != null)
			nbLifeTextMesh.text = "" + nbLife;

		if (nbLife == SavedProperties.MAX_NB_LIFE) {
						this.DisplayFull ();
						return;
				}

		if (guiTimeLife != null)
						guiTimeLife.text = GetStringNextLifeTimeDisplay ();

		TimeSpan ts1 = new TimeSpan (0, 0, 0);
		TimeSpan ts2 = GetNextLifeRemainingTimeSpan();
		
		if(ts2 < ts1) {
			double nbSecPass = (DateTime.Now - dateNextLife).TotalSeconds;
			// One life for the deadline itself plus one per full period after it: with a 1200 s
			// period and 1500 s past, 2 lives are added, and if still below the maximum the next
			// comes in 1200 − 300 = 900 s.
			int nbTimeAdjust = (int)(nbSecPass / SavedProperties.SECONDS_BEFORE_EARNING_LIFE + 1);

			SavedProperties.SetRemainingLife(SavedProperties.GetRemainingLife() + nbTimeAdjust);

			if (SavedProperties.GetRemainingLife() < SavedProperties.MAX_NB_LIFE)
				SavedProperties.SetDateNextLife(DateTime.Now.AddSeconds(SavedProperties.SECONDS_BEFORE_EARNING_LIFE - (nbSecPass % SavedProperties.SECONDS_BEFORE_EARNING_LIFE)));
			
			if (guiNbLife != null)
				guiNbLife.text = "" + SavedProperties.GetRemainingLife();
			if (nbLifeTextMesh != null)
				nbLifeTextMesh.text = "" + SavedProperties.GetRemainingLife();

			Debug.Log ("Ajout de " + nbTimeAdjust);
			
			// Reloads the cached deadline so the next frame counts down from the saved one.
			dateNextLife = SavedProperties.GetDateNextLife();
		}
	}
}
