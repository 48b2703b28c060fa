/*
 * Runs the SDK through the example's sdk scene, sharing one started instance from Services.Sdk
 * across tests. Idle waits until the prefs load is Done and the leaderboard columns have arrived,
 * hides the leaderboard window, runs a frame and clears the log, so each test sees only its own
 * log lines. Tests then drive the scene with clicks, typing and keys, or call the SDK statics, and
 * wait with Services.Until on log text plus a Done status. Changed shared settings are put back in
 * finally blocks, because later tests reuse the same instance.
 */
using System.Collections;
using System.Linq;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

// The SDK, run through the example's sdk scene, one started SDK shared.
public class SdkTests
{
	/// <summary>
	/// Logged matches a substring anywhere in a log line, while Shows needs a drawn line to match
	/// exactly.
	/// </summary>
	static bool Logged(string text) { return Host.LogLines().Exists(l => l.Contains(text)); }
	static bool Shows(string line) { return Host.ScreenLines.Contains(line); }
	static drLeaderboardExample Board(fenneLix sdk) { return sdk.GetComponent<drLeaderboardExample>(); }

	static fenneLix Idle()
	{
		fenneLix sdk = Services.Sdk();
		Board(sdk).showLeaderboard = false;
		// Columns["val1Name"] stays null until the leaderboard column names have arrived.
		Assert.True(Services.Until(() => drPlayerPrefs.Instance.Status == drPlayerPrefs.ePlayerPrefsStatus.Done && drLeaderboard.Instance.Columns["val1Name"] != null));
		Host.Frame();
		Host.ClearLog();
		return sdk;
	}

	static void WaitPrefs(string line)
	{
		// Waits for the log line and a Done prefs status together, then clears the log so the same
		// line cannot satisfy the next wait.
		Assert.True(Services.Until(() => Logged(line) && drPlayerPrefs.Instance.Status == drPlayerPrefs.ePlayerPrefsStatus.Done));
		Host.ClearLog();
	}

	[Fact]
	public void StartsToReadyAndKeepsOneInstance()
	{
		fenneLix sdk = Services.Sdk();
		// The seeded user alice becomes the local profile.
		Assert.Equal("alice", sdk.GetLocalUserProfile().Name);
		// IsReady waits for neither the columns nor the end of the prefs load.
		Assert.True(Services.Until(() => "Score".Equals(drLeaderboard.Instance.Columns["val1Name"])
			&& drPlayerPrefs.Instance.Status == drPlayerPrefs.ePlayerPrefsStatus.Done));
		Assert.Equal("127.0.0.1:12345", MasterServer.ipAddress + ":" + MasterServer.port);
		// All three network addresses point at loopback, with the master server on port 12345.
		Assert.Equal("127.0.0.1 127.0.0.1", Network.natFacilitatorIP + " " + Network.connectionTesterIP);

		new GameObject("second").AddComponent<solvoBex>();
		Host.Frames(2);
		Assert.Null(GameObject.Find("second"));
		// The added solvoBex object is gone after two frames, and fenneLix.Instance still refers
		// to the shared SDK.
		Assert.Same(sdk, fenneLix.Instance);

		IWebProxy proxy = WebRequest.DefaultWebProxy;
		try
		{
			Host.Reset();
			Host.ClearLog();
			Application.platform = RuntimePlatform.WindowsWebPlayer;
			Application.srcValue = "http://games.example/play.unity3d?platform=facebook";
			Host.Build(() => Scenes.Sdk(Services.Key, "alice", "secret"));
			// A web player platform with platform=facebook in srcValue makes the SDK log
			// drPlatform as WebSupported.
			Assert.True(Services.Until(() => Logged("fenneLix: fenneLix.drPlatform = WebSupported"), 5));

			// A refused key ("false" answers) or unreachable services still end in READY, with an
			// empty local user.
			Services.Fresh("not-the-key");
			Assert.True(Services.Until(() => fenneLix.IsReady));
			Assert.True(Logged("ERROR fenneLix.ParseUserProfile() could not decode JSON!"));
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
			Services.Fresh(Services.Key);
			Assert.True(Services.Until(() => fenneLix.IsReady, 2000));
			Assert.True(Logged("ERROR fenneLix.GetServerIPs()"));
			Assert.Null(fenneLix.Instance.GetLocalUserProfile().Name);
		}
		finally
		{
			WebRequest.DefaultWebProxy = proxy;
			// The scenes built here replace fenneLix.Instance, so the next Services.Sdk call sees
			// a different instance and starts the shared SDK again.
			Host.Reset();
		}
	}

	[Fact]
	public void BackQuoteTogglesTheConsoleAndClearEmptiesIt()
	{
		Idle();
		// Log returns true and writes the message with a "fenneLix: " prefix.
		Assert.True(fenneLix.Log("s2 line"));
		Assert.Contains("fenneLix: s2 line", Host.LogLines());
		// BackQuote opens the console window, which lists logged messages as labels.
		Host.Key("BackQuote");
		Host.Frame();
		Assert.True(Shows("Window: fenneLix Console") && Shows("Label: s2 line"));
		Host.Click("Clear");
		Host.Frames(2);
		int at = Host.ScreenLines.IndexOf("Window: fenneLix Console");
		// After Clear, the line right after the window title is the Clear button, so no message
		// labels remain.
		Assert.Equal("Button: Clear", Host.ScreenLines[at + 1]);
		Host.Key("BackQuote");
		Host.Frames(2);
		Assert.False(Shows("Window: fenneLix Console"));
	}

	class Handler : drEventHandler
	{
		/// <summary>
		/// Wrapped with ArrayList.Synchronized, so adds from any thread go through a locked list.
		/// </summary>
		public ArrayList got = ArrayList.Synchronized(new ArrayList());
		public override void Event(eEventType type, drEvent info) { got.Add(info); }
	}

	[Fact]
	public void HandlerGetsEachLogLineUntilRemoved()
	{
		Idle();
		Handler h = new Handler();
		h.AddHandler();
		fenneLix.Log("s3 low", drEventLog.eLogLevel.Low);
		h.RemoveHandler();
		fenneLix.Log("s3 after");
		// Single fails if "s3 after" also arrived, so this proves RemoveHandler stopped delivery.
		drEventLog e = h.got.Cast<drEventLog>().Single(x => x.Message.StartsWith("s3"));
		Assert.Equal("s3 low", e.Message);
		Assert.Equal(drEventLog.eLogLevel.Low, e.Level);
	}

	static void WaitBoard(string line)
	{
		Assert.True(Services.Until(() => Logged(line) && drLeaderboard.Instance.Status == drLeaderboard.eLbStatus.Done));
		// The extra frame redraws the window with the finished result before the log is cleared.
		Host.Frame();
		Host.ClearLog();
	}

	[Fact]
	public void LeaderboardScreenPostsUpdatesAndHides()
	{
		Idle();
		Host.Click("Show Leaderboard");
		Host.Frame();
		Assert.True(Shows("Window: solvoBex Leaderboard Example") && Shows("Label: Score") && Shows("Label: Map"));
		Host.Type(1, "2");
		// Field 1 takes the user ID and field 2 the score; user 2 is bob, who then shows with
		// 4242.
		Host.Type(2, "4242");
		Host.Click("Post Score!");
		Host.Frame();
		WaitBoard("DoPostScore() url.data");
		Assert.True(Shows("Label: bob") && Shows("Label: 4242"));
		Host.Click("Update Leaderboard!");
		Host.Frame();
		WaitBoard("DoGetScores() url.data");
		Assert.True(Shows("Label: 4242"));
		Host.Type(1, "0");
		Host.Click("Post Score!");
		Host.Frame();
		// User ID 0 is rejected with a warning instead of being posted.
		Assert.True(Services.Until(() => Logged("WARNING drLeaderboard.DoPostScore() passed invalid user ID: 0")));
		Host.Click("Hide Leaderboard");
		Host.Frames(2);
		Assert.False(Shows("Window: solvoBex Leaderboard Example"));
	}

	[Fact]
	public void LeaderboardRefusedForUnknownKeyLogsErrorAndNoScores()
	{
		fenneLix sdk = Idle();
		try
		{
			sdk.developerKey = "not-the-key";
			drLeaderboard.Instance.GetScores(new[] { "Level" });
			WaitBoard("ERROR drLeaderboard.DoGetScores() could not get scores!");
			Board(sdk).showLeaderboard = true;
			Host.Frame();
			Assert.True(Shows("Label: No scores!"));
		}
		finally
		{
			// Restored so later tests sharing this SDK use the seed key again.
			sdk.developerKey = Services.Key;
			Board(sdk).showLeaderboard = false;
		}
	}

	[Fact]
	public void PrefsScreenSetsDeletesSavesAndLoads()
	{
		Idle();
		// Cleared first so keys left by earlier tests do not show.
		drPlayerPrefs.DeleteAll();
		Host.Type(1, "s5key");
		Host.Type(2, "s5val");
		Host.Click("Set");
		Host.Frames(2);
		Assert.True(Shows("Label: s5key") && Shows("Label: s5val"));
		Host.Click("Save");
		Host.Frame();
		WaitPrefs("Player Profile Saved!");
		Host.Click("Delete");
		Host.Frames(2);
		Assert.False(Shows("Label: s5key"));
		// Delete removes the key from the shown list without an exception being logged.
		Assert.DoesNotContain(Host.LogLines(), l => l.StartsWith("Exception"));
		Host.Click("Load");
		Host.Frame();
		WaitPrefs("DoLoadPlayerPrefs() url.data");
		Host.Frame();
		Assert.True(Shows("Label: s5key") && Shows("Label: s5val"));
	}

	[Fact]
	public void TypedPrefsComeBackAfterSaveAndLoad()
	{
		Idle();
		drPlayerPrefs.DeleteAll();
		drPlayerPrefs.SetInt("i", 5);
		drPlayerPrefs.SetFloat("f", 1.5f);
		drPlayerPrefs.SetString("s", "x y");
		drPlayerPrefs.SetString("q", "[say \"hi\"]");
		drPlayerPrefs.SetBool("b", true);
		drPlayerPrefs.SetIntArray("ia", new[] { 1, 2, 3 });
		drPlayerPrefs.SetFloatArray("fa", new[] { 0.5f, 2f });
		drPlayerPrefs.SetStringArray("sa", new[] { "a", "b" });
		drPlayerPrefs.SetArrayList("al", new ArrayList { 7, "z" });
		drPlayerPrefs.SetInt("gone", 1);
		drPlayerPrefs.DeleteKey("gone");
		drPlayerPrefs.Save();
		drPlayerPrefs.Load();
		// Load called while the save is still running is refused with a warning.
		Assert.True(Logged("WARNING drPlayerPrefs.Load() cannot load while Saving"));
		WaitPrefs("Player Profile Saved!");
		drPlayerPrefs.DeleteAll();
		drPlayerPrefs.Save();
		// Saving an empty set only logs a zero-count warning; the Load that follows still returns
		// the earlier values, so they were not replaced.
		WaitPrefs("WARNING drPlayerPrefs.DoSavePlayerPrefs() values.Count = 0");
		drPlayerPrefs.Load();
		WaitPrefs("DoLoadPlayerPrefs() url.data");
		Assert.Equal(5, drPlayerPrefs.GetInt("i"));
		Assert.Equal(1.5f, drPlayerPrefs.GetFloat("f"));
		Assert.Equal("x y", drPlayerPrefs.GetString("s"));
		Assert.Equal("[say \"hi\"]", drPlayerPrefs.GetString("q"));
		Assert.True(drPlayerPrefs.GetBool("b"));
		Assert.Equal(new[] { 1, 2, 3 }, drPlayerPrefs.GetIntArray("ia"));
		Assert.Equal(new[] { 0.5f, 2f }, drPlayerPrefs.GetFloatArray("fa"));
		Assert.Equal(new[] { "a", "b" }, drPlayerPrefs.GetStringArray("sa"));
		ArrayList al = drPlayerPrefs.GetArrayList("al");
		// Converted because a number read back from the list need not be an int.
		Assert.Equal("7 z", System.Convert.ToInt32(al[0]) + " " + al[1]);
		Assert.False(drPlayerPrefs.HasKey("gone"));
		// Nine set keys remain, since gone was deleted before the save.
		Assert.Equal(9, drPlayerPrefs.GetDataCount);
	}

	[Fact]
	public void ProfilesShownFetchedQueuedAndUnknownEnds()
	{
		fenneLix sdk = Idle();
		// Idle leaves the example showing alice's profile.
		Assert.True(Shows("Label: ID: 1") && Shows("Label: Username: alice") && Shows("Label: Email: alice@example.com") && Shows("Label: Reg Date: 2012-03-14"));
		// Fields are numbered from 1, so the count of TextField lines is the last field, the
		// profile ID.
		Host.Type(Host.ScreenLines.Count(l => l.StartsWith("TextField")), "2");
		Host.Frame();
		Host.Click("REQUEST PLAYER PROFILE!");
		Host.Frame();
		Assert.True(Services.Until(() => sdk.UserFetchStatus == fenneLix.eUserFetchStatus.Done));
		Host.Frame();
		Assert.True(Shows("Label: Username: bob") && Shows("Label: Email: bob@example.com"));

		Host.ClearLog();
		sdk.FetchUserProfile(3);
		sdk.FetchUserProfile(99);
		sdk.FetchUserProfile(2);
		// Three fetches queued back to back run in turn: 3 gives carol, 99 gives a 404 and no
		// profile, and 2 is still fetched after that failure.
		Assert.True(Services.Until(() => sdk.UserFetchStatus == fenneLix.eUserFetchStatus.Done));
		Assert.Equal("carol", sdk.GetUserProfileByID(3).Name);
		Assert.True(Logged("ERROR fenneLix.DoFetchUserProfile() url.error = 404"));
		Assert.True(Logged("DoFetchUserProfile() url.data = {\"profile\":{\"id\":2"));
		Assert.Null(sdk.GetUserProfileByID(99));
	}

	[Fact]
	public void LevelLoadAutoSavesPrefs()
	{
		fenneLix sdk = Idle();
		try
		{
			// With autosave on, a level load saves prefs, and the SDK instance survives the load.
			sdk.autoSavePlayerPrefs = true;
			drPlayerPrefs.SetString("s7", "x");
			Host.AddScene("NextLevel", () => { });
			Application.LoadLevel("NextLevel");
			Host.Frame();
			Assert.Same(sdk, fenneLix.Instance);
			Assert.True(Logged("fenneLix.OnLevelWasLoaded() NextLevel autosaving..."));
			WaitPrefs("Player Profile Saved!");
		}
		finally { sdk.autoSavePlayerPrefs = false; }
	}

	[Fact]
	public void DrTimeGivesRealTimeBetweenFrames()
	{
		Idle();
		Thread.Sleep(100);
		Host.Frame();
		// A 100 ms sleep before the frame gives a deltaTime near 0.1 s, so drTime measures real
		// elapsed time.
		Assert.InRange(drTime.deltaTime, 0.09f, 1f);
	}

	[Fact]
	public void MasterServerFailureLogsAddressAndError()
	{
		fenneLix sdk = Idle();
		// Sends the failure message directly; the log names the master server address and the
		// error.
		Host.Send(sdk.gameObject, "OnFailedToConnectToMasterServer", NetworkConnectionError.ConnectionFailed);
		Assert.True(Logged("master server at 127.0.0.1:12345 (ConnectionFailed)"));
	}

	[Fact]
	public void LoginFormShowsUnderXAndLogsLoad()
	{
		Idle();
		using (LoginForm form = new LoginForm())
		{
			form.Show();
			Assert.Equal("solvoBex Login", form.Text);
			// The controls other than text boxes, reversed from collection order, read as the two
			// labels then Login and Cancel.
			Assert.Equal("Handle: Password: Login Cancel", string.Join(" ", form.Controls.Cast<System.Windows.Forms.Control>()
				.Where(c => !(c is System.Windows.Forms.TextBox)).Select(c => c.Text).Reverse()));
			Assert.True(Logged("fenneLix: LoginForm.LoginForm_Load()"));
			form.Close();
		}
	}
}
