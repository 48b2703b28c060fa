// The Menu scene, as the Unity scene holds it: the game manager (with the full-screen toggle, so
// both are kept through loads), the main menu, its panels (disabled until the menu opens one) and
// the camera playing the music. Skin, textures and clips are blank placeholders.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Each panel is its own object whose behaviour starts disabled. Host skips disabled behaviours
	/// when it sends frame messages, so a panel draws nothing until it is enabled.
	/// </summary>
	public static void Menu()
	{
		// One click clip and one skin are shared by reference across every panel below.
		AudioClip click = new AudioClip { name = "menuSound" };
		GUISkin skin = new GUISkin { name = "menuSkin" };

		GameObject manager = new GameObject("Game Manager");
		manager.AddComponent<GameManager>();
		MenuFullscreenHandling full = manager.AddComponent<MenuFullscreenHandling>();
		full.iconFull = new Texture2D { name = "iconFull" };
		full.iconWin = new Texture2D { name = "iconWin" };

		MainMenuGUI menu = new GameObject("Menu").AddComponent<MainMenuGUI>();
		menu.menuSound = click;
		menu.menuSkin = skin;
		// Area sizes differ per panel: the menu is 200 by 250, the difficulty panel 200 by 200,
		// the back buttons 100 by 50 and the submit panel 400 by 250.
		menu.areaWidth = 200;
		menu.areaHeight = 250;

		DifficultyLevelGUI level = new GameObject("Difficulty Level").AddComponent<DifficultyLevelGUI>();
		level.menuSound = click;
		level.menuSkin = skin;
		level.areaWidth = 200;
		level.areaHeight = 200;
		level.enabled = false;

		// Makes one back button per panel, named for example "Credits Back Button".
		foreach (string panel in new[] { "Instructions", "Credits", "HighScores" })
		{
			BackButtonGUI back = new GameObject(panel + " Back Button").AddComponent<BackButtonGUI>();
			back.menuSound = click;
			back.menuSkin = skin;
			back.areaWidth = 100;
			back.areaHeight = 50;
			back.enabled = false;
		}

		GameObject instructions = new GameObject("Instructions Text");
		// Host.Texts lists only enabled GUITexts, so the screen command shows neither text until
		// it is enabled.
		instructions.AddComponent<GUIText>().enabled = false;
		instructions.AddComponent<InstructionsText>();
		GameObject credits = new GameObject("Credits Text");
		credits.AddComponent<GUIText>().enabled = false;
		credits.AddComponent<CreditsText>();

		HighScoreView scores = new GameObject("HighScores").AddComponent<HighScoreView>();
		scores.menuSkin = skin;
		scores.enabled = false;

		HighScoresSubmit submit = new GameObject("Submit HighScore").AddComponent<HighScoresSubmit>();
		submit.menuSound = click;
		submit.menuSkin = skin;
		submit.areaWidth = 400;
		submit.areaHeight = 250;
		submit.enabled = false;

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// The audio listener sits on this camera, next to the music source.
		camera.AddComponent<AudioListener>();
		AudioSource music = camera.AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "menuMusic" };
		music.Play();
		MenuMusicHandling musicButton = camera.AddComponent<MenuMusicHandling>();
		musicButton.iconOn = new Texture2D { name = "iconOn" };
		musicButton.iconOff = new Texture2D { name = "iconOff" };
		camera.AddComponent<SetMusic>();
	}
}
