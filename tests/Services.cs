// Test helpers: the web-services stand-in started in-process on a free loopback port, with the
// proxy pointed at it, and the example's sdk scene started once and shared.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;

public static class Services
{
	public const string Key = "dr-dev-key-4f7a2c91";
	static WebServices.Server server;
	static fenneLix sdk;

	public static void Start()
	{
		if (server != null) return;
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new WebServices.Server();
		server.Start(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.txt"));
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
		Host.Echo = false;
	}

	// Runs frames until done() holds or the frames run out; true when it held.
	public static bool Until(Func<bool> done, int frames = 500)
	{
		for (int i = 0; i < frames && !done(); i++)
		{
			Host.Frame();
			System.Threading.Thread.Sleep(5);
		}
		return done();
	}

	// The sdk scene of the example (seed key, user alice), started once and kept while it lives;
	// a fresh start clears the SDK's static singletons, as a new run of the program has them.
	public static fenneLix Sdk()
	{
		Start();
		if (sdk == null || fenneLix.Instance != sdk)
		{
			Fresh(Key);
			if (!Until(() => fenneLix.IsReady)) throw new Exception("SDK not ready: " + string.Join("\n", Host.LogLines()));
			sdk = fenneLix.Instance;
		}
		return sdk;
	}

	public static void Fresh(string key)
	{
		Host.Reset();
		foreach (Type t in new[] { typeof(drLeaderboard), typeof(drPlayerPrefs) })
			t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Host.Build(() => Scenes.Sdk(key, "alice", "secret"));
	}
}
