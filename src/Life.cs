using UnityEngine;
using System;

/// <summary>
/// Life counter showing a full label at 5 lives, otherwise a countdown to the next life.
/// </summary>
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

		if (nbLife == 5) {
						this.DisplayFull ();
						return;
				}

		if (guiTimeLife != null)
						guiTimeLife.text = GetStringNextLifeTimeDisplay ();

		TimeSpan ts1 = new TimeSpan (0, 0, 0);
		TimeSpan ts2 = GetNextLifeRemainingTimeSpan();
		
		// After the countdown passes, one life is granted plus one per further 180 s; 400 s late
		// gives 3.
		if(ts2 < ts1) {
			double nbSecPass = (DateTime.Now - dateNextLife).TotalSeconds;
			int nbTimeAdjust = (int)(nbSecPass / 180 + 1);

			SavedProperties.SetRemainingLife(SavedProperties.GetRemainingLife() + nbTimeAdjust);

			// The next deadline keeps the partial period; 400 s late gives 180 - 40 = 140 s.
			if (SavedProperties.GetRemainingLife() < 5)
				SavedProperties.SetDateNextLife(DateTime.Now.AddSeconds(180 - (nbSecPass % 180)));
			
			if (guiNbLife != null)
				guiNbLife.text = "" + SavedProperties.GetRemainingLife();
			if (nbLifeTextMesh != null)
				nbLifeTextMesh.text = "" + SavedProperties.GetRemainingLife();

			Debug.Log ("Ajout de " + nbTimeAdjust);
			
			dateNextLife = SavedProperties.GetDateNextLife();
		}
	}
}
