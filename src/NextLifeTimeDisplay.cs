/*
 * Counts down to the next life. Start loads the shared static target time, and each frame Update
 * subtracts the current time and formats the Minutes and Seconds parts as mm:ss, writing the
 * result to textMesh when one is assigned.
 */
using UnityEngine;

public class NextLifeTimeDisplay : MonoBehaviour {

	private string nextLifeTimeDisplay;
	public static System.DateTime dateNextLife;
	private System.TimeSpan remainingTime;

	public TextMesh textMesh;

	protected virtual void Start () {
		dateNextLife = SavedProperties.GetDateNextLife();
	}

	protected virtual void Update () {
		remainingTime = dateNextLife - System.DateTime.Now;

		string minute;

		// Single digits get a leading zero, so 4 minutes 7 seconds shows as 04:07.
		if (remainingTime.Minutes < 10)
			minute = "0" + remainingTime.Minutes.ToString();
		else
			minute = remainingTime.Minutes.ToString();

		string seconde;
		
		if (remainingTime.Seconds < 10)
			seconde = "0" + remainingTime.Seconds.ToString();
		else
			seconde = remainingTime.Seconds.ToString();

		nextLifeTimeDisplay = minute + ":" + seconde;

		if(textMesh)
			textMesh.text = nextLifeTimeDisplay;
	}

	/// <summary>
	/// Both getters return the values computed by the latest Update.
	/// </summary>
	public string GetStringNextLifeTimeDisplay()
	{
		return nextLifeTimeDisplay;
	}

	public System.TimeSpan GetNextLifeRemainingTimeSpan()
	{
		return remainingTime;
	}
}
