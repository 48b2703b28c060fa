// Stand-in for the game's web services (not the real servers): one HttpListener (prefix http://*:PORT/,
// reached through http_proxy) answering by host and path for syrotia.com/api (leaderboard, datastore,
// profiles), www.solvobex.com/api/getip.php and the game score server (scores.example and
// highscores.example share one store). Data lives in memory, seeded from the seed file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace WebServices
{
	public class Server
	{
		class User { public int Id; public string Name, Email, RegDate; }
		class Row { public string Board; public int UserId; public string[] Vals, Opts; }
		class Score { public string Name; public int Seconds, Level; }

		HttpListener listener;
		string key = "";
		readonly List<User> users = new List<User>();
		readonly Dictionary<string, string[]> columns = new Dictionary<string, string[]>(); // id -> val1..3, opt1..3 names
		readonly List<Row> rows = new List<Row>();
		readonly Dictionary<string, string> store = new Dictionary<string, string>(); // username -> saved JSON
		readonly List<Score> scores = new List<Score>();
		readonly List<int[]> stats = new List<int[]>(); // seconds, level, won

		public void Start(int port, string seedFile)
		{
			foreach (string line in File.ReadAllLines(seedFile))
			{
				string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0 || w[0].StartsWith("#")) continue;
				if (w[0] == "key") key = w[1];
				else if (w[0] == "columns") columns[w[1]] = w.Skip(2).ToArray();
				else if (w[0] == "user")
				{
					w = line.Split((char[])null, 5, StringSplitOptions.RemoveEmptyEntries);
					users.Add(new User { Id = int.Parse(w[1]), Name = w[2], Email = w[3], RegDate = w[4].Trim() });
				}
			}
			listener = new HttpListener();
			listener.Prefixes.Add("http://*:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		// Requests are answered one at a time on this thread, so the data needs no lock.
		void Serve()
		{
			while (true)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch (Exception) { return; }
				int status = 200;
				string body;
				try { body = Answer(ctx.Request, ref status); }
				catch (Exception e) { status = 500; body = e.Message; }
				Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.RawUrl + " -> " + status + " " + body);
				try
				{
					byte[] b = Encoding.UTF8.GetBytes(body);
					ctx.Response.StatusCode = status;
					ctx.Response.ContentType = "text/plain; charset=utf-8";
					ctx.Response.ContentLength64 = b.Length;
					ctx.Response.OutputStream.Write(b, 0, b.Length);
					ctx.Response.Close();
				}
				catch (Exception) { }
			}
		}

		string Answer(HttpListenerRequest req, ref int status)
		{
			string host = req.Url.Host.ToLowerInvariant(), path = req.Url.AbsolutePath;
			int q = req.RawUrl.IndexOf('?');
			Dictionary<string, string> query = Parse(q < 0 ? "" : req.RawUrl.Substring(q + 1));
			if (host == "www.solvobex.com" && path == "/api/getip.php")
				return "127.0.0.1";
			if (host == "syrotia.com" && path.StartsWith("/api/"))
				return Api(path.Substring(5), req, ref status);
			if (host == "scores.example" || host == "highscores.example")
			{
				switch (path)
				{
				case "/addGameStat.jsp":
					stats.Add(new[] { int.Parse(query["seconds"]), int.Parse(query["level"]), int.Parse(query["won"]) });
					return "true";
				case "/addhighscore.jsp":
					scores.Add(new Score { Name = query["name"], Seconds = int.Parse(query["seconds"]), Level = int.Parse(query["level"]) });
					return "true";
				case "/getMaxScore.jsp":
					// The slowest time of the level's top ten, or the largest int while the table has room.
					List<Score> top = Top(int.Parse(query["level"]));
					return (top.Count < 10 ? int.MaxValue : top[9].Seconds).ToString(CultureInfo.InvariantCulture);
				case "/index.jsp":
					return Escape(Tables());
				}
			}
			status = 404;
			return "not found";
		}

		// SDK calls: POST forms signed with SHA-1 of key + _versionId + the listed fields in the client's order.
		string Api(string call, HttpListenerRequest req, ref int status)
		{
			Dictionary<string, string> f = Parse(new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd());
			User me = null; // the user named by the Basic credentials (passwords are not checked)
			string auth = req.Headers["Authorization"];
			if (auth != null && auth.StartsWith("Basic "))
			{
				string name = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(':')[0];
				me = users.Find(u => u.Name == name);
			}
			string[] names;
			List<Row> board;
			switch (call)
			{
			case "leaderboard/get-leaderboard-info":
				if (!Signed(f, "id") || !columns.TryGetValue(Field(f, "id"), out names)) return "false";
				return "{\"val1Name\":" + Str(names[0]) + ",\"val2Name\":" + Str(names[1]) + ",\"val3Name\":" + Str(names[2])
					+ ",\"opt1Name\":" + Str(names[3]) + ",\"opt2Name\":" + Str(names[4]) + ",\"opt3Name\":" + Str(names[5]) + "}";
			case "leaderboard/get-top-page":
				if (!Signed(f, "id", "opt1", "opt2", "opt3") || !columns.ContainsKey(Field(f, "id"))) return "false";
				board = Board(f);
				return Rows(board, 0, Math.Min(10, board.Count));
			case "leaderboard/post-score":
				if (!Signed(f, "id", "opt1", "opt2", "opt3", "pageDown", "pageUp", "userId", "val1", "val2", "val3")
					|| !columns.ContainsKey(Field(f, "id"))) return "false";
				int userId = int.Parse(f["userId"]);
				if (!users.Exists(u => u.Id == userId)) return "false";
				Row row = new Row { Board = f["id"], UserId = userId,
					Vals = new[] { Field(f, "val1"), Field(f, "val2"), Field(f, "val3") },
					Opts = new[] { Field(f, "opt1"), Field(f, "opt2"), Field(f, "opt3") } };
				rows.Add(row);
				board = Board(f);
				int at = board.IndexOf(row);
				int from = Math.Max(0, at - int.Parse(f["pageUp"])), to = Math.Min(board.Count, at + int.Parse(f["pageDown"]) + 1);
				return "{\"pagedRank\":" + Rows(board, from, to) + "}";
			case "datastore/get":
				if (me == null) { status = 401; return "unknown user"; }
				if (!Signed(f)) return "false";
				string saved;
				return store.TryGetValue(me.Name, out saved) ? saved : "{}";
			case "datastore/save":
				if (me == null) { status = 401; return "unknown user"; }
				if (!Signed(f, "data")) return "false";
				store[me.Name] = Field(f, "data");
				return "true";
			case "profiles/get-my-profile":
				if (me == null) { status = 401; return "unknown user"; }
				if (!Signed(f, "platform")) return "false";
				return Profile(me);
			case "profiles/get-profile":
				if (!Signed(f, "platform", "userId")) return "false";
				User other = users.Find(u => u.Id.ToString(CultureInfo.InvariantCulture) == Field(f, "userId"));
				if (other == null) { status = 404; return "unknown user id " + Field(f, "userId"); }
				return Profile(other);
			}
			status = 404;
			return "not found";
		}

		bool Signed(Dictionary<string, string> f, params string[] fields)
		{
			StringBuilder data = new StringBuilder(key + Field(f, "_versionId"));
			foreach (string name in fields) data.Append(Field(f, name));
			byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(data.ToString()));
			return string.Concat(hash.Select(b => b.ToString("x2"))) == Field(f, "_sig");
		}

		// Rows of the posted board with the sent options, best first: val1, val2, val3 highest first, then oldest.
		List<Row> Board(Dictionary<string, string> f)
		{
			return rows.Where(r => r.Board == f["id"] && Enumerable.Range(0, 3).All(i => !f.ContainsKey("opt" + (i + 1)) || r.Opts[i] == f["opt" + (i + 1)]))
				.OrderByDescending(r => Num(r.Vals[0])).ThenByDescending(r => Num(r.Vals[1])).ThenByDescending(r => Num(r.Vals[2])).ToList();
		}

		string Rows(List<Row> board, int from, int to)
		{
			List<string> items = new List<string>();
			for (int i = from; i < to; i++)
			{
				Row r = board[i];
				items.Add("{\"rank\":" + (i + 1) + ",\"username\":" + Str(users.Find(u => u.Id == r.UserId).Name)
					+ ",\"val1\":" + Str(r.Vals[0]) + ",\"val2\":" + Str(r.Vals[1]) + ",\"val3\":" + Str(r.Vals[2])
					+ ",\"opt1\":" + Str(r.Opts[0]) + ",\"opt2\":" + Str(r.Opts[1]) + ",\"opt3\":" + Str(r.Opts[2]) + "}");
			}
			return "[" + string.Join(",", items) + "]";
		}

		static string Profile(User u)
		{
			return "{\"profile\":{\"id\":" + u.Id + ",\"username\":" + Str(u.Name) + ",\"email\":" + Str(u.Email)
				+ ",\"regDate\":" + Str(u.RegDate) + "}}";
		}

		// Fastest first; equal times keep the order they came in.
		List<Score> Top(int level)
		{
			return scores.Where(s => s.Level == level).OrderBy(s => s.Seconds).Take(10).ToList();
		}

		string Tables()
		{
			string[] levelNames = { "Easy", "Medium", "Hard" };
			StringBuilder text = new StringBuilder();
			foreach (int level in new[] { 0, 1, 2 }.Union(scores.Select(s => s.Level)).Union(stats.Select(s => s[1])).OrderBy(l => l))
			{
				text.Append(level >= 0 && level < 3 ? levelNames[level] : "Level " + level).Append('\n');
				List<Score> top = Top(level);
				for (int i = 0; i < top.Count; i++)
					text.Append(i + 1).Append(". ").Append(top[i].Name).Append("  ")
						.Append((top[i].Seconds / 60).ToString("00")).Append(':').Append((top[i].Seconds % 60).ToString("00")).Append('\n');
				if (top.Count == 0) text.Append("No scores yet\n");
				text.Append("Games played: ").Append(stats.Count(s => s[1] == level))
					.Append(", won: ").Append(stats.Count(s => s[1] == level && s[2] == 1)).Append("\n\n");
			}
			return text.ToString();
		}

		static string Field(Dictionary<string, string> f, string name)
		{
			string value;
			return f.TryGetValue(name, out value) ? value : "";
		}

		static double Num(string s)
		{
			double d;
			return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.MinValue;
		}

		// application/x-www-form-urlencoded: name=value pairs joined by '&', '+' for space, %XX for UTF-8 bytes.
		static Dictionary<string, string> Parse(string text)
		{
			Dictionary<string, string> f = new Dictionary<string, string>();
			foreach (string pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
				f[Uri.UnescapeDataString(name.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
			}
			return f;
		}

		static string Escape(string text)
		{
			StringBuilder s = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(text))
			{
				if ((b >= 'a' && b <= 'z') || (b >= 'A' && b <= 'Z') || (b >= '0' && b <= '9') || b == '-' || b == '_' || b == '.' || b == '*')
					s.Append((char)b);
				else if (b == ' ') s.Append('+');
				else s.Append('%').Append(b.ToString("X2"));
			}
			return s.ToString();
		}

		static string Str(string text)
		{
			StringBuilder s = new StringBuilder("\"");
			foreach (char c in text)
			{
				if (c == '"' || c == '\\') s.Append('\\').Append(c);
				else if (c < ' ') s.Append("\\u").Append(((int)c).ToString("x4"));
				else s.Append(c);
			}
			return s.Append('"').ToString();
		}
	}
}
