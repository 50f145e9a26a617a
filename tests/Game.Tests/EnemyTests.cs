/*
 * Checks enemy behaviour by building the level with LevelScene.Build and advancing Host step by
 * step. Tests either let the level spawn its wave or turn spawning off and instantiate the enemy
 * plane prefab themselves, then damage, watch and count. Covered are hit flashes, volleys,
 * explosion and wreck deaths, kamikadze ramming, turret aim, flak burst damage, bridge damage
 * passed on to the flak, and train wagons. Deaths are confirmed through EndLevel's deadEnemyCnt
 * and the clones counted by WeaponTests.Named.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
	/// <summary>
	/// Polls before each Host.Step and stops at the first non-empty result; each step counts as
	/// 0.02 s, so Await(3) checks up to 150 times, and an empty array comes back when nothing
	/// appears in time.
	/// </summary>
	static T[] Await<T>(float seconds) where T : Object
	{
		T[] found = new T[0];
		for (int i = 0; i < seconds / 0.02f && found.Length == 0; i++, Host.Step())
			found = Object.FindObjectsOfType<T>();
		return found;
	}

	[Fact]
	public void EnemyPlane()
	{
		LevelScene s = LevelScene.Build(1);
		s.Level.planesChancePer = 100;
		// Just after the wave's first plane appears; none exist at 4.4 s in EnemyWaves.
		Host.Run(4.6f);
		AIPlane plane = s.Level.GetComponentInChildren<AIPlane>();
		Material model = plane.transform.Find("Body").GetChild(0).renderer.material;
		plane.SendMessage("TakeDamage", 1f);
		Assert.Equal(new Color(255, 255, 255, 255), model.GetColor("_Color"));
		Host.Run(0.2f);
		Assert.Equal(Color.grey, model.GetColor("_Color"));
		// one volley from both guns, with the level's damage for a LightFighter
		Bullet[] shots = Await<Bullet>(3);
		Assert.Equal(2, shots.Length);
		Assert.All(shots, b => Assert.Equal(10f, b.Damage));
		// Far beyond this plane's health of 20 at difficulty 1.
		plane.applyDamage(100);
		Host.Step();
		// the fixed seed of Host.Reset picks the explosion over the falling wreck
		Assert.False(plane);
		Assert.Equal(1, s.EndLevel.deadEnemyCnt);
		Assert.Equal(1, WeaponTests.Named("Coin(Clone)"));
	}

	[Theory]
	[InlineData(AIPlane.gunLaunch.SEEPLAYER, 0f, true)]
	[InlineData(AIPlane.gunLaunch.SEEPLAYER, 500f, false)]
	[InlineData(AIPlane.gunLaunch.AUTO, 500f, true)]
	public void PlaneFiresOnScreenOrAlways(AIPlane.gunLaunch launch, float x, bool fires)
	{
		LevelScene s = LevelScene.Build(1);
		Host.Step();
		// Placed at height 40 like spawned planes; at x = 500 the copy is off screen.
		GameObject go = (GameObject)Object.Instantiate(s.EnemyPlane, new Vector3(x, 40, 20), Quaternion.identity);
		AIPlane plane = go.GetComponent<AIPlane>();
		plane.launchType = launch;
		// Huge health so the plane cannot be killed while the test waits.
		plane.Health = 1e6f;
		plane.InitPlane(0.5f, 0.3f, 1);
		Assert.Equal(fires, Await<Bullet>(2).Length > 0);
	}

	[Fact]
	public void PlaneFallsAsBurningWreckOntoTerrain()
	{
		LevelScene s = LevelScene.Build(1);
		s.Level.SpawnEnable = false;
		Host.Step();
		GameObject go = (GameObject)Object.Instantiate(s.EnemyPlane, new Vector3(0, 40, 20), Quaternion.identity);
		AIPlane plane = go.GetComponent<AIPlane>();
		// No coin and a separate Boom explosion, so the clones counted later come only from this
		// plane.
		plane.monetObj = null;
		plane.ExplosionEffect = LevelScene.MakePrefab("Boom").transform;
		// A 1000-radius sphere centred at y −970 and tagged LevelTerrain serves as ground under
		// the falling plane.
		GameObject ground = LevelScene.Make("Ground", null, new Vector3(0, -970, 20), "LevelTerrain");
		LevelScene.AddSphere<Collider>(ground, 1000);
		ground.SetActive(true);
		// a seed whose first roll is above 70 picks the falling wreck
		int seed = 0;
		// Finds the first positive seed whose first Range(0, 100) roll exceeds 70, then sets it
		// again so the plane's own first roll repeats that value.
		do { Random.seed = ++seed; } while (Random.Range(0, 100) <= 70);
		Random.seed = seed;
		// shot down to exactly 0, it spins as it falls
		plane.applyDamage(plane.Health);
		Host.Step();
		Assert.True(plane);
		Assert.Equal(LayerMask.NameToLayer("EnemyDestroy"), go.layer);
		Assert.Equal(Color.black, go.transform.Find("Body").GetChild(0).renderer.material.GetColor("_Color"));
		Transform fire = plane.DeadFireContainer[0].GetChild(0);
		Host.Run(0.2f);
		Assert.True(Vector3.Angle(Vector3.up, go.transform.up) > 10);
		float y = 40;
		// At most 150 steps, keeping the plane's last height before it is destroyed.
		for (int i = 0; i < 150 && plane; i++, Host.Step())
			y = go.transform.position.y;
		// it fell onto the ground (top at 30) and blew up there; its fire outlives it by DeadFireTimeOut
		Assert.True(y < 35);
		Assert.False(plane);
		Assert.Equal(1, s.EndLevel.deadEnemyCnt);
		Assert.True(fire && fire.parent == null);
		Assert.Equal(1, WeaponTests.Named("Boom(Clone)"));
		Host.Run(1);
		Assert.False(fire);
		// the explosion goes after 3 s
		Host.Run(2);
		Assert.Equal(0, WeaponTests.Named("Boom(Clone)"));
	}

	[Fact]
	public void KamikadzeRamsThePlayer()
	{
		LevelScene s = LevelScene.Build(1);
		s.Level.SpawnEnable = false;
		Host.Step();
		// Starts 30 along x and z from the player at the player's height, with health no shot can
		// use up, so only the ram destroys it.
		GameObject go = (GameObject)Object.Instantiate(s.EnemyPlane, PlayerScript.getPosition + new Vector3(30, 0, 30), Quaternion.identity);
		go.GetComponent<AIPlane>().Health = 1e6f;
		go.AddComponent<Kamikadze>();
		Host.Run(2);
		Assert.False(go);
		Assert.Equal(1, s.EndLevel.deadEnemyCnt);
		Assert.Equal(2, PlayerPrefs.GetInt("playerLives"));
	}

	[Fact]
	public void GroundTurret()
	{
		LevelScene s = LevelScene.Build(1);
		s.Level.SpawnEnable = false;
		s.Level.veniclesChancePer = 100;
		Host.Run(8.9f);
		Vector3 aim = PlayerScript.getPosition - s.Turret.Turret.position;
		// The turret body is compared on the horizontal plane only, the tilting gun against the
		// full direction.
		aim.y = 0;
		Assert.True(Vector3.Angle(s.Turret.Turret.forward, aim) < 2);
		Assert.True(Vector3.Angle(s.Turret.tiltableGun.forward, PlayerScript.getPosition - s.Turret.tiltableGun.position) < 2);
		Assert.NotEmpty(Await<Bullet>(1));
		// A 1-damage hit swaps the gun's shader for the flash and back 0.2 s later.
		s.Turret.SendMessage("TakeDamage", 1f);
		Assert.Equal("Mobile/Vertex Colored", s.Turret.turretRenderers[0].material.shader.name);
		Host.Run(0.2f);
		Assert.Equal("Mobile/Diffuse", s.Turret.turretRenderers[0].material.shader.name);
		s.Turret.applyDamage(100);
		Host.Step();
		Assert.False(s.Turret);
		Assert.Equal(1, s.EndLevel.deadEnemyCnt);
		Assert.Equal(1, WeaponTests.Named("Coin(Clone)"));
	}

	[Fact]
	public void Flak()
	{
		LevelScene s = LevelScene.Build(1);
		s.Level.SpawnEnable = false;
		// no contact hit: the shell bursts at the player's height
		s.FlakShell.GetComponent<BulletZenit>().detectionRadius = 0;
		// Assert.Single also fails if a second shell is out within 5 s.
		BulletZenit shell = Assert.Single(Await<BulletZenit>(5));
		// The shell ends inactive rather than destroyed, so the loop watches activeSelf, for at
		// most 150 steps.
		for (int i = 0; i < 150 && shell.gameObject.activeSelf; i++)
			Host.Step();
		float d = Vector3.Distance(shell.transform.position, PlayerScript.getPosition);
		// For example, a burst 2 units away expects 100 − 10 × 0.6 = 94, to three decimals.
		Assert.Equal(100 - 10 * (1 - d / 5), PlayerScript.instance.Health, 3);
		Assert.Equal(1, WeaponTests.Named("Explosion(Clone)"));
	}

	[Fact]
	public void BridgeDamageKillsFlak()
	{
		LevelScene s = LevelScene.Build(1);
		GameObject bridge = LevelScene.Make("Bridge", null, new Vector3(-12, 0, 20));
		bridge.AddComponent<BridgeDestroyTrigger>().Health = 50;
		// Damage goes to the deck child; the flak under the bridge is untouched by the first 30
		// and gone once the total reaches the bridge's 50.
		damageToRootObj deck = LevelScene.Make("Deck", bridge.transform, Vector3.zero).AddComponent<damageToRootObj>();
		deck.gameObject.SetActive(true);
		bridge.SetActive(true);
		s.Flak.transform.parent = bridge.transform;
		Host.Step();
		deck.applyDamage(30);
		Host.Step();
		Assert.Equal(30f, s.Flak.Health);
		deck.applyDamage(30);
		Host.Step();
		Assert.False(s.Flak);
		Assert.Equal(1, s.EndLevel.deadEnemyCnt);
	}

	[Fact]
	public void Train()
	{
		LevelScene s = LevelScene.Build(2);
		s.Level.veniclesChancePer = 100;
		GameObject go = LevelScene.Make("Train", null, new Vector3(0, 0, 30));
		Animation anim = go.AddComponent<Animation>();
		anim.AddClip(new AnimationClip(), "Run");
		AITrain train = go.AddComponent<AITrain>();
		train.ExplosionEffect = s.Explosion.transform;
		train.monetObj = s.Coin.transform;
		train.animationEnable = true;
		AITrainWagon[] wagons = new AITrainWagon[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject w = LevelScene.Make("Wagon" + i, go.transform, new Vector3(0, 0, 10 * i));
			w.AddComponent<BoxCollider>();
			LevelScene.AddModel(w.transform, "Model");
			wagons[i] = w.AddComponent<AITrainWagon>();
			wagons[i].Health = 10;
			w.SetActive(true);
		}
		go.SetActive(true);
		Host.Step();
		// The run animation starts at speed 0.1 and drops to 0.1 / 400 once a wagon dies.
		Assert.True(anim["Run"].enabled);
		Assert.Equal(0.1f, anim["Run"].speed);
		// hard: 10 health becomes 13.5
		wagons[1].applyDamage(13);
		Host.Run(0.04f);
		// 13 damage leaves wagon 1 with 0.5 of its 13.5, so nothing is wrecked; the extra 1 kills
		// it, and wagon 0 then gets a Rigidbody and turns black too.
		Assert.Null(wagons[0].GetComponent<Rigidbody>());
		wagons[1].applyDamage(1);
		Host.Run(0.04f);
		Assert.NotNull(wagons[0].GetComponent<Rigidbody>());
		Assert.Equal(Color.black, wagons[0].transform.GetChild(0).renderer.material.GetColor("_Color"));
		Assert.Equal(0.1f / 400, anim["Run"].speed);
		Assert.Equal(1, WeaponTests.Named("Coin(Clone)"));
		// explosions 0.05 s apart by index: Wagon0 is 1, Wagon1 is 3
		Assert.Equal(0, WeaponTests.Named("Explosion(Clone)"));
		Host.Run(0.1f);
		Assert.Equal(1, WeaponTests.Named("Explosion(Clone)"));
		Host.Run(0.1f);
		Assert.Equal(2, WeaponTests.Named("Explosion(Clone)"));
		Host.Run(4);
		Assert.False(train);
	}
}
