/*
 * Runs an enemy turret. On Start it registers with the end-level popup, scales its health by
 * difficulty and reads its coin drop chance. While alive and allowed to shoot, it copies the look
 * target's angles onto the turntable and gun. It fires volleys at the player only while it is
 * inside the viewport and within attackRadius. Health can drop through applyDamage, TakeDamage
 * (which also flashes the materials) or BridgeDestroy. Once health is zero or below, the next
 * Update runs the one-time death path: count the kill, maybe drop coins, spawn effects and destroy
 * itself.
 */
using UnityEngine;
using System.Collections;

public class AIZenitTurel : MonoBehaviour
{
	
	public Transform LookTarget;
	public Transform Turret;
	public Transform tiltableGun;
	public Transform[] FirePos;
	public Transform DestroyModel;
	public Transform ExplosionEffect;
	public bool Crashed;

	public Transform BulletObject;
	public Transform MuzzleObject;

	public float Health = 1.0f;//здоровье	
	public float attackRadius = 250.0f; //Дистанция при которой пушка начинает атаковать
	public int BulletSpeed = 5; //Скорость снаряда
	public float shotCoolDown;
	public float attackInterval = 2.0f;// Перерыв между целыми очередями
	public int ShotsPerAttack = 3; //Кол-во снарядов в очереди

	public Transform monetObj;
	public int monetCount = 1;

	public bool shootEnable = true;
	
	/// <summary>
	/// Percent chance from 0 to 100 taken from LevelConroller in Start; addCoin compares a roll of
	/// 0..99 against it.
	/// </summary>
	int monetChance;
	
	Transform BulletObjectCopy; //Копия проджектайла
	

	
	/// <summary>
	/// Countdown between shots within a volley; Shoot resets it to shotCoolDown after every shot.
	/// </summary>
	private float shotCooldownCount;

	private float attackIntervalCount;

	/// <summary>
	/// Shots left in the current volley, counted down after each shot.
	/// </summary>
	private int shotsPerAttackCount;

	public bool usePhysic = false;

	EndLevelPopup popup;
	
	void Awake()
	{		
		// Seeding the counters here makes the first volley wait a full attackInterval and then a
		// shotCoolDown before the first shot.
		shotsPerAttackCount = ShotsPerAttack;
		attackIntervalCount = attackInterval;
		shotCooldownCount = shotCoolDown;
	}
	
	void Start()
	{
		GameObject go = GameObject.Find("EndLevel");
		popup = go.GetComponent<EndLevelPopup>();
		// Every turret adds itself to the popup's total so that deadEnemyCnt, raised on death, can
		// be compared against it.
		popup.allEnemyCnt++;
		shootEnable = PlayerScript.instance.shootEnable;
		
		if(LevelConroller.instance.currentDifficultyLevel == (int)LevelConroller.difficulty.EASY)
		{
			// Example: Health 1.0 with easyLevel 0.3 gives 0.7; with hardLevel 0.35 on HARD it
			// would give 1.35.
			Health = Health - Health*LevelConroller.instance.easyLevel;
		}
		else if(LevelConroller.instance.currentDifficultyLevel == (int)LevelConroller.difficulty.HARD)
		{
			Health = Health + Health*LevelConroller.instance.hardLevel;
		}
		monetChance = LevelConroller.instance.veniclesChancePer;
	}
	
	void Update()
	{
		
		if(Health > 0)
		{
			if(shootEnable)
			{
				// Turn turntable left and right and tilt gun up and down
				
				if (Turret)
					Turret.transform.localEulerAngles = new Vector3(Turret.localEulerAngles.x, LookTarget.localEulerAngles.y, Turret.localEulerAngles.z);
				
				if(tiltableGun)
					tiltableGun.localEulerAngles = new Vector3(LookTarget.localEulerAngles.x, LookTarget.localEulerAngles.y, tiltableGun.localEulerAngles.z);
				
				//cooldown and shot per anttack
				
				Vector3 screenPoint = Camera.main.WorldToViewportPoint(transform.position);
				// The viewport test is strict on both axes, so a turret exactly on the screen edge
				// does not count; while off-screen or out of range the counters freeze rather than
				// tick down.
				if(screenPoint.y < 1.0f && screenPoint.x < 1.0f && screenPoint.y > 0.0f && screenPoint.x > 0.0f && Vector3.Distance(transform.position, PlayerScript.getPosition) < attackRadius)
				{			
					// Countdowns run in order: volley interval first, then shot cooldown, then
					// fire. With ShotsPerAttack 3 that means three shots spaced by shotCoolDown,
					// then a pause of attackInterval.
					if(attackIntervalCount > 0.0f) //если есть сейчас время ждать до залпа
						attackIntervalCount -= Time.deltaTime;
					else if(shotCooldownCount > 0.0f) // Если есть сейчас пауза между выстрелами
						shotCooldownCount -= Time.deltaTime;
					else
					{				
						// Each shot fires one bullet from every fire position at once.
						for (int i = 0; i < FirePos.Length;i++)
						{
							Shoot(FirePos[i]);//Стреляем
						}
						
						shotsPerAttackCount --;
						// After the last shot of a volley, both the shot count and the volley
						// pause are reloaded.
						if(shotsPerAttackCount == 0)
						{
							shotsPerAttackCount = ShotsPerAttack;
							attackIntervalCount = attackInterval;
						}
					}
					
				}
			}
		}
		else //Если турель сломана
		{			
			// Crashed keeps the death handling to one pass, because Destroy only takes effect at
			// the end of the frame.
			if(!Crashed)
			{
				popup.deadEnemyCnt++;
				Crashed = true;	//Поломанно
				addCoin();
				if(ExplosionEffect)
				{
					// The explosion is raised 1.6 units above the turret's pivot.
					Instantiate(ExplosionEffect, transform.position + new Vector3(0.0f,1.6f,0.0f), transform.rotation);
				}
				
				if(DestroyModel)
				{
					// The wreck copies the turret's scale so that it matches its size.
					Transform item = Instantiate(DestroyModel, transform.position, transform.rotation) as Transform;
					item.localScale = transform.localScale;
				}
				Destroy(gameObject);
			}
		}
	}
	
	/// <summary>
	/// Destroys each renderer's material instance and replaces it with a vertex-colored one that
	/// keeps the old texture. It then starts a coroutine to put a diffuse material back.
	/// </summary>
	void SetDamageColor()
	{
		//Запоминам первоначальные тессеры
		Texture oldTextureTurret = new Texture();
		if(Turret.renderer)
		{
			oldTextureTurret = Turret.renderer.material.mainTexture;
			Destroy(Turret.renderer.material);
			Turret.renderer.material = new Material(Shader.Find("Mobile/Vertex Colored"));
			Turret.renderer.material.mainTexture = oldTextureTurret;
		}
		Texture tiltableGunTexture = new Texture();
		if(tiltableGun.renderer)
		{
			tiltableGunTexture = tiltableGun.renderer.material.mainTexture;
			Destroy(tiltableGun.renderer.material);
			tiltableGun.renderer.material = new Material(Shader.Find("Mobile/Vertex Colored"));
			tiltableGun.renderer.material.mainTexture = tiltableGunTexture;
		}
		
		StartCoroutine(setDefaultTextures(oldTextureTurret, tiltableGunTexture));
	}
	
	/// <summary>
	/// After 0.1 seconds this swaps both parts to a diffuse material, again destroying the current
	/// instance first and reapplying the saved texture.
	/// </summary>
	IEnumerator setDefaultTextures(Texture oldTextureTurret, Texture tiltableGunTexture)
	{
		yield return new WaitForSeconds(0.1f);
		if(Turret.renderer)
		{
			Destroy(Turret.renderer.material);
			Turret.renderer.material = new Material(Shader.Find("Mobile/Diffuse"));
			Turret.renderer.material.mainTexture = oldTextureTurret;
		}
		if(tiltableGun.renderer)
		{
			Destroy(tiltableGun.renderer.material);
			tiltableGun.renderer.material = new Material(Shader.Find("Mobile/Diffuse"));
			tiltableGun.renderer.material.mainTexture = tiltableGunTexture;
		}
	}

	/// <summary>
	/// Lowers health without the colour flash. damageToRootObj forwards its hits here by
	/// SendMessage.
	/// </summary>
	public void applyDamage(float hp)
	{
		Health -= hp;
	}
		
	void TakeDamage(float damage)
	{
		Health -= damage;
		SetDamageColor();
	}

	/// <summary>
	/// Setting health to zero lets the next Update run the normal death path.
	/// </summary>
	void BridgeDestroy()
	{
		Health = 0;
	}
	
	/// <summary>
	/// Takes a pooled bullet by the prefab's name and gives it a velocity of BulletSpeed times the
	/// unit vector from the turntable to the player. The cooldown is reset even if the pool
	/// returned no bullet.
	/// </summary>
	void Shoot(Transform FirePos)
	{
		if(BulletObject)
		{
			BulletBase bullet = BulletsManager.GetFreeBullet(BulletObject.name);
			
			Vector3 movementDir = PlayerScript.getPosition - Turret.transform.position;

			if (bullet != null)
				bullet.Launch(FirePos.position, Quaternion.identity, BulletSpeed * movementDir.normalized);
			
			if(MuzzleObject)
			{
				Instantiate(MuzzleObject, FirePos.position, Quaternion.identity);
			}
			shotCooldownCount = shotCoolDown;
		}
	}
	
	void addCoin()
	{
		if(monetObj)
		{
			// The integer overload yields 0..99, so monetChance 30 drops coins on 30 of the 100
			// values.
			int rndVal = Random.Range(0, 100);
			if(rndVal < monetChance)
			{
				for(int i = 0; i < monetCount; i++)
				{
					// The integer ranges give local x and z offsets from -4 to 3. TransformPoint
					// turns them into world positions around the turret.
					Vector3 point = new Vector3(Random.Range(-4, 4), transform.localPosition.y, Random.Range(-4, 4));
					Instantiate(monetObj, transform.TransformPoint(point), Quaternion.identity);
				}
			}
		}
	}

	public void ShootEnable()
	{
		shootEnable = true;
	}
	
	public void ShootDisable()
	{
		shootEnable = false;
	}

}
