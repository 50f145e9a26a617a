/*
 * Drives the player through shields, damage, lives, the repair skill and pausing, and advances
 * simulated time with Host.Run or Host.Step. Every test except Pause starts from the quiet level
 * that WeaponTests.Quiet builds. Lives are read back from PlayerPrefs, so the assertions check
 * what the player persists and not only its fields. Enemy fire comes from WeaponTests.EnemyShot,
 * placed relative to the player.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class PlayerTests
{
	/// <summary>
	/// Reads the persisted life count; an absent key reads as 0, GetInt's default.
	/// </summary>
	static int Lives()
	{
		return PlayerPrefs.GetInt("playerLives");
	}

	[Fact]
	public void Shield()
	{
		WeaponTests.Quiet();
		PlayerScript p = PlayerScript.instance;
		PlayerShield shield = p.GetComponentInChildren<PlayerShield>();
		// With a 1 s life and a 3 s respawn, the shield is off at 1.1 s and back on at 3.1 s.
		p.ShieldSkillTime = 1;
		p.ShieldSkillRespawnTime = 3;
		p.EnableShieldSkill();
		Assert.True(shield.IsEnabled);
		Host.Run(1.1f);
		Assert.False(shield.IsEnabled);
		Host.Run(2);
		Assert.True(shield.IsEnabled);
		// enabled again, it lasts lifeTime from then on
		Host.Run(0.5f);
		// At 3.6 s this restarts the shield, so at 4.3 s it still holds, 1.2 s after the respawn
		// and longer than ShieldSkillTime.
		shield.EnableShield();
		Host.Run(0.7f);
		Assert.True(shield.IsEnabled);
	}

	[Fact]
	public void SuperShieldLastsUntilUsedUpUnlikeTimedShield()
	{
		WeaponTests.Quiet();
		PlayerScript p = PlayerScript.instance;
		PlayerShield shield = p.GetComponentInChildren<PlayerShield>();
		p.SuperShieldCount = 2;
		// a timed shield's pending timer does not end the super shield
		shield.EnableShield();
		p.SuperShield();
		Host.Run(shield.lifeTime + 1);
		Assert.True(shield.IsEnabled);
		// A shot 3.5 units ahead with no force hits at once. The super shield starts at 200, so
		// 150 leaves 50, and the second 150 breaks it without reaching the player's 100.
		Vector3 near = new Vector3(0, 0, 3.5f);
		WeaponTests.EnemyShot(near, Vector3.zero, 150);
		Host.Run(0.1f);
		Assert.Equal(50, shield.Heath);
		Assert.True(shield.IsEnabled);
		WeaponTests.EnemyShot(near, Vector3.zero, 150);
		Host.Run(0.1f);
		Assert.False(shield.IsEnabled);
		Assert.Equal(100, p.Health);
		// Down, the shield no longer absorbs: the next shot hits the player.
		WeaponTests.EnemyShot(near, Vector3.zero, 10);
		Host.Run(0.1f);
		Assert.Equal(90, p.Health);
	}

	[Fact]
	public void PlayerDamageAndLives()
	{
		WeaponTests.Quiet();
		PlayerScript p = PlayerScript.instance;
		// 30 leaves 70. The next 70 empties health, which costs a life and refills health to 100.
		p.HitPlayer(30);
		Assert.Equal(70, p.Health);
		Assert.Equal(3, Lives());
		p.HitPlayer(70);
		Assert.Equal(100, p.Health);
		Assert.Equal(2, Lives());
		p.AddLife();
		Assert.Equal(3, Lives());
	}

	[Fact]
	public void RepairBeforeLivesThenLivesBeforeStopping()
	{
		WeaponTests.Quiet();
		PlayerScript p = PlayerScript.instance;
		// One repair charge. The first lethal hit comes before it is enabled and costs a life. The
		// second is absorbed, which uses the charge and keeps the lives at 2.
		p.RepairSkillCount = 1;
		p.HitPlayer(100);
		Assert.Equal(2, Lives());
		p.RepairSkillEnable();
		p.HitPlayer(100);
		Assert.Equal(100, p.Health);
		Assert.Equal(0, p.RepairSkillCount);
		Assert.Equal(2, Lives());
		// Two more lethal hits take the lives to 0 with the controls still on; only the hit after
		// that stops the player.
		p.HitPlayer(100);
		p.HitPlayer(100);
		Assert.Equal(0, Lives());
		Assert.True(p.shootEnable && p.moveEnable);
		p.HitPlayer(100);
		Assert.False(p.shootEnable || p.moveEnable);
		// Stopped: the mover ignores input and the gun fires no more.
		Vector3 pos = p.transform.position;
		int shots = Object.FindObjectsOfType<BulletPlayer>().Length;
		Host.SetAxis("Horizontal", 1);
		Host.Run(0.5f);
		Assert.True(p.transform.position == pos);
		Assert.True(Object.FindObjectsOfType<BulletPlayer>().Length <= shots);
	}

	[Fact]
	public void Pause()
	{
		// Unlike Quiet, spawning stays on; by 7.2 s a plane on a spline is present.
		LevelScene.Build(1);
		Host.Run(7.2f);
		SplineAnimator plane = Object.FindObjectOfType<SplineAnimator>();
		// The shot's velocity and position after one step are the reference values for the frozen
		// state and for the resume.
		Bullet shot = WeaponTests.EnemyShot(new Vector3(0, 0, 40), new Vector3(0, 0, -500), 10);
		Host.Step();
		Vector3 velocity = shot.rigidbody.velocity;
		Vector3 at = shot.transform.position;
		int bullets = Object.FindObjectsOfType<Bullet>().Length;
		// Paused, the player's flags also hold planes that spawn meanwhile.
		PlayerScript p = PlayerScript.instance;
		p.shootEnable = p.moveEnable = false;
		// DontRequireReceiver lets objects without these handlers ignore the messages.
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
		{
			go.SendMessage("ShootDisable", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("MoveDisableNow", SendMessageOptions.DontRequireReceiver);
		}
		float t = plane.passedTime, health = p.Health;
		Host.Run(4);
		Assert.Equal(health, p.Health);
		Assert.Equal(t, plane.passedTime);
		Assert.True(shot.transform.position == at);
		Assert.Equal(bullets, Object.FindObjectsOfType<Bullet>().Length);
		p.shootEnable = p.moveEnable = true;
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
		{
			go.SendMessage("ShootEnable", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("MoveEnableNow", SendMessageOptions.DontRequireReceiver);
		}
		// One step after resuming, the plane moves on and the shot has its old velocity back.
		Host.Step();
		Assert.True(plane.passedTime > t);
		Assert.True(shot.rigidbody.velocity == velocity);
	}
}
