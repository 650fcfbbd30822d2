// The host's part: builds the scene from the scripts in src/, then runs frames of 0.02 s from typed lines.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static class Program
{
	const string Usage = "Expected: frames[, Axis=value][, Button]...  e.g. 1, Fire1 or 20, Horizontal=1";
	public static GameObject runner, spawner;

	public static void Main()
	{
		Build();
		Console.WriteLine(Usage);
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.WriteLine(Run(line));
	}

	public static void Build()
	{
		// Scene is static, so it is cleared first; the tests call Build once per test and would
		// otherwise keep an earlier build's objects stepping.
		Engine.Scene.Clear();
		runner = new GameObject();
		runner.AddComponent<Animator>();
		runner.AddComponent<Rigidbody>();
		runner.AddComponent<StateMachine>().leftrightcontroller = runner;
		runner.AddComponent<HitManager>();
		runner.AddComponent<ScoreCounter>().scoreText = new GameObject();
		runner.GetComponent<ScoreCounter>().scoreText.AddComponent<Text>();
		runner.AddComponent<VignetteIntensityController>().profile = new PostProcessingProfile();

		spawner = new GameObject();
		// Spawned obstacles start at this x of 30, which the tests use to pick out fresh ones.
		spawner.transform.position = new Vector3(30, 0, 0);
		BridgeSpawner bridges = spawner.AddComponent<BridgeSpawner>();
		bridges.pig = runner;
		bridges.prefab_bridge = Prefab();
		ObstacleSpawner obstacles = spawner.AddComponent<ObstacleSpawner>();
		obstacles.pig = runner;
		obstacles.spawnChancePerThousand = 5;
		obstacles.pool = new[] { Obstacle(true), Obstacle(false) };
	}

	// A blank moving shape, kept out of the scene.
	static GameObject Prefab()
	{
		GameObject prefab = new GameObject();
		// Every new GameObject joins the scene, so the template is taken out: it gets no Start,
		// Update or collisions, and only its Instantiate copies take part.
		Engine.Scene.Remove(prefab);
		prefab.AddComponent<PlatformController>().speedMultiplier = 1;
		return prefab;
	}

	static GameObject Obstacle(bool skipByJumping)
	{
		GameObject prefab = Prefab();
		// FreezeAll stops Engine.Step moving it by its velocity until a hit sets the constraint to
		// None, as the tests show.
		prefab.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		ObstacleProperties op = prefab.AddComponent<ObstacleProperties>();
		op.EnableRigidBodyOnCollision = true;
		op.HitDamage = 20;
		op.DestroyDelay = 2;
		op.slowdownAmout = 0.1f;
		op.skipByJumping = skipByJumping;
		op.skipBySliding = !skipByJumping;
		return prefab;
	}

	// Named axes are held for all the line's frames, its buttons pressed on the first.
	public static string Run(string line)
	{
		string[] items = line.Split(',');
		// A first item that is not a whole number, or is below 1, returns the usage text and steps
		// no frame.
		if (!int.TryParse(items[0], out int frames) || frames < 1)
			return Usage;
		// Buttons are not cleared here because Engine.Step empties them after every frame.
		Input.axes.Clear();
		foreach (string[] item in items.Skip(1).Select(i => i.Split('=')))
			if (item.Length == 2)
				Input.axes[item[0].Trim()] = float.Parse(item[1], CultureInfo.InvariantCulture);
			else
				Input.buttons.Add(item[0].Trim());
		for (int i = 0; i < frames; i++)
			Engine.Step(0.02f);
		StateMachine sm = runner.GetComponent<StateMachine>();
		float[] bridge = spawner.GetComponent<BridgeSpawner>().pool.Select(s => s.transform.position.x).ToArray();
		return string.Format(CultureInfo.InvariantCulture,
			"{0} | hp {1} | speed {2:0.00} | lane {3} | jumping {4} | sliding {5} | running {6} | vignette {7:0.00} | bridge {8:0}..{9:0} | obstacles {10}",
			runner.GetComponent<ScoreCounter>().scoreText.GetComponent<Text>().text, runner.GetComponent<HitManager>().hp,
			sm.speed, sm.lrbalance, sm.jumping, sm.sliding, sm.gameRunning,
			runner.GetComponent<VignetteIntensityController>().profile.vignette.settings.intensity,
			bridge.Min(), bridge.Max(), Engine.Scene.Count(o => o.GetComponent<ObstacleProperties>() != null));
	}
}
