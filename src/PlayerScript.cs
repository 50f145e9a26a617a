using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player plane: its health and lives, and every weapon and skill the shop sets on it. Each
/// weapon hands on to the class that does its work (BulletPlayer, RocketPlayer, BombPlayer,
/// HelpPlanes, PlayerShield, PlayerMoveController).
/// </summary>
public class PlayerScript : MonoBehaviour
{
	public static PlayerScript instance;

	public static Vector3 getPosition
	{
		get { return instance.transform.position; }
	}

	/// <summary>
	/// The player's guns; each has its gun object in turels at the same index.
	/// </summary>
	public enum TUREL_TYPE { GUN_1_SHOT, GUN_2_SHOT, GUN_3_SHOT, GUN_DUGA, SUPER_SHOOT }

	public float Health = 100f;
	public bool shootEnable = true;
	public bool moveEnable = true;
	public int playerMoney;

	//Gun
	/// <summary>
	/// One gun object per TUREL_TYPE; its children are the fire points.
	/// </summary>
	public Transform[] turels;
	public GameObject bulletPrefab;
	public TUREL_TYPE currentTUREL;
	public int turelLevel;
	public float turelSpeed;
	public float turelDamage;
	public float turelDelay;
	public float superShootFactor = 2f;

	//Rockets
	public GameObject rocketAIPrefab;
	public GameObject rocketNoAIPrefab;
	public float ROCKET_AI_Damage;
	public float ROCKET_AI_Speed;
	public float Interval_AI;
	public float ROCKET_NO_AI_Damage;
	public float ROCKET_NO_AI_Speed;
	public float Interval_NO_AI;

	//Bombs
	public GameObject bombPrefab;
	public float bombDamage;
	public float bombRespawnTime;
	public float bombSize;
	public float bombRadius;

	//Help planes
	public int HelpPlanesDamage;
	public float HelpPlanesCooldown;
	public float HelpPlanesSpeed;

	//Shield
	public float ShieldSkillRespawnTime;
	public float ShieldSkillTime;
	public int SuperShieldCount;
	public float superShieldHeath = 100f;

	//Super skills
	public int SuperBombCnt;
	public float superBombDamage = 1000f;
	public float superBombDelay = 3f;
	public float superSpeedFactor = 1.5f;
	/// <summary>
	/// How far the super bomb and the auto turret look for enemies (those in view count).
	/// </summary>
	public float enemySearchRadius = 500f;

	//Repair
	public int RepairSkillCount;

	//Auto turret
	public float TurretSkillDamage;
	public float TurretSkillSpeed;
	public float turretDelay;

	private float maxHealth;
	private int lives;
	private bool repairEnabled;
	private bool superShoot;
	private bool superBombOn;
	private bool autoTurretOn;
	private bool aiRocketOn;
	private bool noAIRocketOn;
	private Transform gun;
	private PlayerShield shield;
	private float gunTimer, aiRocketTimer, noAIRocketTimer, bombTimer, turretTimer, superBombTimer;

	void Awake()
	{
		instance = this;
		playerMoney = SaveLoadParams.plMoney;
		lives = PlayerPrefs.GetInt("playerLives", SaveLoadParams.DEFAULT_LIVES);
		shield = GetComponentInChildren<PlayerShield>();
	}

	void Start()
	{
		maxHealth = Health;
	}

	void Update()
	{
		// The shield's trigger absorbs bullets only while the shield is up.
		if (shield && shield.collider)
			shield.collider.enabled = shield.IsEnabled;
		if (!shootEnable)
			return;
		if (gun && Due(ref gunTimer, turelDelay))
		{
			foreach (Transform firePos in gun)
				LaunchBullet(firePos.position, firePos.rotation, null, turelSpeed, turelDamage * (superShoot ? superShootFactor : 1f));
		}
		if (autoTurretOn && Due(ref turretTimer, turretDelay))
		{
			Transform target = NearestEnemy();
			if (target)
				LaunchBullet(transform.position, transform.rotation, target, TurretSkillSpeed, TurretSkillDamage);
		}
		if (aiRocketOn && Due(ref aiRocketTimer, Interval_AI))
			LaunchRocket(rocketAIPrefab, NearestEnemy(), ROCKET_AI_Speed, ROCKET_AI_Damage);
		if (noAIRocketOn && Due(ref noAIRocketTimer, Interval_NO_AI))
			LaunchRocket(rocketNoAIPrefab, null, ROCKET_NO_AI_Speed, ROCKET_NO_AI_Damage);
		if (bombRespawnTime > 0 && Due(ref bombTimer, bombRespawnTime))
			DropBomb();
		if (superBombOn && SuperBombCnt > 0 && Due(ref superBombTimer, superBombDelay))
			SuperBombBlast();
	}

	/// <summary>
	/// Counts the timer down; true (and the timer restarted) once it has run out.
	/// </summary>
	bool Due(ref float timer, float interval)
	{
		timer -= Time.deltaTime;
		if (timer > 0)
			return false;
		timer = interval;
		return true;
	}

	/// <summary>
	/// Takes the damage off the health; when it runs out a repair refills it, else a life, else the
	/// player stops.
	/// </summary>
	public void HitPlayer(float damage)
	{
		Health -= damage;
		if (Health > 0)
			return;
		if (repairEnabled && RepairSkillCount > 0)
		{
			RepairSkillCount--;
			Health = maxHealth;
		}
		else if (lives > 0)
		{
			lives--;
			PlayerPrefs.SetInt("playerLives", lives);
			Health = maxHealth;
		}
		else
		{
			shootEnable = false;
			moveEnable = false;
		}
	}

	public void AddLife()
	{
		lives++;
		PlayerPrefs.SetInt("playerLives", lives);
	}

	public void RepairSkillEnable()
	{
		repairEnabled = true;
	}

	/// <summary>
	/// Shows the gun of currentTUREL and hides the others; it fires from the next frame.
	/// </summary>
	public void SpawnTurel()
	{
		for (int i = 0; i < turels.Length; i++)
			turels[i].gameObject.SetActive(i == (int)currentTUREL);
		gun = turels[(int)currentTUREL];
	}

	/// <summary>
	/// The super gun: the gun's damage is multiplied by superShootFactor.
	/// </summary>
	public void SuperShoot()
	{
		superShoot = true;
	}

	/// <summary>
	/// Faster moves: the mover's speeds are multiplied by superSpeedFactor.
	/// </summary>
	public void SuperSpeed()
	{
		Mover().speedFactor = superSpeedFactor;
	}

	/// <summary>
	/// A super shield as strong as SuperShieldCount shields; it lasts until it is used up.
	/// </summary>
	public void SuperShield()
	{
		shield.Heath = superShieldHeath * SuperShieldCount;
		shield.EnableSuperShield();
	}

	/// <summary>
	/// Arms the super bombs: every superBombDelay one of SuperBombCnt hits every enemy in view.
	/// </summary>
	public void SuperBomb()
	{
		superBombOn = true;
	}

	void SuperBombBlast()
	{
		List<Transform> enemies = EnemiesInView();
		if (enemies.Count == 0)
			return;
		foreach (Transform enemy in enemies)
			enemy.gameObject.SendMessageUpwards("applyDamage", superBombDamage, SendMessageOptions.DontRequireReceiver);
		SuperBombCnt--;
		PlayerPrefs.SetInt("SuperBomb", SuperBombCnt);
	}

	public void IncreaseVerticalSpeed(float f)
	{
		Mover().verticalBonus = f;
	}

	public void IncreaseHorizontalSpeed(float f)
	{
		Mover().horizontalBonus = f;
	}

	PlayerMoveController Mover()
	{
		return (PlayerMoveController)FindObjectOfType(typeof(PlayerMoveController));
	}

	/// <summary>
	/// The shield comes up for ShieldSkillTime now and every ShieldSkillRespawnTime after.
	/// </summary>
	public void EnableShieldSkill()
	{
		StopCoroutine("ShieldRespawn");
		StartCoroutine("ShieldRespawn");
	}

	IEnumerator ShieldRespawn()
	{
		while (true)
		{
			shield.lifeTime = ShieldSkillTime;
			shield.EnableShield();
			yield return new WaitForSeconds(ShieldSkillRespawnTime);
		}
	}

	public void EnableHelpPlanes()
	{
		GetComponentInChildren<HelpPlanes>().EnablePlanes(HelpPlanesDamage, HelpPlanesCooldown, HelpPlanesSpeed);
	}

	/// <summary>
	/// Bullets from the pool launched at the nearest enemy in view every turretDelay.
	/// </summary>
	public void EnableAutoTurret()
	{
		autoTurretOn = true;
	}

	public void EnableAIRocket()
	{
		aiRocketOn = true;
	}

	public void DisableAIRocket()
	{
		aiRocketOn = false;
	}

	public void EnableNoAIRocket()
	{
		noAIRocketOn = true;
	}

	public void DisableNoAIRocket()
	{
		noAIRocketOn = false;
	}

	/// <summary>
	/// A pooled BulletPlayer with this damage, aimed at target when there is one.
	/// </summary>
	void LaunchBullet(Vector3 pos, Quaternion rot, Transform target, float speed, float damage)
	{
		BulletPlayer bullet = BulletsManager.GetFreeBullet(bulletPrefab.name) as BulletPlayer;
		if (bullet == null)
			return;
		bullet.Damage = damage;
		if (target)
			bullet.Launch(pos, target, speed);
		else
			bullet.Launch(pos, rot, speed);
	}

	/// <summary>
	/// The AI rocket flies at the nearest enemy in view, the other straight ahead.
	/// </summary>
	void LaunchRocket(GameObject prefab, Transform target, float speed, float damage)
	{
		GameObject rocket = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
		rocket.GetComponent<RocketPlayer>().Damage = damage;
		Vector3 dir = target ? (target.position - transform.position).normalized : transform.forward;
		rocket.transform.rotation = Quaternion.LookRotation(dir);
		rocket.rigidbody.velocity = dir * speed;
	}

	/// <summary>
	/// Dropped unparented, since a bomb destroys its root when it explodes.
	/// </summary>
	void DropBomb()
	{
		GameObject bomb = (GameObject)Instantiate(bombPrefab, transform.position, Quaternion.identity);
		bomb.transform.localScale = Vector3.one * bombSize;
		BombPlayer bombPlayer = bomb.GetComponent<BombPlayer>();
		bombPlayer.explosionDamage = bombDamage;
		bombPlayer.explosionRadius = bombRadius;
		bombPlayer.ShootEnable();
	}

	List<Transform> EnemiesInView()
	{
		List<Transform> enemies = new List<Transform>();
		foreach (Collider hit in Physics.OverlapSphere(transform.position, enemySearchRadius))
		{
			Vector3 view = Camera.main.WorldToViewportPoint(hit.transform.position);
			if (hit.CompareTag("Enemy") && view.z > 0 && view.x > 0 && view.x < 1 && view.y > 0 && view.y < 1)
				enemies.Add(hit.transform);
		}
		return enemies;
	}

	Transform NearestEnemy()
	{
		Transform nearest = null;
		foreach (Transform enemy in EnemiesInView())
		{
			if (!nearest || Vector3.Distance(enemy.position, transform.position) < Vector3.Distance(nearest.position, transform.position))
				nearest = enemy;
		}
		return nearest;
	}
}
