/*
 * The sdk scene draws its initializing label on the first frame, before readiness.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void SdkSceneDrawsInitializingBeforeReady()
	{
		Host.Reset();
		Host.Build(() => Scenes.Sdk("k", "u", "p"));
		Host.Frame();
		Assert.Contains("Label: fenneLix Initializing...", Host.ScreenLines);
	}
}
