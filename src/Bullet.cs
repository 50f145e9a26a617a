/*
 * Implements a pooled physics bullet whose damage is scaled by the saved difficulty, both on Awake
 * and again on every Launch. Each physics step, while shooting is enabled, it disables itself once
 * it leaves the viewport vertically. It also disables itself and damages the player when a short
 * raycast toward the player hits the Player layer. Collisions with the player and triggers tagged
 * Shield also deal damage. ShootDisable freezes it by saving its velocity and making the rigidbody
 * kinematic; ShootEnable restores both.
 */
using UnityEngine;

public class Bullet : BulletBase
{
	public float Damage = 10f;

	Vector3 savedVelocity = Vector3.zero;
	const float hitRadius = 3f;

	public AudioClip HitSound;

	public float easyLevel = 0.3f;
	public float hardLevel = 0.35f;

	private float posOnScreen;

	private bool shootEnable = true;

	protected override void Awake() 
	{
		base.Awake();
		ConfigureDamage();
	}

	void ConfigureDamage() 
	{
		if(SaveLoadParams.plDiff == (int)LevelConroller.difficulty.EASY)
		{
			Damage = Damage - Damage*easyLevel;
		}
		else if(SaveLoadParams.plDiff == (int)LevelConroller.difficulty.HARD)
		{
			Damage = Damage + Damage*hardLevel;
		}
	}

	/// <summary>
	/// The passed damage replaces the inspector value and is then scaled again. For example, 10 on
	/// HARD with hardLevel 0.35 becomes 13.5.
	/// </summary>
	public override void Launch(Vector3 launchPos, Quaternion launchRot, Vector3 direction, float damage) 
	{
		Damage = damage;
		ConfigureDamage();

		base.Launch(launchPos, launchRot, direction);

		if (audio)
			audio.Play();
	}

	private void FixedUpdate()
	{			
		if (shootEnable) 
		{
			checkOnScreen();
			checkCollision();
		}
	}

	private void checkOnScreen()
	{
		// Only the vertical viewport position is checked, so a bullet leaving through the sides
		// stays active.
		posOnScreen = Camera.main.WorldToViewportPoint (transform.position).y;
		if (posOnScreen > 1.0f || posOnScreen < 0.0f)
			Disable ();
	}

	void Disable() {
		obj.SetActive (false);
	}

	void OnCollisionEnter(Collision collision) {
		if (HitSound)
			audio.PlayOneShot (HitSound);
		if (collision.collider.CompareTag ("Player")) {
			Disable ();
			PlayerScript.instance.HitPlayer (Damage);
		}
	}

	public void ShootEnable()
	{
		if (!shootEnable) {
			shootEnable = true;
			
			rigidBody.isKinematic = false;
			// The velocity saved by ShootDisable is reapplied, so the bullet resumes as it was
			// before the pause.
			rigidBody.velocity = savedVelocity;
		}
	}

	public void ShootDisable()
	{
		if(shootEnable)
		{
			shootEnable = false;
			
			//Save velocity
			
			savedVelocity = rigidBody.velocity;
			rigidBody.isKinematic = true;
		}

	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(!coll.gameObject.CompareTag("Shield"))
			return;

		PlayerShield shield = coll.transform.GetComponentInChildren<PlayerShield>();
		// The shield loses the full scaled damage, and the bullet is deactivated for reuse.
		shield.Heath -= Damage;
		Disable();
	}


	void OnDrawGizmosSelected() 
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, hitRadius);
	}

	void checkCollision()
	{
		// The ray starts at the bullet's position moved to the player's height and points at the
		// player. A Player-layer hit within hitRadius (3 units) counts as a hit.
		Vector3 bulletPos = transf.position;
		bulletPos.y = PlayerScript.getPosition.y;
		Ray ray = new Ray(bulletPos, (PlayerScript.getPosition - bulletPos).normalized);
		if(Physics.Raycast(ray, hitRadius, 1 << LayerMask.NameToLayer("Player")))
		{
			Disable();
			PlayerScript.instance.HitPlayer(Damage);
		}
	}
}
