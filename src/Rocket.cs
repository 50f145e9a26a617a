/*
 * Drives a pooled rocket that moves forward along its own axis at speed each frame while enabled.
 * It is deactivated after timeOut seconds or once it passes the top of the viewport. Hitting the
 * player spawns an explosion and deals damage. Entering a Shield trigger takes the same damage
 * from the shield. Damage is scaled once in Start by the LevelConroller difficulty.
 */
using UnityEngine;

public class Rocket : BulletBase
{
	public GameObject explosion;

	public float timeOut = 3f;
	public float Damage = 1f;
	public float speed = 5f;

	private Vector3 posOnScreen;

	private bool shootEnable = true;
	
	void Start()
	{
		if(LevelConroller.instance.currentDifficultyLevel == (int)LevelConroller.difficulty.EASY)
		{
			// Example: Damage 1 with an easyLevel of 0.3 becomes 0.7.
			Damage = Damage - Damage*LevelConroller.instance.easyLevel;
		}
		else if(LevelConroller.instance.currentDifficultyLevel == (int)LevelConroller.difficulty.HARD)
		{
			Damage = Damage + Damage*LevelConroller.instance.hardLevel;
		}
	}

	public override void Launch(Vector3 launchPos, Quaternion launchRot, Vector3 direction)
	{
		base.Launch(launchPos, launchRot);
		// Cancelling first drops any timer left from the rocket's previous use, so each launch
		// gets the full timeOut.
		CancelInvoke("Kill");
		Invoke("Kill", timeOut);
	}

	void Update()
	{
		if (shootEnable) {
			// Translate moves in local space by default, so the rocket flies along whatever
			// rotation Launch gave it.
			transform.Translate (speed * Vector3.forward * Time.deltaTime);
			checkOnScreen();
		}
	}

	private void checkOnScreen()
	{
		posOnScreen = Camera.main.WorldToViewportPoint (transform.position);
		
		// Only the top edge is checked; leaving through the sides or bottom waits for the timeout.
		if (posOnScreen.y > 1.0f)
			Kill();
	}
	
	void OnCollisionEnter(Collision collision) {
		if (!collision.gameObject.CompareTag ("Player")) 
			return;
		
// Find contact point and direction
		ContactPoint contact = collision.contacts[0];
		// The explosion's up axis is aligned with the surface normal at the first contact.
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
		
		Instantiate(explosion, contact.point, rotation);
		
		PlayerScript.instance.HitPlayer(Damage);
		
		Kill();		
	}

	void OnTriggerEnter(Collider coll)
	{
		if(!coll.gameObject.CompareTag("Shield"))
			return;
		
		PlayerShield shield = coll.transform.GetComponentInChildren<PlayerShield>();
		shield.Heath -= Damage;
		Kill();
	}
	
	/// <summary>
	/// Unlike Kill, this spawns an explosion at the rocket's own position before deactivating it.
	/// </summary>
	void KillSelf() {
		Instantiate(explosion, transform.position, Quaternion.identity);
		Kill();
	}
	
	void Kill()
	{
		obj.SetActive(false);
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
