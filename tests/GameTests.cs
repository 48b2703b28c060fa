// The game play, run on the example's MainScene (Game Manager made as the Menu scene makes it, Easy level).
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

public class GameTests
{
	static GameObject Go(string name) { return GameObject.Find(name); }
	static GameObject P { get { return Go("PlayerGroup"); } }

	static void Play()
	{
		// Engine and game statics outlive a test, so each one is reset here: the mute test leaves
		// musicPlaying false and the volume at 0, and the loss test leaves highScoreState at 1.
		Host.Reset();
		GameManager.difficultyLevel = 0;
		GameManager.highScoreState = 0;
		GameManager.musicPlaying = true;
		AudioListener.volume = 1;
		Host.AddScene("Menu", Scenes.Menu);
		Host.AddScene("MainScene", Scenes.MainScene);
		// The Game Manager is created before MainScene is loaded, and three frames pass before any
		// test acts.
		new GameObject("Game Manager").AddComponent<GameManager>();
		Application.LoadLevel("MainScene");
		Host.Frames(3);
	}

	/// <summary>
	/// Passes when the two points are less than 0.1 apart, and the message shows both points.
	/// </summary>
	static void Near(Vector3 want, Vector3 got) { Assert.True((want - got).magnitude < 0.1f, want + " != " + got); }

	// Games played and won on Easy, from the score server's tables.
	static int[] Stats()
	{
		// The tables list levels in ascending order starting at 0, so the first "played:" match is
		// the level 0 section.
		string data = new WebClient().DownloadString("http://scores.example/index.jsp");
		// The body is form-escaped, and UnescapeDataString leaves '+' alone, so '+' must become a
		// space before %XX is decoded.
		Match m = Regex.Match(Uri.UnescapeDataString(data.Replace('+', ' ')), @"played: (\d+), won: (\d+)");
		return new[] { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) };
	}

	[Fact]
	public void MovesOnTheSphereCameraFollowsPauseMuteWalkerCurlSpin()
	{
		Play();
		Transform p = P.transform, cam = Go("Main Camera").transform, walker = Go("First Person Controller").transform, pack = Go("HealthPack").transform;
		Vector3 start = p.position, facing = p.forward, packFacing = pack.forward;
		Host.Axis("Vertical", 1);
		Host.Frames(30);
		Host.Axis("Vertical", 0);
		Host.Frames(2);
		// The player moved more than 4 units yet stays 50 from the centre. The camera sits on the
		// same ray at 50 + 25 * 1.3 = 82.5.
		Assert.True((p.position - start).magnitude > 4);
		Assert.Equal(50, p.position.magnitude, 2);
		Near(p.position.normalized * (50 + 25 * 1.3f), cam.position);
		Assert.True(walker.position.z > 2);
		Host.Axis("Horizontal", 1);
		Host.Frames(10);
		Host.Axis("Horizontal", 0);
		// A dot product between 0.5 and 0.97 means the player turned between about 14 and 60
		// degrees in the 10 frames.
		Assert.InRange(Vector3.Dot(facing, p.forward), 0.5f, 0.97f);
		// A dot product below 0.9 means the health pack spun more than about 26 degrees.
		Assert.True(Vector3.Dot(packFacing, pack.forward) < 0.9f);
		Host.Hold("Jump");
		Host.Frames(5);
		Assert.True(walker.position.y > 0.3f);
		Host.Release("Jump");
		Host.Frames(60);
		// After the jump is released, 60 frames are enough for the walker to land back at exactly
		// 0.
		Assert.Equal(0, walker.position.y);

		Host.Key("P");
		Host.Frames(3);
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("GUIText TextMessagesGUI: PAUSED", Host.Texts());
		// While paused, the camera moves out to 50 + 50 * 1.3 = 115, and it returns to 82.5 once
		// play resumes.
		Near(p.position.normalized * (50 + 50 * 1.3f), cam.position);
		Host.Key("P");
		Host.Frames(3);
		Assert.Equal(1, Time.timeScale);
		Near(p.position.normalized * (50 + 25 * 1.3f), cam.position);
		Host.Key("M");
		Host.Frames(2);
		Assert.Equal(0, AudioListener.volume);
		Assert.False(GameManager.musicPlaying);
		float[] cull = cam.camera.layerCullDistances;
		// These are the cull distances of layers 7, 8 and 9.
		Assert.Equal(new float[] { 120, 200, 0 }, new[] { cull[7], cull[8], cull[9] });
	}

	[Fact]
	public void PickupsHealFuelCountBatteriesAndShipTellsWhatIsMissing()
	{
		Play();
		AdjustHealthBar.healthPoints = 40;
		foreach (string n in new[] { "HealthPack", "FuelCell1", "FuelCell2", "SpaceShip" })
			Host.Send(P, "OnTriggerEnter", Go(n));
		Host.Frames(2);
		Assert.Equal(100, AdjustHealthBar.healthPoints);
		Assert.Null(Go("HealthPack"));
		Assert.Null(Go("FuelCell2"));
		Assert.Contains("GUIText Batteries: Batteries : 2/50", Host.Texts());
		Assert.Contains("GUIText TextMessagesGUI: You have to collect 48 more batteries to activate the ship!", Host.Texts());
		Host.Send(P, "OnTriggerEnter", Go("FlameThrowerPickup"));
		Host.Frames(1);
		// The flame thrower pickup fills the fuel to 100, and the gauge then draws its first box.
		Assert.Equal(100, AdjustFuelLevel.fuelCharge);
		Assert.Contains("Box: fuel1", Host.ScreenLines);
	}

	[Fact]
	public void SpaceFiresDrainsFuelStepsGaugeFlamesAgeAndLightFollows()
	{
		Play();
		Host.Send(P, "OnTriggerEnter", Go("FlameThrowerPickup"));
		ParticleEmitter flames = Go("FlameThrower").particleEmitter;
		Light light = Go("FlameLight").light;
		Host.Hold("Space");
		Host.Frames(250);
		Assert.Equal(75, AdjustFuelLevel.fuelCharge, 1); // 5 a second on Easy for 5 s
		Assert.True(flames.emit && P.audio.isPlaying);
		Assert.Contains("Box: fuel2", Host.ScreenLines);
		// Some particle must have grown past 1.5 and slowed below 0.5, which only older flames can
		// do.
		Assert.Contains(flames.particles, f => f.size > 1.5f && f.velocity.magnitude < 0.5f);
		Assert.True(light.enabled && flames.particleCount > 40);
		// The light's intensity follows the particle count, at 2 per 50 particles.
		Assert.Equal(flames.particleCount * 2f / 50, light.intensity, 3);
		Host.Release("Space");
		Host.Frames(60);
		Assert.False(flames.emit || P.audio.isPlaying || light.enabled);
	}

	[Fact]
	public void ZombiesSpawnChaseHurtOncePerSecondBurnAndDie()
	{
		Play();
		Host.Frames(60);
		GameObject[] zombies = GameObject.FindGameObjectsWithTag("zombie");
		Assert.Equal(50, zombies.Length);
		GameObject z = zombies[0];
		// The zombie is placed 10 behind and 1 below the player, about 10.05 away, with the
		// identity rotation. After 22 frames it must be within 7.
		z.transform.position = P.transform.position + new Vector3(0, -1, -10);
		z.transform.rotation = Quaternion.identity;
		Host.Frames(2);
		Assert.True(z.audio.isPlaying);
		Host.Frames(20);
		Assert.True((z.transform.position - P.transform.position).magnitude < 7);

		// Both sends fall in the same frame, and the third comes 40 frames later, yet only one
		// point is lost. The fourth comes 55 frames after the first and costs a second point, so a
		// bite counts only after a gap between 40 and 55 frames.
		Host.Send(P, "OnCollisionStay", z);
		Host.Send(P, "OnCollisionStay", z);
		Host.Frames(40);
		Host.Send(P, "OnCollisionStay", z);
		Assert.Equal(99, AdjustHealthBar.healthPoints);
		Host.Frames(15);
		Host.Send(P, "OnCollisionStay", z);
		Assert.Equal(98, AdjustHealthBar.healthPoints);

		// A flame hit turns on the zombie's child emitter. After 100 frames, the zombie has played
		// its death animation and lost its Rigidbody.
		Host.Send(Go("FlameThrower"), "OnParticleCollision", z);
		Assert.True(z.GetComponentInChildren(typeof(ParticleEmitter)).particleEmitter.emit);
		Host.Frames(100);
		Assert.Equal("zombie_die", z.animation.lastPlayed);
		Assert.Null(z.rigidbody);
	}

	[Fact]
	public void ClockMessagesHintsHealthBandsPitchAndLabels()
	{
		Play();
		Assert.Contains("GUIText TextMessagesGUI: Collect batteries and get to the spaceship!", Host.Texts());
		Host.Frames(240);
		// The first message is still up after 243 frames, counting Play's three. It is gone by 263
		// frames, and by 513 frames the movement hint shows and the clock reads 00:10.
		Assert.Contains("GUIText TextMessagesGUI: Collect batteries and get to the spaceship!", Host.Texts());
		Host.Frames(20);
		Assert.DoesNotContain(Host.Texts(), t => t.StartsWith("GUIText TextMessagesGUI"));
		Host.Frames(250);
		Assert.Contains("GUIText TextMessagesGUI: Use W,A,S,D to move around the sphere", Host.Texts());
		Assert.Contains("GUIText Score: 00:10", Host.Texts());
		// Health 60 gives the second box and a camera pitch of 1.01. Health 10 gives the fourth
		// box and a pitch of 1.03.
		AdjustHealthBar.healthPoints = 60;
		Host.Frames(1);
		Assert.Contains("Box: health2", Host.ScreenLines);
		Assert.Equal(1.01f, Go("Main Camera").audio.pitch);
		AdjustHealthBar.healthPoints = 10;
		Host.Frames(1);
		Assert.Contains("Box: health4", Host.ScreenLines);
		Assert.Equal(1.03f, Go("Main Camera").audio.pitch);
		Assert.Contains("Label: Health", Host.ScreenLines);
		// The fuel label appears only after the flame thrower has been picked up.
		Assert.DoesNotContain("Label: Fuel", Host.ScreenLines);
		Host.Send(P, "OnTriggerEnter", Go("FlameThrowerPickup"));
		Host.Frames(2);
		Assert.Contains("Label: Fuel", Host.ScreenLines);
		Assert.Contains("GUIText TextMessagesGUI: Hold spacebar to shoot flames!", Host.Texts());
	}

	[Fact]
	public void LastBiteEndsTheGamePostsTheLossAndMenuGetsTheList()
	{
		Services.Start();
		int[] before = Stats();
		Play();
		Host.Frames(60);
		// From 1 health point, a single bite reaches 0, which stops player movement.
		AdjustHealthBar.healthPoints = 1;
		Host.Send(P, "OnCollisionStay", GameObject.FindWithTag("zombie"));
		Host.Frames(2);
		Assert.Equal(0, AdjustHealthBar.healthPoints);
		Assert.False(P.GetComponent<PlayerMovement>().enabled);
		Assert.Contains("Box: health0", Host.ScreenLines);
		Assert.Contains("GUIText TextMessagesGUI: The zombies ate your brains!", Host.Texts());
		// The clock is read here, and it must read the same 160 frames later.
		string clock = Go("Score").guiText.text;
		Host.Frames(160);
		Assert.Contains("GUIText TextMessagesGUI: Game Over", Host.Texts());
		Assert.Equal(clock, Go("Score").guiText.text);
		Host.Frames(100);
		Assert.DoesNotContain(Host.Texts(), t => t.StartsWith("GUIText TextMessagesGUI"));
		Assert.True(Services.Until(() => Application.loadedLevelName == "Menu", 200));
		Assert.Equal(1, GameManager.highScoreState);
		int[] after = before;
		// The game stat reaches the server some time after the scene change. The loop therefore
		// polls up to 200 times, 20 ms apart, until the played count moves. The won count must not
		// change for a loss.
		for (int i = 0; i < 200 && after[0] == before[0]; i++)
		{
			Thread.Sleep(20);
			after = Stats();
		}
		Assert.Equal(new[] { before[0] + 1, before[1] }, after);
	}

	[Fact]
	public void AllBatteriesTakeTheShipOffAndMenuGetsTheNameEntry()
	{
		Services.Start();
		Play();
		GameObject ship = Go("SpaceShip");
		// All 50 cells are collected before the ship is entered, so the ship takes off instead of
		// asking for batteries.
		for (int i = 1; i <= 50; i++)
			Host.Send(P, "OnTriggerEnter", Go("FuelCell" + i));
		Host.Send(P, "OnTriggerEnter", ship);
		Host.Frames(1);
		Assert.Contains("GUIText TextMessagesGUI: You escaped the planet!", Host.Texts());
		Assert.True(GameObject.FindWithTag("endGameCamera").camera.enabled);
		Assert.False(Go("Main Camera").camera.enabled);
		Assert.Null(P.collider);
		float y = ship.transform.position.y;
		Host.Frames(100);
		// The ship rises 8 units in the first 100 frames. After 300 more frames, it moves faster
		// than 20 and the explosion is emitting.
		Assert.Equal(y + 8, ship.transform.position.y, 1);
		Host.Frames(300);
		Assert.True(ship.rigidbody.velocity.magnitude > 20);
		Assert.True(Go("explosion").particleEmitter.emit);
		// Every zombie must have lost its AdjustCharacterPosition component by then.
		Assert.All(GameObject.FindGameObjectsWithTag("zombie"), z => Assert.Null(z.GetComponent<AdjustCharacterPosition>()));
		Host.Frames(600);
		Assert.True(Services.Until(() => Application.loadedLevelName == "Menu"));
		Assert.Equal(2, GameManager.highScoreState); // the stand-in's table has room: getMaxScore answers the largest int
	}
}
