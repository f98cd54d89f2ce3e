using UnityEngine;

// Herite du SpinPlayerScore du framework ( affichage du leaderboard end game) 
//Les gens qui ont les meilleurs temps sont les premiers
//Affichage en secondes avec 2 chiffres après la virgule
public class SpinPlayerScoreCustom : SpinPlayerScore {
					
	protected override void Start() {
		// Lower scores rank first, since a lower score is a faster time.
		greaterFirst=false;
		base.Start();
    }
	
	protected override string GetStringToDisplayFromScore( int _score)
	{
		// Scores are in hundredths of a second. For example, 1034 displays as "10.34 sec".
		float time = _score;
		time = time/100;
		return time.ToString("F2") + " sec";
	}
}
