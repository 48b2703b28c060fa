// The game's scenes in build order; Menu and MainScene are built in MenuScene.cs and MainScene.cs.
using UnityEngine;

public static partial class Scenes
{
	public static void Game()
	{
		Host.AddScene("Menu", Menu);
		Host.AddScene("MainScene", MainScene);
		Application.LoadLevel("Menu");
		Host.Frame();
	}
}
