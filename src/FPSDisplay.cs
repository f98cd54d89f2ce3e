using UnityEngine;

/// <summary>
/// Shows average frames per second over half-second windows in the attached GUIText.
/// </summary>
public class FPSDisplay : MonoBehaviour {
	
	float accum	= 0;
	int		frames  = 0;
	float	timeleft= 0;
	float 	updateInterval = 0.5f;
	
	void  Start ()
	{
		// Without a GUIText there is nowhere to write, so the component disables itself.
		if( !(guiText))
		{	print ("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
		timeleft = updateInterval;  
	}
	
	void  Update (){
		timeleft -= Time.deltaTime;
		// Dividing timeScale by deltaTime gives a per-frame rate that drops to zero while the game
		// is paused.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			guiText.text = "" + (accum/frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
