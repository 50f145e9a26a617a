/*
 * Checks the LevelConroller: player spawn and difficulty settings, wave timing, difficulty-scaled
 * health, wave bookkeeping, the tmpSpawnDisable pause, logging for bad wave data, spline flight
 * and wrap modes, the hand-over to Kamikadze at a path's end, and the gizmo-time editing. Most
 * tests use LevelScene.Build and Host.Run; those needing no level call Host.Reset and build a few
 * objects by hand. Messages are checked by capturing Console.Out around the play with Log.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Spawned planes live inside the copied path under the LevelConroller, so searching its
	/// children finds them all.
	/// </summary>
	static AIPlane[] Planes(LevelScene s) { return s.Level.GetComponentsInChildren<AIPlane>(); }

	// What the game logs while play runs.
	internal static string Log(Action play)
	{
		// Console.Out is restored in finally, so a throwing play leaves later output uncaptured;
		// only text written to Console.Out is collected.
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		try { play(); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	[Fact]
	public void LevelStart()
	{
		LevelScene s = LevelScene.Build(1);
		// The prefab's health is set to 1, yet the spawned player reports 100.
		s.Level.GetComponent<SpawnPlayer>().PlayerPlanes[0].GetComponent<PlayerScript>().Health = 1;
		Host.Step();
		GameObject player = GameObject.Find("Player");
		Assert.Equal("PlayerMove", player.transform.parent.name);
		Assert.Equal(100f, player.GetComponent<PlayerScript>().Health);
		Assert.Equal(1, s.Level.currentDifficultyLevel);
		// At difficulty 1 the level sets the coin values to 50 and 10.
		Assert.Equal(50, PlayerPrefs.GetInt("bigCoin"));
		Assert.Equal(10, PlayerPrefs.GetInt("smallCoin"));
	}

	[Fact]
	public void EnemyWaves()
	{
		LevelScene s = LevelScene.Build(1);
		Host.Run(4.4f);
		Assert.Empty(Planes(s));
		Transform path = s.Level.transform.Find("Wave1(Clone)");
		// The path copy sits at height 40, and its Path1 child becomes the plane's parent.
		Assert.Equal(new Vector3(0, 40, 0), path.position);
		Host.Run(0.2f);
		AIPlane plane = Assert.Single(Planes(s));
		Assert.Equal(path.GetChild(0), plane.transform.parent);
		Assert.Equal(10f, plane.bulletDamage);
		Assert.Equal(AIPlane.gunLaunch.SEEPLAYER, plane.launchType);
		// The sub-path's timeoutSpawn later, the second of three planes is out.
		Host.Run(1.5f);
		Assert.Equal(2, Planes(s).Length);
	}

	[Theory]
	[InlineData(0, 14f)]
	[InlineData(1, 20f)]
	[InlineData(2, 27f)]
	public void EnemyHealthScaledByDifficulty(int difficulty, float health)
	{
		LevelScene s = LevelScene.Build(difficulty);
		Host.Run(4.6f);
		Assert.Equal(health, Assert.Single(Planes(s)).Health, 3);
	}

	[Fact]
	public void EachWaveSpawnedOnceThenAllSpawned()
	{
		LevelScene s = LevelScene.Build(1);
		LevelConroller.MainTraectory first = s.Level.LevelEnemies[0];
		// Reuses the first wave's path prefab and sub-path, with two planes 1 s apart.
		LevelConroller.MainTraectory second = new LevelConroller.MainTraectory { TraectoryPrefab = first.TraectoryPrefab, speed = first.speed };
		LevelConroller.SubTraectory part = first.SubTraect[0];
		second.SubTraect.Add(new LevelConroller.SubTraectory { Traectory = part.Traectory, EnemyPrefab = part.EnemyPrefab, count = 2, timeoutSpawn = 1 });
		s.Level.LevelEnemies.Add(second);
		string log = Log(() => Host.Run(30));
		// 3 + 2 planes, plus the turret and the flak
		Assert.Equal(7, s.EndLevel.allEnemyCnt);
		Assert.Equal(1, s.Level.CurrentWave);
		// The completion message appears exactly once, though play runs well past the last spawn.
		Assert.Single(log.Split('\n'), l => l.Trim() == "All Enemies Spawned");
		Assert.True(first.SubTraect[0].spawned && second.SubTraect[0].spawned);
	}

	[Fact]
	public void TmpSpawnDisablePausesSpawning()
	{
		LevelScene s = LevelScene.Build(1);
		PlayerPrefs.SetInt("tmpSpawnDisable", 1);
		string log = Log(() => Host.Run(10));
		Assert.False(s.Level.SpawnEnable);
		// Three pause messages in 10 s while the key is set; after it is deleted, 8 more seconds
		// bring no wave copy, so only the turret and flak are counted.
		Assert.Equal(3, log.Split('\n').Count(l => l.Trim() == "Spawn paused"));
		PlayerPrefs.DeleteKey("tmpSpawnDisable");
		Host.Run(8);
		Assert.Null(s.Level.transform.Find("Wave1(Clone)"));
		Assert.Equal(2, s.EndLevel.allEnemyCnt);
	}

	[Theory]
	[InlineData(false, "No enemy prefab assigned!")]
	[InlineData(true, "ERROR: Cant find unit load stats!!! - Mystery")]
	public void MissingPrefabOrStatsLoggedAndSkipped(bool unknownType, string message)
	{
		LevelScene s = LevelScene.Build(1);
		// A null prefab, or a plane of type Unknown for which no stats exist; each case logs its
		// message three times in 9 s and yields no plane and no exception.
		s.Level.LevelEnemies[0].SubTraect[0].EnemyPrefab = unknownType ? s.MakeEnemyPlane("Mystery", AirStrike.TechniqueTypes.Unknown) : null;
		string log = Log(() => Host.Run(9));
		Assert.Equal(3, log.Split('\n').Count(l => l.Trim() == message));
		Assert.Empty(Planes(s));
		Assert.DoesNotContain("Exception", log);
	}

	[Fact]
	public void SceneWithoutEnemyStatsLogged()
	{
		Host.Reset();
		// Level 7 named Level9 without LevelScene.Build; the error is logged as the LevelConroller
		// wakes on activation.
		Host.LoadLevel(7, "Level9");
		GameObject level = LevelScene.Make("LevelConroller", null, Vector3.zero);
		level.AddComponent<SpawnPlayer>().PlayerPlanes = new[] { LevelScene.MakePlayerPlane("PlayerPlane_1", LevelScene.MakePrefab("Bullet")) };
		level.AddComponent<LevelConroller>();
		Assert.Contains("ERROR: Cant find any enemy units stats!!!", Log(() => level.SetActive(true)));
	}

	[Fact]
	public void PathFlight()
	{
		LevelScene s = LevelScene.Build(1);
		Host.Run(4.6f);
		AIPlane plane = Assert.Single(Planes(s));
		plane.Health = 1e6f;
		SplineAnimator anim = plane.GetComponent<SplineAnimator>();
		Vector3 start = plane.transform.position;
		Host.Run(1);
		// Position equals the spline sampled at passedTime, and z falls as the nodes run from z 90
		// toward −90.
		Assert.Equal(anim.spline.GetPositionOnSpline(anim.passedTime), plane.transform.position);
		Assert.True(plane.transform.position.z < start.z - 5);
		// the whole path takes 1 / speed = 12.5 s; it goes past 0.98 and is destroyed
		Host.Run(11);
		Assert.True(plane);
		Host.Run(1);
		Assert.False(plane);
		Assert.True(s.Level.transform.Find("Wave1(Clone)"));
	}

	[Theory]
	[InlineData(WrapMode.Once, 100f)]
	[InlineData(WrapMode.Loop, 25f)]
	[InlineData(WrapMode.PingPong, 75f)]
	public void SplineWrapModes(WrapMode mode, float z)
	{
		Host.Reset();
		GameObject path = LevelScene.Make("Path", null, Vector3.zero);
		LevelScene.Make("A", path.transform, Vector3.zero).SetActive(true);
		LevelScene.Make("B", path.transform, new Vector3(0, 0, 100)).SetActive(true);
		Spline spline = path.AddComponent<Spline>();
		path.SetActive(true);
		GameObject plane = LevelScene.Make("Plane", null, Vector3.zero);
		SplineAnimator anim = plane.AddComponent<SplineAnimator>();
		anim.spline = spline;
		anim.speed = 0;
		// Two nodes 100 apart on z and speed 0 keep passedTime at 1.25: Once clamps it to 1 (z
		// 100), Loop wraps it to 0.25 (z 25), PingPong reflects it to 0.75 (z 75).
		anim.passedTime = 1.25f;
		anim.wrapMode = mode;
		plane.SetActive(true);
		Host.Step();
		Assert.Equal(z, plane.transform.position.z, 3);
	}

	[Fact]
	public void PathEndHandsOverToKamikadze()
	{
		LevelScene s = LevelScene.Build(1);
		Host.Step();
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(s.EnemyPlane, new Vector3(0, 40, 30), Quaternion.identity);
		SplineAnimator anim = go.GetComponent<SplineAnimator>();
		anim.destroyAfterEnd = false;
		anim.kamikadze = true;
		// A spline with no nodes; with passedTime 0.99 one step finishes the path.
		anim.spline = LevelScene.Make("Path", null, Vector3.zero).AddComponent<Spline>();
		anim.passedTime = 0.99f;
		Kamikadze dive = go.AddComponent<Kamikadze>();
		// Starts disabled; with destroyAfterEnd off and kamikadze on, the animator's end of path
		// must disable itself and enable the dive.
		dive.enabled = false;
		Host.Step();
		Assert.False(anim.enabled);
		Assert.True(dive.enabled);
	}

	[Fact]
	public void LevelEditing()
	{
		LevelScene s = LevelScene.Build(1);
		LevelConroller.MainTraectory wave = s.Level.LevelEnemies[0];
		Transform path = wave.TraectoryPrefab.transform;
		LevelScene.Make("Path2", path, Vector3.zero).SetActive(true);
		s.Level.DebugPlane = s.EnemyPlane;
		wave.reCalcSubTraectories = true;
		s.Turret.DRAWRadius = true;
		// Drawing gizmos regenerates the sub-paths, one per child of the path prefab (Path1 and
		// the new Path2), each with count 1 and the DebugPlane prefab, and clears the flag; only
		// the turret, with DRAWRadius on, draws a wire sphere of its attackRadius.
		Host.DrawGizmos();
		Assert.False(wave.reCalcSubTraectories);
		Assert.Equal(new[] { path.GetChild(0), path.GetChild(1) }, wave.SubTraect.Select(t => t.Traectory));
		Assert.All(wave.SubTraect, t => Assert.Equal(1, t.count));
		Assert.All(wave.SubTraect, t => Assert.Same(s.EnemyPlane, t.EnemyPrefab));
		Gizmos.Drawing d = Assert.Single(Gizmos.drawn);
		Assert.Equal("WireSphere", d.kind);
		Assert.Equal(100f, d.radius);
		Assert.Equal(s.Turret.transform.position, d.center);
	}
}
