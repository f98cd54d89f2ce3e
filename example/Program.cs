// The start: does the host's part. It starts the game server stand-in on a free loopback port, points
// GAME_SERVER_URL at it, registers the scenes, loads "SplashScreen" and runs the player's commands from
// standard input: click NAME, tap X Y, drag X1 Y1 X2 Y2, scroll N, wait SECONDS, key escape, show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		var server = new GameServer.Server(new FBEltanixMgrConfigCustom().GetSecretKey());
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		Player.Reset();
		Scenes.Register();
		Player.NamePrefsFile("playerprefs.json");
		Player.LoadFirstScene("SplashScreen");
		Player.Frame();
		for (string line; (line = Console.ReadLine()) != null;)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			float[] n = words.Skip(1).Select(w => { float f; return float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f; }).ToArray();
			switch (words[0])
			{
				case "click":
					GameObject target = GameObject.Find(string.Join(" ", words.Skip(1)));
					if (target == null) Console.WriteLine("No active object named " + string.Join(" ", words.Skip(1)));
					else Press(target.transform.position.x, target.transform.position.y);
					break;
				case "tap": Press(n[0], n[1]); break;
				case "drag": Drag(n[0], n[1], n[2], n[3]); break;
				case "scroll":
					for (int i = 0; i < Math.Abs((int)n[0]); i++) { Player.SetWheel(Math.Sign(n[0]) * 0.1f); Player.Frame(); }
					break;
				case "wait": Player.Run(n[0]); break;
				case "key":
					Player.SetKey(KeyCode.Escape, true);
					Player.Frame();
					Player.SetKey(KeyCode.Escape, false);
					break;
				case "show": Show(); break;
				default: Console.WriteLine("Unknown command: " + words[0]); break;
			}
		}
		server.Dispose();
	}

	/// <summary>Presses and releases the mouse over a world point.</summary>
	public static void Press(float x, float y)
	{
		Player.SetMouse(Player.WorldToScreen(x, y));
		Player.SetButton(true);
		Player.Frame();
		Player.SetButton(false);
		Player.Frame();
	}

	/// <summary>Presses at the first world point, moves to the second over half a second, releases.</summary>
	public static void Drag(float x1, float y1, float x2, float y2)
	{
		Vector3 from = Player.WorldToScreen(x1, y1), to = Player.WorldToScreen(x2, y2);
		Player.SetMouse(from);
		Player.SetButton(true);
		for (int i = 0; i <= 30; i++)
		{
			Player.SetMouse(from + (to - from) * (i / 30f));
			Player.Frame();
		}
		Player.SetButton(false);
		Player.Frame();
	}

	static void Show()
	{
		Console.WriteLine("Scene " + Application.loadedLevelName);
		foreach (GameObject g in Player.ActiveObjects())
		{
			string text = g.GetComponent<TextMesh>() != null ? " \"" + g.GetComponent<TextMesh>().text + "\""
				: g.guiText != null ? " \"" + g.guiText.text + "\"" : "";
			Console.WriteLine("  " + g.name + " " + g.transform.position + text);
		}
	}
}
