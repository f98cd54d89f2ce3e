// Stand-in for the Unity engine's services: time, input, screen, application, physics queries, saved
// preferences, resources, logging and WWW (real HTTP). Host-side control of all of it is in Player.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		internal const float step = 1f / 60f;
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		internal static float time;
	}

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		internal static bool held, wasHeld;
		internal static float wheel;
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 is known here; buttons 1 and 2, right and middle in Unity, always give
		/// false.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? wheel : 0f; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public enum SystemLanguage { English, French }

	public static class Application
	{
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; }
		public static SystemLanguage systemLanguage
		{
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English; }
		}
		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { Player.pendingLevel = name; }
		/// <summary>There is no browser page around the game here: the script is logged, not run.</summary>
		public static void ExternalEval(string script) { Debug.Log("ExternalEval: " + script); }
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		/// <summary>Rays run along +z: the hit is the nearest enabled collider in front of the origin that holds its x, y.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			// ray.direction is ignored, unlike Unity, which casts along it.
			hitInfo = new RaycastHit();
			foreach (Collider c in Player.Colliders())
			{
				float z = c.transform.position.z;
				if (z < ray.origin.z || !c.Contains(ray.origin.x, ray.origin.y)) continue;
				if (hitInfo.collider == null || z < hitInfo.point.z)
					hitInfo = new RaycastHit { collider = c, point = new Vector3(ray.origin.x, ray.origin.y, z) };
			}
			return hitInfo.collider != null;
		}
	}

	/// <summary>Kept in memory and written to the file the host names.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		internal static string file;
		public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		/// <summary>
		/// Each set writes the file at once, while Unity writes on quit or on PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value) { values[key] = value; Write(); }
		public static void SetString(string key, string value) { values[key] = value; Write(); }
		static void Write() { if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(values)); }
		internal static void Read(string path)
		{
			file = path;
			values = new Dictionary<string, object>();
			if (!File.Exists(path)) return;
			foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
				values[kv.Key] = kv.Value.ValueKind == JsonValueKind.Number ? (object)kv.Value.GetInt32() : kv.Value.GetString();
		}
	}

	/// <summary>Reads PATH.prefab, or PATH.json / PATH.txt as a text asset, under the output's Resources folder.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset) && systemTypeInstance.IsInstanceOfType(asset)) return asset;
			string root = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(root + ".prefab"))
				asset = Prefab.Read(File.ReadAllText(root + ".prefab"));
			else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = new[] { ".json", ".txt" }.Select(e => root + e).FirstOrDefault(File.Exists);
				asset = file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			else asset = null;
			if (asset != null) loaded[path] = asset;
			return asset;
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	/// <summary>Real HTTP, finished in the constructor: GET, or POST of the form's fields.</summary>
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		byte[] bytes = new byte[0];
		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			try
			{
				HttpResponseMessage response = form == null ? client.GetAsync(url).Result
					: client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}
		/// <summary>
		/// Always true, since the constructor waits for the answer; in Unity it turns true only
		/// once the download ends.
		/// </summary>
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		/// <summary>A texture with the PNG's width and height, or null when the answer is no PNG.</summary>
		public Texture texture
		{
			get
			{
				if (bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return null;
				Func<int, int> be = i => bytes[i] << 24 | bytes[i + 1] << 16 | bytes[i + 2] << 8 | bytes[i + 3];
				return new Texture { width = be(16), height = be(20) };
			}
		}
	}
}
