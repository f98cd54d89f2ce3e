/*
 * Static helpers built on screen aspect and the main orthographic camera. GetRatioScale divides
 * aspect by 0.563, so 1080x1920 gives 0.5625/0.563 ≈ 0.999.
 */
using UnityEngine;

public class CamUtils
{
	public static float GetRatio()
	{
		return (float)Screen.width / (float)Screen.height;
	}
	
	public static float GetRatioScale()
	{
		return (float)Screen.width / (float)Screen.height / 0.563f;
	}
	
	public static float GetCameraWidth()
	{
		return Camera.main.orthographicSize * GetRatio();
	}
	
	public static float GetCameraHeight()
	{
		return Camera.main.orthographicSize;
	}
}
