// The MainScene (the game's play scene) built in code as Unity's scene would hold it: the objects, tags, components
// and inspector fields the game scripts look up; clips and textures are blank placeholders named for what they stand for.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// When the scene is loaded, Host.Load wraps this builder in Host.Build. Awake therefore waits
	/// until every object here exists. The two objects turned into prefabs are skipped at that
	/// point because they are no longer in the scene.
	/// </summary>
	public static void MainScene()
	{
		const float radius = 50; // the world sphere: the mesh's first vertex (0, 0.5, 0) times the scale 100
		// Maps a direction to the point on the sphere's surface that way out from the centre:
		// on(0, 1, 0) is (0, 50, 0), the top, where the player starts.
		Func<float, float, float, Vector3> on = (x, y, z) => new Vector3(x, y, z).normalized * radius;
		// Creates a named, tagged object under parent (null for a root) at the point at; every
		// object below is made through this so all four values get set.
		Func<string, string, Vector3, Transform, GameObject> make = (name, tag, at, parent) =>
		{
			GameObject go = new GameObject(name);
			go.tag = tag;
			go.transform.parent = parent;
			go.transform.position = at;
			return go;
		};
		Func<string, AudioClip> clip = n => new AudioClip { name = n };
		Func<string, Texture2D> tex = n => new Texture2D { name = n };

		// The camera sits 25 above the top of the sphere, at (0, 75, 0).
		GameObject cam = make("Main Camera", "MainCamera", new Vector3(0, radius + 25, 0), null);
		cam.AddComponent<Camera>();
		AudioSource music = cam.AddComponent<AudioSource>();
		music.clip = clip("music");
		music.Play(); // play on awake
		cam.AddComponent<CameraCurl>();
		cam.AddComponent<SetMusic>();
		// The end-game camera sits 1.3 times the radius out, 65 from the centre, in the direction
		// (1, 0.6, 0.3). It starts disabled, so only the main camera is active at the start.
		make("End Game Camera", "endGameCamera", on(1, 0.6f, 0.3f) * 1.3f, null).AddComponent<Camera>().enabled = false;

		GameObject world = make("World", "worldSphere", Vector3.zero, null);
		world.transform.localScale = new Vector3(100, 100, 100);
		world.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = "Sphere", vertices = new[] { new Vector3(0, 0.5f, 0) } };
		world.AddComponent<Renderer>();

		GameObject player = make("PlayerGroup", "Player", on(0, 1, 0), null);
		player.AddComponent<Rigidbody>().useGravity = false;
		player.AddComponent<BoxCollider>();
		PlayerMovement movement = player.AddComponent<PlayerMovement>();
		movement.speed = 10;
		movement.rotationSpeed = 100;
		movement.flameThrowerSound = clip("flameThrower");
		movement.maxFocus = 5;
		AdjustCharacterPosition follow = player.AddComponent<AdjustCharacterPosition>();
		follow.targetCamera = cam.transform;
		follow.noTilt = true;
		PlayerCollisions collisions = player.AddComponent<PlayerCollisions>();
		collisions.itemCollect = clip("itemCollect");
		collisions.hurtSound = clip("hurt");
		collisions.zombieAttack = clip("zombieAttack");
		collisions.spaceShipTakeOff = clip("spaceShipTakeOff");
		GameObject blood = make("bloodExplosion", "Untagged", Vector3.zero, null);
		blood.AddComponent<ParticleEmitter>();
		// The blood effect is built as an ordinary object, then Host.Prefab takes it out of the
		// scene so it gets no frames of its own and serves as a template. The field holds its
		// transform.
		collisions.bloodFab = Host.Prefab(blood).transform;
		player.AddComponent<Globals>();
		// Builds a Sphere inside "player" inside PlayerGroup, all at the top point.
		make("Sphere", "Untagged", on(0, 1, 0), make("player", "Untagged", on(0, 1, 0), player.transform).transform).AddComponent<Renderer>();
		// The flamethrower sits one unit along +z from the player, at (0, 50, 1); its light below
		// is a child at the same point.
		GameObject flame = make("FlameThrower", "Untagged", on(0, 1, 0) + new Vector3(0, 0, 1), player.transform);
		ParticleEmitter flames = flame.AddComponent<ParticleEmitter>();
		flames.maxEmission = 50;
		flames.maxEnergy = 1;
		// FlameVelocity is pointed at its own object.
		flame.AddComponent<FlameVelocity>().flameThrower = flame;
		flame.AddComponent<ZombieIsHit>();
		GameObject glow = make("FlameLight", "Untagged", flame.transform.position, flame.transform);
		glow.AddComponent<Light>();
		glow.AddComponent<FlameThrowerLight>();

		GameObject score = make("Score", "Untagged", Vector3.zero, null);
		score.AddComponent<GUIText>();
		score.AddComponent<ScoreUpdater>();
		GameObject text = make("TextMessagesGUI", "Untagged", Vector3.zero, null);
		text.AddComponent<GUIText>();
		text.AddComponent<DynamicTextMessages>();
		text.AddComponent<Guide>();
		GameObject gauge = make("FuelIndicator", "Untagged", Vector3.zero, null);
		gauge.AddComponent<GUITexture>();
		AdjustFuelLevel fuel = gauge.AddComponent<AdjustFuelLevel>();
		fuel.fuel0tex = tex("fuel0");
		fuel.fuel1tex = tex("fuel1");
		fuel.fuel2tex = tex("fuel2");
		fuel.fuel3tex = tex("fuel3");
		fuel.fuel4tex = tex("fuel4");
		fuel.fuel5tex = tex("fuel5");
		AdjustHealthBar health = make("HealthBar", "Untagged", Vector3.zero, null).AddComponent<AdjustHealthBar>();
		health.health0tex = tex("health0");
		health.health1tex = tex("health1");
		health.health2tex = tex("health2");
		health.health3tex = tex("health3");
		health.health4tex = tex("health4");
		health.dyingSound = clip("dying");
		make("Labels", "Untagged", Vector3.zero, null).AddComponent<LabelsGUI>().myStyle = new GUIStyle();
		GameObject batteries = make("Batteries", "Untagged", Vector3.zero, null);
		batteries.AddComponent<GUIText>();
		batteries.AddComponent<FuelCellsUpdater>();

		// Zombies come from the spawn points around the equator and below, out of the player's sight at the start.
		GameObject spawner = make("Zombie Spawner", "Untagged", Vector3.zero, null);
		SpawnZombie spawn = spawner.AddComponent<SpawnZombie>();
		// Creates eight spawn points 45 degrees apart around the y axis. Each direction (cos,
		// -0.3, sin) has length sqrt(1.09), about 1.044, so every point lands near y = -14.4. For
		// example, i = 2 gives about (0, -14.4, 47.9).
		for (int i = 0; i < 8; i++)
			make("Spawn" + i, "zombieSpawn", on((float)Math.Cos(i * Math.PI / 4), -0.3f, (float)Math.Sin(i * Math.PI / 4)), spawner.transform).AddComponent<Renderer>();
		GameObject zombie = make("zombie", "zombie", Vector3.zero, null);
		ZombieScript script = zombie.AddComponent<ZombieScript>();
		script.zombieSound1 = clip("zombie1");
		script.zombieSound2 = clip("zombie2");
		script.zombieDying = clip("zombieDying");
		zombie.AddComponent<Rigidbody>().useGravity = false;
		zombie.AddComponent<BoxCollider>();
		zombie.AddComponent<Animation>();
		zombie.AddComponent<Renderer>();
		zombie.AddComponent<AdjustCharacterPosition>();
		ParticleEmitter burn = make("fire", "Untagged", Vector3.zero, zombie.transform).AddComponent<ParticleEmitter>();
		burn.maxEmission = 20;
		burn.maxEnergy = 1;
		// Host.Prefab removes the zombie and its fire child from the scene together, so neither is
		// updated and each copy brings both.
		spawn.zombiePrefab = Host.Prefab(zombie);

		// Direction (1, 0.6, 0) puts the ship at about (42.9, 25.7, 0).
		GameObject ship = make("SpaceShip", "spaceShip", on(1, 0.6f, 0), null);
		ship.AddComponent<EndGameAnimation>();
		ship.AddComponent<BoxCollider>();
		ParticleEmitter engine = make("Engine", "Untagged", ship.transform.position, ship.transform).AddComponent<ParticleEmitter>();
		engine.maxEmission = 50;
		engine.maxEnergy = 1;
		ParticleEmitter explosion = make("explosion", "Untagged", Vector3.zero, null).AddComponent<ParticleEmitter>();
		explosion.maxEmission = 100;
		explosion.maxEnergy = 2;

		// Pickups: one health pack, one flamethrower, and batteries enough for the hard level (150), spread over the sphere.
		Func<string, string, Vector3, GameObject> pickup = (name, tag, at) =>
		{
			GameObject p = make(name, tag, at, null);
			p.AddComponent<BoxCollider>();
			p.AddComponent<Renderer>();
			p.AddComponent<RotateObject>().rotationAmount = 90;
			return p;
		};
		// Both pickups lie near the player: on(0, 1, 0.3) is about (0, 47.9, 14.4).
		pickup("HealthPack", "healthPack", on(0, 1, 0.3f));
		pickup("FlameThrowerPickup", "flameThrower", on(0.3f, 1, 0));
		for (int i = 0; i < 150; i++)
		{
			// Lays the cells on a spiral. y steps evenly from 1 - 1/150, about 0.993, down to
			// -0.993, and r is the ring radius at that height. The angle grows 2.4 radians per
			// cell, so consecutive cells land far apart around the sphere. For i = 0, y is about
			// 0.993 and r about 0.115, which is nearly the top.
			float y = 1 - 2 * (i + 0.5f) / 150, r = (float)Math.Sqrt(1 - y * y);
			// Names run from FuelCell1 to FuelCell150.
			pickup("FuelCell" + (i + 1), "fuelCell", on(r * (float)Math.Cos(i * 2.4), y, r * (float)Math.Sin(i * 2.4)));
		}

		// Placed at the origin, the centre of the sphere.
		make("First Person Controller", "Untagged", Vector3.zero, null).AddComponent<FPSWalker>();
	}
}
