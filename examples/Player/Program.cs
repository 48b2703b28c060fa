// The example that plays Unity's part: builds a scene in code, then runs frames and feeds input
// from the commands on standard input (one a line).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string mode = args.Length > 0 ? args[0] : "";
		if (mode == "sdk" && args.Length == 4)
			Host.Build(() => Scenes.Sdk(args[1], args[2], args[3]));
		else if (mode == "game")
			Scenes.Game();
		else if (mode == "login")
		{
			Host.Build(() => Scenes.Sdk("", "", ""));
			Host.Frame();
			System.Windows.Forms.Application.Run(new LoginForm());
			return 0;
		}
		else
		{
			Console.Error.WriteLine("usage: Player.exe sdk KEY USER PASSWORD | game | login");
			return 2;
		}
		string line;
		while (!Host.Quitting && (line = Console.ReadLine()) != null)
			if (!Command(line.Trim()))
				break;
		return 0;
	}

	// Runs one command; false ends the program.
	static bool Command(string line)
	{
		string[] w = line.Split(new[] { ' ' }, 2);
		string rest = w.Length > 1 ? w[1] : "";
		string[] r = rest.Split(new[] { ' ' }, 2);
		switch (w[0])
		{
			case "frames":
				// Frames are paced at the real step, as a player runs them, so web requests can finish.
				for (int i = int.Parse(rest); i > 0 && !Host.Quitting; i--)
				{
					Host.Frame();
					System.Threading.Thread.Sleep((int)(Host.Step * 1000));
				}
				break;
			case "click": Host.Click(rest); break;
			case "type": Host.Type(int.Parse(r[0]), r.Length > 1 ? r[1] : ""); break;
			case "key": Host.Key(rest); break;
			case "hold": Host.Hold(rest); break;
			case "release": Host.Release(rest); break;
			case "axis": Host.Axis(r[0], float.Parse(r[1], System.Globalization.CultureInfo.InvariantCulture)); break;
			case "send":
				string[] s = rest.Split(' ');
				Host.Send(GameObject.Find(s[0]), s[1], s.Length > 2 ? GameObject.Find(s[2]) : null);
				break;
			case "screen":
				foreach (string l in Host.ScreenLines) Console.WriteLine(l);
				foreach (string l in Host.Texts()) Console.WriteLine(l);
				break;
			case "quit": return false;
			case "": break;
			default: Console.Error.WriteLine("unknown command: " + line); break;
		}
		return true;
	}
}
