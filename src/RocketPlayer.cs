/*
 * Handles a player rocket's hits. While shootEnable is true, each frame removes the rocket once it
 * passes the top of the view and raycasts to hit enemies. Trigger and collision contacts also send
 * TakeDamage and destroy the rocket.
 */
using UnityEngine;

public class RocketPlayer : MonoBehaviour {
	public float Damage = 1;
	private bool shootEnable = true;
	public Transform exlosionEffect;
	private ParticleEmitter emitter;
	private Vector3 posOnScreen;
	
	void Awake()
	{
		emitter = GetComponentInChildren<ParticleEmitter>();
	}
	
	void Update () {
		if(shootEnable)
		{
			checkOnScreen();
			checkCollision();
		}
	}
	
	private void checkOnScreen()
	{
		posOnScreen = Camera.main.WorldToViewportPoint (transform.position);
		if (posOnScreen.y > 1) 
		{
			if(emitter)
			{
				emitter.emit = false;
			}
			// Detaching first keeps the children, such as the trail emitter that was just stopped,
			// from being destroyed with the rocket.
			transform.DetachChildren();
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		Debug.Log (other.transform.tag);
		other.SendMessage ("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
		Destroy (gameObject);
	}
	void OnCollisionEnter(Collision other) {
		Debug.Log (other.transform.tag);
		other.gameObject.SendMessage ("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
		Destroy (gameObject);
	}
	private void checkCollision()
	{
		
		posOnScreen = Camera.main.WorldToScreenPoint (transform.position);
		Ray fromCamera = Camera.main.ScreenPointToRay(posOnScreen);
		Ray fromRocket = new Ray(transform.position, fromCamera.direction);
		RaycastHit hit;
		// The first ray starts at the rocket and only hits the "Bullet" layer; the second ray is
		// cast only if that one misses, and it starts at the camera and hits any layer. Either ray
		// reaches 1000 units, and only an Enemy tag deals damage.
		if (Physics.Raycast (fromRocket, out hit, 1000, 1 << LayerMask.NameToLayer ("Bullet"))
			|| Physics.Raycast (fromCamera, out hit, 1000) ) {
			
			if(hit.transform.CompareTag ("Enemy"))
			{
				if(exlosionEffect)
				{
					Instantiate(exlosionEffect, hit.point, Quaternion.identity);
				}
				Destroy(gameObject);
				hit.transform.SendMessage ("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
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
