using UnityEngine;

// Herite du LeveleSelectManager
// Custom pour l'application current, avec le bon nombre de monde, de niveaux et les bonnes cutscenes
public class LevelSelectMgrCustom : LevelSelectManager
{	
	/// <summary>
	/// This game has 3 worlds of 25 levels each and no cutscenes.
	/// </summary>
	protected override int GetNbWorlds()
	{
		return 3;
	}
	
	protected override int GetNbLevelsInAWorld()
	{
		return 25;
	}
	
	protected override string GetCutSceneString(int level)
	{
		return null;
	}
}
