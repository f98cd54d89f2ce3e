// Stand-in for the game's own server: the PHP scripts under the URL prefix that FBEltanixMgrConfigCustom names,
// served in-process on a loopback port and kept in memory. It answers in the shapes FBUserAccount,
// SpinPlayerScore and FBEltanixMgr read, and refuses a request whose "hash" isn't the MD5 of the user's id and
// the secret key.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public sealed class Server : IDisposable
	{
		static readonly string[] WorldSlots = { "World_2_0", "World_2_1", "World_2_2", "World_3_0", "World_3_1", "World_3_2",
			"World_4_0", "World_4_1", "World_4_2", "World_5_0", "World_5_1", "World_5_2" };
		readonly HttpListener listener = new HttpListener();
		readonly string secretKey;
		readonly Dictionary<string, Dictionary<string, object>> players = new Dictionary<string, Dictionary<string, object>>();
		readonly Dictionary<string, Dictionary<string, int>> records = new Dictionary<string, Dictionary<string, int>>();

		/// <summary>The URL prefix to point GAME_SERVER_URL at, ending with a slash.</summary>
		public string Url { get; private set; }

		public Server(string secretKey)
		{
			this.secretKey = secretKey;
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Dispose() { listener.Close(); }

		void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				int status = 200;
				byte[] body;
				try
				{
					string path = context.Request.Url.AbsolutePath.TrimStart('/');
					var form = new List<KeyValuePair<string, string>>();
					using (var reader = new StreamReader(context.Request.InputStream))
						foreach (string pair in reader.ReadToEnd().Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
						{
							string[] kv = pair.Split('=');
							form.Add(new KeyValuePair<string, string>(WebUtility.UrlDecode(kv[0]), WebUtility.UrlDecode(kv.Length > 1 ? kv[1] : "")));
						}
					lock (players) body = path == "facebook/avatar.png" ? Avatar() : Encoding.UTF8.GetBytes(Answer(path, form, ref status));
				}
				catch (Exception e) { status = 400; body = Encoding.UTF8.GetBytes(e.Message); }
				context.Response.StatusCode = status;
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}

		string Answer(string path, List<KeyValuePair<string, string>> form, ref int status)
		{
			Func<string, string> one = key => form.Where(f => f.Key == key).Select(f => f.Value).FirstOrDefault() ?? "";
			List<string> ids = form.Where(f => f.Key == "id[]").Select(f => f.Value).ToList();
			string user = ids.Count > 0 ? ids[0] : one("id");
			if (one("hash") != Md5(user + secretKey)) { status = 403; return "bad hash"; }
			switch (path)
			{
				case "add_profile.php":
				case "set_progress.php":
					Dictionary<string, object> player;
					if (!players.TryGetValue(user, out player)) players[user] = player = new Dictionary<string, object>();
					player["CurrentLevel"] = int.Parse(one("level"));
					player["SaveDate"] = one("savedate");
					player["Coin"] = int.Parse(one("coin"));
					player["NextLifeDate"] = one("nextlifedate");
					player["Life"] = int.Parse(one("life"));
					List<string> worlds = form.Where(f => f.Key == "world[]").Select(f => f.Value).ToList();
					for (int i = 0; i < WorldSlots.Length; i++) player[WorldSlots[i]] = i < worlds.Count ? worlds[i] : "";
					foreach (string key in new[] { "name", "gender", "email" }) if (form.Any(f => f.Key == key)) player[key] = one(key);
					return "1";
				case "get_progress.php":
					return Json(ids, p => new Dictionary<string, object> { { "CurrentLevel", p["CurrentLevel"] }, { "SaveDate", p["SaveDate"] } });
				case "get_detailed_data.php":
					return Json(ids, p => new[] { "Coin", "NextLifeDate", "Life" }.Concat(WorldSlots).ToDictionary(k => k, k => p[k]));
				case "set_record.php":
					if (!records.ContainsKey(one("level"))) records[one("level")] = new Dictionary<string, int>();
					records[one("level")][user] = int.Parse(one("score"));
					return "1";
				case "get_record.php":
					Dictionary<string, int> scores;
					records.TryGetValue(one("level"), out scores);
					return JsonSerializer.Serialize(ids.Where(id => scores != null && scores.ContainsKey(id)).Distinct().ToDictionary(id => id, id => scores[id]));
				default:
					status = 404;
					return "not found";
			}
		}

		string Json(List<string> ids, Func<Dictionary<string, object>, Dictionary<string, object>> shape)
		{
			return JsonSerializer.Serialize(ids.Distinct().Where(players.ContainsKey).ToDictionary(id => id, id => shape(players[id])));
		}

		static string Md5(string s) { return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant(); }

		/// <summary>The default avatar: a plain grey 64 x 64 PNG.</summary>
		static byte[] Avatar()
		{
			const int size = 64;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < size; y++) { z.WriteByte(0); z.Write(Enumerable.Repeat((byte)160, size * 3).ToArray(), 0, size * 3); }
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", new byte[] { 0, 0, 0, size, 0, 0, 0, size, 8, 2, 0, 0, 0 });
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] typed = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in typed)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			png.Write(BigEndian((uint)data.Length), 0, 4);
			png.Write(typed, 0, typed.Length);
			png.Write(BigEndian(~crc), 0, 4);
		}

		static byte[] BigEndian(uint v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
	}
}
