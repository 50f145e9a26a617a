/*
 * Drives an anti-air shell that moves itself by targetDir each frame instead of by physics. While
 * shooting is enabled it explodes once it reaches or passes the player's height. Below that height
 * its collider is switched on only when the shell is within detectionRadius of the player. A
 * direct collision with the player deals the difficulty-scaled Damage. The height-triggered
 * explosion instead deals area damage that shrinks with distance. Leaving the top of the viewport
 * deactivates the pooled object.
 */
using UnityEngine;

public class BulletZenit : BulletBase
{
	public GameObject explosion;

	public float Damage = 1f;

	public int explosionRadius = 5;
	public int explosionDamage = 100;

	private SphereCollider _collider;
	private Vector3 targetDir;

	public float easyLevel = 0.3f;
	public float hardLevel = 0.35f;

	public float detectionRadius;

	private bool explosionStart;

	private float posOnScreen;

	private bool shootEnable = true;

	protected override void Awake()
	{
		base.Awake();

		_collider = GetComponent<SphereCollider>();
	}

	void Start() 
	{
		// Example: Damage 1 on EASY with easyLevel 0.3 becomes 0.7.
		if(SaveLoadParams.plDiff == (int)LevelConroller.difficulty.EASY)
		{
			Damage = Damage - Damage*easyLevel;
		}
		else if(SaveLoadParams.plDiff == (int)LevelConroller.difficulty.HARD)
		{
			Damage = Damage + Damage*hardLevel;
		}
	}

	public override void Launch(Vector3 launchPos, Quaternion launchRot, Vector3 direction) 
	{
		// The direction acts as a velocity in units per second, because Update adds direction
		// times deltaTime.
		targetDir = direction;
		
		base.Launch(launchPos, launchRot);
		
		if (audio)
			audio.Play();

		// Cleared on each launch so a reused pooled shell can explode again.
		explosionStart = false;
	}

	void Update() {

		if (shootEnable) {
			transf.position += targetDir * Time.deltaTime;
			checkOnScreen ();

			// Only height matters here, so a shell that misses sideways still explodes level with
			// the player.
			if (transf.position.y >= PlayerScript.getPosition.y && !explosionStart) 
			{
				Explosion();
			} 
			else 
			{
				// Keeping the collider off until the shell is near the player stops it colliding
				// with anything on the way up.
				_collider.enabled = Vector3.Distance (transf.position, PlayerScript.getPosition) <= detectionRadius;
			}
		}
	}

	private void checkOnScreen()
	{
		posOnScreen = Camera.main.WorldToViewportPoint (transform.position).y;
		// Unlike Bullet, only leaving through the top disables the shell.
		if (posOnScreen > 1.0f)
			obj.SetActive (false);
	}

	void OnCollisionEnter(Collision collision) 
	{
		if(!shootEnable)
			return;
		
		if (explosionStart)
			return;

		if (!collision.gameObject.CompareTag ("Player")) 
			return;

		explosionStart = true;

			// Find contact point and direction
		ContactPoint contact = collision.contacts[0];
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		
		Destroy(Instantiate(explosion, contact.point, rotation), 5);
		obj.SetActive(false);
		PlayerScript.instance.HitPlayer(Damage);
		obj.SetActive(false);
	}



	public void Explosion()
	{
		// The effect is destroyed after 5 seconds, and the shell is deactivated before the damage
		// pass.
		GameObject exp = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
		Destroy(exp, 5);
		obj.SetActive (false);
		
		Vector3 explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, explosionRadius);
		foreach (Collider hit in colliders)
		{
			if (hit != null && hit.CompareTag("Player"))
			{
				float distance = Vector3.Distance(hit.transform.position, explosionPos);
				// Damage falls off linearly. With radius 5 and the player 2 units away, the factor
				// is 1 - 0.4 = 0.6, giving 60 of explosionDamage 100; at 5 units or more it is 0.
				float forcePercent = 1 - Mathf.Clamp01(distance / explosionRadius);
				forcePercent *= explosionDamage;
				PlayerScript.instance.HitPlayer(forcePercent);
				// Only the first Player-tagged collider is damaged, even if the player has several
				// colliders in range.
				break;
			}
		}
	}

	public void ShootEnable()
	{
		if (!shootEnable) {
			shootEnable = true;
		}
	}
	
	public void ShootDisable()
	{
		if(shootEnable)
		{
			shootEnable = false;
		}
		
	}
}
