// The MainScene (built by its issue).
public static partial class Scenes
{
	public static void MainScene() { }
}
