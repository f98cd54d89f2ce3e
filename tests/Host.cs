// Test helpers: start a scene as the example does, with a fresh engine and fresh game state.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Host
{
	protected Host() { Fresh(); }

	/// <summary>A new start of the program: fresh engine and game state.</summary>
	protected static void Fresh()
	{
		Player.Reset();
		Scenes.Register();
	}

	/// <summary>Saved progress as SplashScreen would leave it, plus what the test asks for.</summary>
	protected static void Saved(int level, int lives)
	{
		PlayerPrefs.SetInt("CurrentLevel", level);
		SavedProperties.SetRemainingLife(lives);
		SavedProperties.SetAutoDateNextLife();
	}

	protected static void Load(string scene, float seconds = 0.5f)
	{
		Player.LoadFirstScene(scene);
		Player.Run(seconds);
	}

	protected static void Click(string name)
	{
		GameObject g = GameObject.Find(name);
		Assert.True(g != null, "no active object named " + name);
		Program.Press(g.transform.position.x, g.transform.position.y);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	protected static bool Active(string name) { return Player.ActiveObjects().Any(g => g.name == name); }
}
