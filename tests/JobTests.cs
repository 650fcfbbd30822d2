/*
 * Each test rebuilds the scene through Program.Build, drives it with the typed lines Program.Run
 * takes, then checks component fields or Run's status line. Place drops a copy of an
 * ObstacleSpawner pool entry into the runner's lane so a collision can be timed. Engine's clock is
 * static and Build does not reset it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the engine stand-in's state is static, so these run one at a time.
public class JobTests
{
	StateMachine sm;
	HitManager hm;
	ObstacleSpawner obstacles;

	public JobTests()
	{
		Program.Build();
		sm = Program.runner.GetComponent<StateMachine>();
		hm = Program.runner.GetComponent<HitManager>();
		obstacles = Program.spawner.GetComponent<ObstacleSpawner>();
		// Only obstacles placed by a test then appear.
		obstacles.spawnChancePerThousand = 0;
	}

	// An obstacle of the spawner's pool, x units ahead in the runner's lane.
	ObstacleProperties Place(int kind, float x)
	{
		// Pool templates have no pig, so the copy is given the runner, as spawned ones are; its z
		// is the runner's lane.
		GameObject ob = (GameObject)MonoBehaviour.Instantiate(obstacles.pool[kind], new Vector3(x, 0, sm.lrbalance), new Quaternion());
		ob.GetComponent<PlatformController>().pig = Program.runner;
		return ob.GetComponent<ObstacleProperties>();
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
	public void SpeedGrowsWhileRunningAndReachesTheAnimator()
	{
		Program.Run("1");
		Assert.Equal(0f, sm.speed);
		Program.Run("1, Fire1");
		Program.Run("50");
		// The 50 frames after Fire1's 0.5 add 0.03, that is 0.0006 a frame.
		Assert.Equal(0.53f, sm.speed, 4);
		Program.Run("1, Mouse ScrollWheel=1");
		// 0.7306 is one more frame's 0.5306 plus 0.2.
		Assert.Equal(0.7306f, sm.speed, 4);
		Assert.Equal(sm.speed, Program.runner.GetComponent<Animator>().GetFloat("speed"));
	}

	[Fact]
	public void LanesStepOncePerTwentyFramesWithinThree()
	{
		Program.Run("20, Horizontal=-1");
		Assert.Equal(1, sm.lrbalance);
		Program.Run("20, Horizontal=1");
		Assert.Equal(0, sm.lrbalance);
		Program.Run("40, Horizontal=1");
		// From lane 0, 40 frames at +1 would make two steps; the lane stops at -1, the lowest of
		// the three.
		Assert.Equal(-1, sm.lrbalance);
		Assert.Equal(-1, Program.runner.transform.position.z);
	}

	[Fact]
	public void VerticalJumpsAndSlidesWhileHeld()
	{
		Animator animator = Program.runner.GetComponent<Animator>();
		Program.Run("1, Vertical=1");
		Assert.True(sm.jumping && animator.GetBool("Jumping") && !sm.sliding);
		Program.Run("1, Vertical=-1");
		Assert.True(sm.sliding && animator.GetBool("Sliding") && !sm.jumping);
		Program.Run("1");
		Assert.False(sm.sliding || animator.GetBool("Sliding") || sm.jumping || animator.GetBool("Jumping"));
	}

	[Fact]
	public void ScoreCountsWholeSecondsOfRunningAndCarriesTheRest()
	{
		Program.Run("100");
		Program.Run("1, Fire1");
		// 1 + 74 running frames is 1.5 s, score 1; 40 more give 2.3 s, score 2, so the 0.5 s
		// remainder is kept and the 100 idle frames count for nothing.
		Assert.StartsWith("Score: 1 |", Program.Run("74"));
		Assert.StartsWith("Score: 2 |", Program.Run("40"));
	}

	[Fact]
	public void WorldMovesAtFourTimesSpeed()
	{
		Program.Run("1, Fire1");
		Transform obstacle = Place(0, 20).transform, segment = Program.spawner.GetComponent<BridgeSpawner>().pool[0].transform;
		Program.Run("1");
		float ox = obstacle.position.x, sx = segment.position.x;
		Program.Run("1");
		// That is 4 × speed × 0.02 a frame, about 0.04 at speed 0.5.
		Assert.Equal(4 * sm.speed * 0.02f, ox - obstacle.position.x, 4);
		Assert.Equal(4 * sm.speed * 0.02f, sx - segment.position.x, 4);
	}

	[Fact]
	public void BridgeStaysUnderAndAheadOfRunner()
	{
		Program.Run("1, Fire1");
		Program.Run("3000");
		GameObject[] pool = Program.spawner.GetComponent<BridgeSpawner>().pool;
		Assert.All(pool, s => Assert.InRange(s.transform.position.x, -31f, 90f));
		Assert.All(pool, s => Assert.Equal(0, s.transform.position.z));
		Assert.Contains(pool, s => Math.Abs(s.transform.position.x) <= 3);
	}

	[Fact]
	public void ObstaclesSpawnWhileRunningAtTheirChanceOnePerLane()
	{
		obstacles.spawnChancePerThousand = 1000;
		Assert.EndsWith("obstacles 0", Program.Run("5"));
		obstacles.spawnChancePerThousand = 0;
		Program.Run("1, Fire1");
		Assert.EndsWith("obstacles 0", Program.Run("1900"));
		obstacles.spawnChancePerThousand = 1000;
		for (int i = 0; i < 20; i++)
		{
			if (i == 10) // score/40 adds to the chance
			{
				obstacles.spawnChancePerThousand = 0;
				// A score of 40000 adds 40000/40 = 1000, so a spawn is still certain each frame.
				Program.runner.GetComponent<ScoreCounter>().score = 40000;
			}
			Program.Run("1");
			// Obstacles still at the spawner's x of 30 are this frame's spawns.
			var spawned = Engine.Scene.FindAll(o => o.GetComponent<ObstacleProperties>() != null && o.transform.position.x == 30);
			Assert.InRange(spawned.Count, 1, 2);
			Assert.Equal(spawned.Count, spawned.Select(o => o.transform.position.z).Distinct().Count());
			Assert.All(spawned, o => Assert.Same(Program.runner, o.GetComponent<PlatformController>().pig));
		}
	}

	[Fact]
	public void MeetingAnObstacleCostsItsDamageAndSlowdown()
	{
		Program.Run("1, Fire1");
		ObstacleProperties op = Place(0, 1);
		Program.Run("20");
		Assert.Equal(100 - op.HitDamage, hm.hp);
		// 0.512 is 0.5 plus 20 frames at 0.0006; the hit of 20 damage and 0.1 slowdown leaves hp
		// 80 and speed 0.412.
		Assert.Equal(0.512f - op.slowdownAmout, sm.speed, 4);
	}

	[Fact]
	public void JumpingOrSlidingSkipsOnlyItsOwnKind()
	{
		Program.Run("1, Fire1");
		Place(0, 1);
		Program.Run("20, Vertical=1");
		Place(1, 1);
		Program.Run("20, Vertical=-1");
		Assert.Equal(100, hm.hp);
		ObstacleProperties op = Place(1, 1);
		// Entry 0 is skipped by jumping and entry 1 by sliding, so jumping at entry 1 still costs
		// its damage.
		Program.Run("20, Vertical=1");
		Assert.Equal(100 - op.HitDamage, hm.hp);
	}

	[Fact]
	public void ObstacleCostsOnceAndSpeedFloors()
	{
		Program.Run("1, Fire1");
		ObstacleProperties op = Place(1, 1);
		op.slowdownAmout = 5;
		op.EnableRigidBodyOnCollision = false;
		Program.Run("20");
		// A slowdown of 5 would push the speed below zero, but it floors between 0.01 and 0.02;
		// the frozen obstacle then barely moves, so leaving the lane and coming back meets it
		// again, still for a single charge.
		Assert.InRange(sm.speed, 0.01f, 0.02f);
		Program.Run("1, Horizontal=1");
		Program.Run("21, Horizontal=-1");
		Assert.Equal(100 - op.HitDamage, hm.hp);
	}

	[Fact]
	public void HealthHeldWithinRangeAndZeroEndsTheRun()
	{
		Program.Run("1, Fire1");
		Place(0, 1).HitDamage = -50;
		Program.Run("25");
		// Damage of -50 heals, but hp caps at 120; 200 damage floors it at 0 and ends the run for
		// good.
		Assert.Equal(120, hm.hp);
		Place(0, 1).HitDamage = 200;
		Program.Run("25");
		Assert.Equal(0, hm.hp);
		Assert.False(sm.gameRunning);
		Program.Run("1, Fire1");
		Assert.False(sm.gameRunning);
		Assert.Equal(0f, sm.speed);
	}

	[Fact]
	public void HitObstacleBlowsAwayOnceThenLeaves()
	{
		ObstacleProperties op = Place(0, 0);
		Rigidbody rb = op.GetComponent<Rigidbody>();
		Program.Run("1");
		Assert.Equal(RigidbodyConstraints.None, rb.constraints);
		Assert.True(rb.velocity.x > 0);
		rb.velocity = new Vector3();
		// DestroyDelay 2 s is 100 frames: still there after 96 frames, gone after 106; the zeroed
		// velocity staying 0 shows the blast came once.
		Program.Run("95");
		Assert.Equal(0f, rb.velocity.x);
		Assert.Contains(op.gameObject, Engine.Scene);
		Program.Run("10");
		Assert.DoesNotContain(op.gameObject, Engine.Scene);
		GameObject missed = Place(1, 40).gameObject;
		Program.Run("2990");
		Assert.Contains(missed, Engine.Scene);
		Program.Run("20");
		Assert.DoesNotContain(missed, Engine.Scene);
	}

	[Fact]
	public void VignetteDarkensAsHealthFalls()
	{
		VignetteIntensityController vignette = Program.runner.GetComponent<VignetteIntensityController>();
		Place(0, 0);
		Program.Run("1");
		// hp 80 gives intensity 0.2; healing 100 caps hp at 120 and the intensity goes to 0.
		Assert.Equal(0.2f, vignette.profile.vignette.settings.intensity, 4);
		Place(0, 0).HitDamage = -100;
		Program.Run("1");
		Assert.Equal(0f, vignette.profile.vignette.settings.intensity);
	}
}
