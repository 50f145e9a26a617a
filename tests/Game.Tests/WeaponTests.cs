/*
 * Checks enemy and player weapons on a quiet level. It covers pooled enemy bullets and rockets,
 * homing and blast damage, the player's gun, rockets, bombs and help planes, and the pool running
 * dry. Quiet, EnemyShot and Named are shared with the other test classes. Quiet turns spawning off
 * through a PlayerPrefs flag and sets the turret's and flak's attack radius to 0, so they stay as
 * targets. Tests place objects, advance time with Host.Run or Host.Step, and read back health,
 * active flags and clone counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WeaponTests
{
	// The level without waves, with its turret and flak silent (still targets); no gun shop when !gun.
	internal static LevelScene Quiet(int difficulty = 1, bool gun = true)
	{
		LevelScene s = LevelScene.Build(difficulty);
		// Set before the first run, so no wave begins during the start-up.
		PlayerPrefs.SetInt("tmpSpawnDisable", 1);
		s.Turret.attackRadius = 0;
		s.Flak.attackRadius = 0;
		if (!gun)
			Object.DestroyImmediate(s.Skills.gameObject);
		// The short run lets every object start before the caller acts.
		Host.Run(0.1f);
		return s;
	}

	internal static Bullet EnemyShot(Vector3 offset, Vector3 force, float damage)
	{
		// The offset is from the player's position, so 3.5 along z hits the player with no force.
		Bullet b = (Bullet)BulletsManager.GetFreeBullet("EnemyBullet");
		b.Launch(PlayerScript.getPosition + offset, Quaternion.identity, force, damage);
		return b;
	}

	internal static int Named(string name)
	{
		// Counts active objects with exactly this name, such as the "(Clone)" names Unity gives to
		// copies.
		return Object.FindObjectsOfType<GameObject>().Count(g => g.name == name);
	}

	[Fact]
	public void EnemyBullets()
	{
		Quiet();
		// One shot flies at the player for 10 and one flies away. After a second both are inactive
		// again.
		Bullet hit = EnemyShot(new Vector3(0, 0, 20), new Vector3(0, 0, -2000), 10);
		Bullet away = EnemyShot(new Vector3(0, 0, 30), new Vector3(0, 0, 5000), 10);
		Host.Run(1);
		Assert.Equal(90, PlayerScript.instance.Health);
		Assert.False(hit.gameObject.activeSelf);
		Assert.False(away.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(0, 7)]
	[InlineData(1, 10)]
	[InlineData(2, 13.5f)]
	public void EnemyBulletDamageScaledByDifficulty(int difficulty, float damage)
	{
		Quiet(difficulty);
		// Launch replaces the damage and scales it once, on a new bullet's first flight as on its reuse.
		Bullet b = EnemyShot(new Vector3(0, 0, 3.5f), Vector3.zero, 10);
		Host.Step();
		// The last argument is the number of decimal places compared.
		Assert.Equal(100 - damage, PlayerScript.instance.Health, 3);
		// The same 10 relaunched must take the same amount again; 100 - 2 × 13.5 = 73 at
		// difficulty 2.
		b.Launch(PlayerScript.getPosition + new Vector3(0, 0, 3.5f), Quaternion.identity, Vector3.zero, 10);
		Host.Step();
		Assert.Equal(100 - 2 * damage, PlayerScript.instance.Health, 3);
	}

	[Fact]
	public void Missiles()
	{
		LevelScene s = Quiet();
		GameObject go = LevelScene.Make("AIRocket", null, PlayerScript.getPosition + new Vector3(20, 0, 20));
		AIRocket rocket = go.AddComponent<AIRocket>();
		rocket.explosion = s.Explosion;
		rocket.speed = 20;
		rocket.Damage = 25;
		// The rocket waits 0.3 s, then homes in from 20,0,20 at speed 20. It hits within 2.5 s for
		// 25, explodes once and is destroyed.
		rocket.AILaunchPause = true;
		rocket.AILaunchTimeOut = 0.3f;
		LevelScene.AddSphere<Collider>(go, 0.5f);
		go.SetActive(true);
		Host.Run(2.5f);
		Assert.True(rocket == null);
		Assert.Equal(75, PlayerScript.instance.Health);
		Assert.Equal(1, Named("Explosion(Clone)"));
		// The pooled Rocket flies ahead into the player; one aimed past it is gone after its timeOut.
		GameObject prefab = LevelScene.MakePrefab("EnemyRocket");
		Rocket proto = prefab.AddComponent<Rocket>();
		proto.explosion = s.Explosion;
		proto.Damage = 10;
		proto.speed = 50;
		LevelScene.AddSphere<Collider>(prefab, 0.5f);
		BulletsManager pool = Object.FindObjectOfType<BulletsManager>();
		// Appending the prefab to BulletPrefabs lets GetFreeBullet find it by name.
		pool.BulletPrefabs = pool.BulletPrefabs.Concat(new[] { prefab }).ToArray();
		Rocket hit = (Rocket)BulletsManager.GetFreeBullet("EnemyRocket");
		// 20 ahead and facing back, it flies into the player: 75 - 10 = 65.
		hit.Launch(PlayerScript.getPosition + new Vector3(0, 0, 20), Quaternion.LookRotation(Vector3.back), Vector3.zero);
		Rocket slow = (Rocket)BulletsManager.GetFreeBullet("EnemyRocket");
		slow.speed = 1;
		// At speed 1 and facing sideways it misses and is still flying after 1 s.
		slow.Launch(PlayerScript.getPosition + new Vector3(10, 0, 0), Quaternion.LookRotation(Vector3.right), Vector3.zero);
		Host.Run(1);
		Assert.Equal(65, PlayerScript.instance.Health);
		Assert.False(hit.gameObject.activeSelf);
		Assert.True(slow.gameObject.activeSelf);
		// launched again, a pooled rocket keeps its whole timeOut
		hit.speed = 1;
		hit.Launch(PlayerScript.getPosition + new Vector3(-10, 0, 0), Quaternion.LookRotation(-Vector3.right), Vector3.zero);
		// By now the slow rocket's timeOut has run out, but the relaunched one, started later, is
		// still in the air.
		Host.Run(2.1f);
		Assert.False(slow.gameObject.activeSelf);
		Assert.True(hit.gameObject.activeSelf);
		// the V-2 homes in on the player from afar
		GameObject v2 = LevelScene.Make("Fau2", null, PlayerScript.getPosition + new Vector3(60, 0, 0));
		AIFau2 fau = v2.AddComponent<AIFau2>();
		fau.explosion = s.Explosion;
		fau.speed = 40;
		fau.Damage = 100;
		v2.SetActive(true);
		Host.Run(3.1f);
		// From 60 away at speed 40, the V-2 reaches the player within 3.1 s.
		Assert.True(PlayerScript.instance.Health < 65);
	}

	[Theory]
	[InlineData(2.5f, 25)]
	[InlineData(5, 50)]
	[InlineData(11, 100)]
	public void Fau2BlastFallsOffWithDistance(float distance, float health)
	{
		LevelScene s = Quiet();
		GameObject go = LevelScene.Make("Fau2", null, PlayerScript.getPosition + new Vector3(distance, 0, 0));
		AIFau2 fau = go.AddComponent<AIFau2>();
		fau.explosion = s.Explosion;
		// Speed 0 keeps it in place, so it explodes only when its 1 s timeOut ends within the 1.5
		// s run.
		fau.speed = 0;
		fau.Damage = 100;
		fau.timeOut = 1;
		go.SetActive(true);
		Host.Run(1.5f);
		Assert.True(fau == null);
		Assert.Equal(health, PlayerScript.instance.Health, 3);
	}

	[Fact]
	public void PlayerGun()
	{
		LevelScene s = Quiet();
		// At 30 ahead the turret is in the gun's line of fire; one second kills it and counts one
		// dead enemy.
		s.Turret.transform.position = new Vector3(0, 0, 30);
		Host.Run(1);
		Assert.True(s.Turret == null);
		Assert.Equal(1, s.EndLevel.deadEnemyCnt);
		// A duga bullet hurts by trigger: the flak, off the camera ray's layer, is hit only that way.
		s.Flak.gameObject.layer = 0;
		GameObject prefab = LevelScene.MakePrefab("Duga", "Bullet");
		prefab.AddComponent<BulletPlayer>().itIsDuga = true;
		prefab.GetComponent<BulletPlayer>().Damage = 5;
		LevelScene.AddBody(prefab, true);
		LevelScene.AddSphere<Collider>(prefab, 1, true);
		GameObject duga = (GameObject)Object.Instantiate(prefab);
		// Launched 10 units behind the flak, the duga passes through its trigger within the
		// second.
		duga.GetComponent<BulletPlayer>().Launch(s.Flak.transform.position + new Vector3(0, 0, -10), Quaternion.identity, 20f);
		Host.Run(1);
		Assert.Equal(25, s.Flak.Health, 3);
	}

	[Fact]
	public void PlayerRockets()
	{
		LevelScene s = Quiet(gun: false);
		s.Flak.transform.position = new Vector3(0, 0, 45);
		s.Turret.transform.position = new Vector3(15, 0, 15);
		// terrain on the Default layer below the enemies does not hide them from the rockets
		GameObject ground = LevelScene.Make("Ground", null, new Vector3(0, -1010, 30), "LevelTerrain");
		LevelScene.AddSphere<Collider>(ground, 1000);
		ground.SetActive(true);
		GameObject prefab = LevelScene.MakePrefab("PlayerRocket");
		prefab.AddComponent<RocketPlayer>();
		LevelScene.AddBody(prefab, false);
		PlayerScript p = PlayerScript.instance;
		p.rocketAIPrefab = p.rocketNoAIPrefab = prefab;
		p.ROCKET_AI_Damage = 3;
		p.ROCKET_NO_AI_Damage = 4;
		p.ROCKET_AI_Speed = p.ROCKET_NO_AI_Speed = 100;
		// Each rocket type fires once a second for the two seconds.
		p.Interval_AI = p.Interval_NO_AI = 1;
		p.EnableAIRocket();
		p.EnableNoAIRocket();
		Host.Run(2);
		// The AI rocket flies at the nearest enemy in view (the turret), the other straight ahead.
		Assert.Equal(24, s.Turret.Health, 3);
		Assert.Equal(22, s.Flak.Health, 3);
	}

	[Fact]
	public void PlayerBombs()
	{
		LevelScene s = Quiet(gun: false);
		// The turret at the origin sits inside the ground sphere of radius 3, so the bomb meets
		// both colliders.
		s.Turret.transform.position = new Vector3(0, 0, 0);
		// terrain under the turret: the bomb touches both, and explodes once
		GameObject ground = LevelScene.Make("Ground", null, Vector3.zero, "LevelTerrain");
		LevelScene.AddSphere<Collider>(ground, 3);
		ground.SetActive(true);
		GameObject prefab = LevelScene.MakePrefab("Bomb");
		BombPlayer bomb = prefab.AddComponent<BombPlayer>();
		bomb.ExplosionEffect = s.Explosion;
		bomb.GroundEff = LevelScene.MakePrefab("GroundEff");
		bomb.WaterExplosionEffect = LevelScene.MakePrefab("Splash");
		prefab.AddComponent<AudioSource>();
		LevelScene.AddBody(prefab, true);
		LevelScene.AddSphere<Collider>(prefab, 0.5f, true);
		PlayerScript p = PlayerScript.instance;
		p.bombPrefab = prefab;
		p.bombDamage = 25;
		p.bombRadius = 5;
		p.bombSize = 1;
		// With a 10 s respawn only one bomb falls in the 3.5 s run: one Explosion clone, one
		// GroundEff clone and no Splash.
		p.bombRespawnTime = 10;
		Host.Run(2);
		Assert.Equal(30, s.Turret.Health, 3);
		Host.Run(1.5f);
		Assert.Equal(5, s.Turret.Health, 3);
		Assert.Equal(1, Named("Explosion(Clone)"));
		Assert.Equal(1, Named("GroundEff(Clone)"));
		Assert.Equal(0, Named("Splash(Clone)"));
		Assert.Empty(Object.FindObjectsOfType<BombPlayer>());
	}

	[Fact]
	public void HelpPlanes()
	{
		Quiet(gun: false);
		PlayerScript p = PlayerScript.instance;
		HelpPlanes help = p.GetComponentInChildren<HelpPlanes>();
		p.HelpPlanesDamage = 7;
		// Cooldown 0.5 s: no bullets at 0.4 s, and a pair at 0.6 s, one at each fire point.
		p.HelpPlanesCooldown = 0.5f;
		p.HelpPlanesSpeed = 1;
		p.EnableHelpPlanes();
		p.transform.rotation = Quaternion.Euler(0, 30, 0);
		// Both planes are turned 90° locally; the run must line them up with the player's rotation
		// again.
		help.plane1.transform.localRotation = help.plane2.transform.localRotation = Quaternion.Euler(0, 90, 0);
		Host.Run(0.4f);
		Assert.Empty(Object.FindObjectsOfType<BulletPlayer>());
		Host.Run(0.2f);
		BulletPlayer[] shots = Object.FindObjectsOfType<BulletPlayer>();
		Assert.Equal(2, shots.Length);
		Assert.Contains(shots, b => Vector3.Distance(b.transform.position, help.FirePos1.position) < 0.1f);
		Assert.Contains(shots, b => Vector3.Distance(b.transform.position, help.FirePos2.position) < 0.1f);
		Assert.True(help.plane1.transform.rotation == p.transform.rotation);
		Assert.True(help.plane2.transform.rotation == p.transform.rotation);
	}

	[Fact]
	public void BulletPoolRunsDryAndPrefabDamageReachesLaterCopies()
	{
		Quiet(gun: false);
		// A pool of two: the first volley of the planes takes both bullets.
		Object.FindObjectOfType<BulletsManager>().poolSize = 2;
		PlayerScript p = PlayerScript.instance;
		p.HelpPlanesDamage = 7;
		p.HelpPlanesCooldown = 0.2f;
		p.HelpPlanesSpeed = 1;
		p.EnableHelpPlanes();
		BulletPlayer[] shots = null;
		string log = LevelTests.Log(() =>
		{
			Host.Run(0.3f);
			shots = Object.FindObjectsOfType<BulletPlayer>();
			Assert.Equal(2, shots.Length);
			Assert.All(shots, b => Assert.Equal(7, b.Damage));
			// Both pooled bullets are in flight: the next volley is dropped, nothing fails.
			Assert.Null(BulletsManager.GetFreeBullet("PlayerBullet"));
			Host.Run(0.5f);
			Assert.Equal(2, Object.FindObjectsOfType<BulletPlayer>().Length);
		});
		Assert.DoesNotContain("ERROR", log);
		// Deactivating a bullet frees it, and the next request returns that same object.
		shots[1].gameObject.SetActive(false);
		Assert.Same(shots[1], BulletsManager.GetFreeBullet("PlayerBullet"));
		// An unregistered name gives null and logs the message checked below.
		log = LevelTests.Log(() => Assert.Null(BulletsManager.GetFreeBullet("NoSuchBullet")));
		Assert.Contains("No bullet prefab registered: NoSuchBullet", log);
	}
}
