using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The game's menu, run on the example's game (Menu loaded) with the web-services stand-in.
public class MenuTests
{
	// The example's game with the state a finished game leaves (0 none, 1 list, 2 name entry).
	static void Game(int state = 0)
	{
		Services.Start();
		Host.Reset();
		// The fields are written after Host.Reset and before Scenes.Game, so the built scene
		// starts from the chosen state and music setting; the one frame lets it draw before
		// anything is checked.
		GameManager.highScoreState = state;
		GameManager.musicPlaying = true;
		Scenes.Game();
		Host.Frame();
	}

	static void Click(string caption)
	{
		Host.Click(caption);
		// Two frames follow the click so that whatever it changed has been drawn before the caller
		// reads ScreenLines.
		Host.Frames(2);
	}

	static bool Shows(string start)
	{
		// Matches by prefix over both the GUI lines and the GUIText texts, since the instructions
		// and credits panels appear only as GUIText entries.
		return Host.ScreenLines.Concat(Host.Texts()).Any(l => l.StartsWith(start));
	}

	[Theory]
	[InlineData(0, "Play Game", "Button: Hard")]
	[InlineData(0, "Instructions", "GUIText Instructions Text: You are trapped on a planet")]
	[InlineData(0, "Credits", "GUIText Credits Text: This game was created by")]
	[InlineData(0, "HighScores", "Label: HighScores")]
	[InlineData(0, "Quit", "Button: Play Game")]
	[InlineData(1, "", "Label: HighScores")]
	[InlineData(2, "", "Label: Enter Name")]
	public void MenuOpensEachPanel(int state, string button, string shown)
	{
		Game(state);
		// Play Game shows only in state 0; states 1 and 2 open straight on the list or on name
		// entry.
		Assert.Equal(state == 0, Shows("Button: Play Game"));
		// The caption is empty in states 1 and 2, where the expected panel comes from the state
		// alone.
		Click(button);
		Assert.True(Shows(shown), string.Join("\n", Host.ScreenLines));
		// Only Quit brings the menu back and sets Host.Quitting; every other button replaces the
		// menu with its panel.
		Assert.Equal(button == "Quit", Shows("Button: Play Game"));
		Assert.Equal(button == "Quit", Host.Quitting);
	}

	[Theory]
	[InlineData("Easy", 0)]
	[InlineData("Medium", 1)]
	[InlineData("Hard", 2)]
	public void DifficultySetsTheLevelAndLoadsMainScene(string button, int level)
	{
		Game();
		// No button sets -1, so the assertion proves the click wrote the level.
		GameManager.difficultyLevel = -1;
		Click("Play Game");
		Click(button);
		Assert.True(Services.Until(() => Application.loadedLevelName == "MainScene", 50));
		Assert.Equal(level, GameManager.difficultyLevel);
	}

	[Fact]
	public void BackHidesThePanelsAndShowsTheMenu()
	{
		Game(1);
		Click("Back");
		// Back from the list (state 1) resets highScoreState to 0.
		Assert.Equal(0, GameManager.highScoreState);
		Assert.True(Shows("Button: Play Game"));
		Assert.False(Shows("Label: HighScores"));
		Click("Instructions");
		Click("Back");
		// The instructions text is left blank rather than removed, which is how Back hides that
		// panel.
		Assert.Contains("GUIText Instructions Text:  ", Host.Texts());
		Assert.False(Shows("Button: Back"));
		Assert.True(Shows("Button: Play Game"));
	}

	[Fact]
	public void ListShownUnescapedOrTheConnectionError()
	{
		Services.Start();
		IWebProxy proxy = WebRequest.DefaultWebProxy;
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)closed.LocalEndpoint).Port);
		// The listener only reserves a free loopback port and is stopped at once, so the proxy
		// points at a port where nothing listens and the high-score request cannot connect.
		closed.Stop();
		try
		{
			Game();
			Click("HighScores");
			Assert.True(Services.Until(() => Shows("Label: Internet connection error 666"), 2000));
		}
		finally
		{
			WebRequest.DefaultWebProxy = proxy;
		}
		Game();
		Click("HighScores");
		// The label must start with "Easy" and a real newline, so the list text is shown with its
		// line breaks, not escaped.
		Assert.True(Services.Until(() => Host.ScreenLines.Any(l => l.StartsWith("Label: Easy\n") && l.Contains("\nGames played: "))));
	}

	[Theory]
	[InlineData("Zed Z", "Zed Z", 11)]
	[InlineData("", "Guest", 12)]
	public void SubmitSendsScoreAndStatThenReloadsTheList(string typed, string sent, int level)
	{
		GameManager.finalGameDuration = 75;
		GameManager.difficultyLevel = level;
		Game(2);
		Host.Type(1, typed);
		Click("Submit");
		// Submitting moves to the list state at once, before the reloaded list arrives.
		Assert.Equal(1, GameManager.highScoreState);
		// 75 seconds is shown as 01:15, and an empty name is sent as Guest; the entry expects rank
		// 1 with one game played and won.
		string entry = "Level " + level + "\n1. " + sent + "  01:15\nGames played: 1, won: 1\n";
		Assert.True(Services.Until(() => Host.ScreenLines.Any(l => l.Contains(entry))), string.Join("\n", Host.ScreenLines));
	}

	[Fact]
	public void MusicButtonKeepsTheChoiceAndFullScreenToggles()
	{
		Game();
		AudioSource music = GameObject.Find("Main Camera").audio;
		Assert.True(music.isPlaying);
		// iconOn is the caption while music plays; clicking it stops the music and clears
		// GameManager.musicPlaying.
		Click("iconOn");
		Assert.False(music.isPlaying || GameManager.musicPlaying);
		// Reloading Menu checks that the choice survives a load: the music stays off and the
		// listener volume is 0.
		Application.LoadLevel("Menu");
		Host.Frames(2);
		music = GameObject.Find("Main Camera").audio;
		Assert.False(music.isPlaying);
		Assert.Equal(0, AudioListener.volume);
		Host.Click("iconOff");
		Host.Frame();
		// After iconOff, exactly one music button is drawn in that frame, so both captions never
		// show together; the next frame has the music playing again.
		Assert.Single(Host.ScreenLines, l => l.StartsWith("Button: iconO"));
		Host.Frame();
		Assert.True(music.isPlaying && GameManager.musicPlaying);
		// iconFull and iconWin switch Screen.fullScreen on and off.
		Click("iconFull");
		Assert.True(Screen.fullScreen);
		Click("iconWin");
		Assert.False(Screen.fullScreen);
	}
}
