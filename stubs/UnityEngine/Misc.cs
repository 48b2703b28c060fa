// Stand-in for the Unity engine (not Unity's code): Time, Input, KeyCode, Application, RuntimePlatform, Screen, Debug, MasterServer, Network.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch clock = Stopwatch.StartNew();

		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
	}

	public static class Input
	{
		public static float GetAxis(string axisName)
		{
			float value;
			return Host.axes.TryGetValue(axisName, out value) ? value : 0f;
		}

		public static bool GetButton(string buttonName) { return Host.held.Contains(buttonName); }
		public static bool GetKey(KeyCode key) { return Host.held.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return Host.down.Contains(key.ToString()); }
		public static bool GetKeyUp(KeyCode key) { return Host.up.Contains(key.ToString()); }
	}

	public enum KeyCode
	{
		None = 0,
		Space = 32,
		BackQuote = 96,
		M = 109,
		P = 112
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
		public static string srcValue { get; set; } = "";
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { Host.levelToLoad = name; }
		public static void Quit() { Host.Quitting = true; }
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed at 1024 by 768 here, whatever the window; Unity returns the
		/// current screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static bool fullScreen { get; set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log(message == null ? "Null" : message.ToString());
		}

		/// <summary>
		/// Draws nothing in this stub; Unity draws the ray in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class MasterServer
	{
		public static string ipAddress { get; set; }
		public static int port { get; set; }
	}

	public static class Network
	{
		public static string natFacilitatorIP { get; set; }
		public static int natFacilitatorPort { get; set; }
		public static string connectionTesterIP { get; set; }
		public static int connectionTesterPort { get; set; }
	}

	public enum NetworkConnectionError
	{
		NoError = 0,
		ConnectionFailed = 15
	}
}
