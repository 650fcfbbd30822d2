using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine stand-in's state is static, so these run one at a time.
public class JobTests
{
	StateMachine sm;
	ObstacleSpawner obstacles;

	public JobTests()
	{
		Program.Build();
		sm = Program.runner.GetComponent<StateMachine>();
		obstacles = Program.spawner.GetComponent<ObstacleSpawner>();
	}

	[Fact]
	public void FireStartsRunAtHalfSpeed()
	{
		Program.Run("5");
		Assert.False(sm.gameRunning);
		Program.Run("1, Fire1");
		Assert.True(sm.gameRunning);
		Assert.Equal(0.5f, sm.speed);
	}

	[Fact]
	public void BridgeStaysUnderAndAheadOfRunner()
	{
		obstacles.spawnChancePerThousand = 0;
		Program.Run("1, Fire1");
		Program.Run("3000");
		GameObject[] pool = Program.spawner.GetComponent<BridgeSpawner>().pool;
		Assert.All(pool, s => Assert.InRange(s.transform.position.x, -31f, 90f));
		Assert.All(pool, s => Assert.Equal(0, s.transform.position.z));
		Assert.Contains(pool, s => Math.Abs(s.transform.position.x) <= 3);
	}

	[Fact]
	public void ObstaclesSpawnAtTheirChanceOnePerLane()
	{
		obstacles.spawnChancePerThousand = 0;
		Program.Run("1, Fire1");
		Assert.EndsWith("obstacles 0", Program.Run("1900"));
		obstacles.spawnChancePerThousand = 1000;
		for (int i = 0; i < 20; i++)
		{
			Program.Run("1");
			var spawned = Engine.Scene.FindAll(o => o.GetComponent<ObstacleProperties>() != null && o.transform.position.x == 30);
			Assert.InRange(spawned.Count, 1, 2);
			Assert.Equal(spawned.Count, spawned.Select(o => o.transform.position.z).Distinct().Count());
			Assert.All(spawned, o => Assert.Same(Program.runner, o.GetComponent<PlatformController>().pig));
		}
	}
}
