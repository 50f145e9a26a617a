using UnityEngine;
using System.Collections;

public class AITurel : MonoBehaviour
{
	/// <summary>
	/// The fire position of the turret's gun
	/// </summary>
	public Transform[] FirePos;
	/// <summary>
	/// The turret's body.
	/// The turret rotates about the Y axis (left-right)
	/// </summary>
	public Transform Turret;
	public MeshRenderer[] turretRenderers;
	/// <summary>
	/// The gun part of the turret
	/// </summary>
	public Transform tiltableGun;
	public Transform ExplosionEffect;
	
	/// <summary>
	/// Is the turret crashed
	/// </summary>
	public bool Crashed = false;
    public bool DRAWRadius;
	/// <summary>
	/// The turret rotation speed
	/// </summary>
	public float rotationSpeed = 90f;
	
	/// <summary>
	/// The gun tilt speed (up-down movement)
	/// </summary>
	public float tiltSpeed = 45f;
	
	/// <summary>
	/// The minimum tilt.
	/// </summary>
	public float minTilt = -70f;
		
	/// <summary>
	/// The max tilt.
	/// </summary>
	public float maxTilt = 10f;
	
	/// <summary>
	/// Turret health
	/// </summary>
	public float Health = 1.0f;

	/// <summary>
	//How far the turret can see
	//also the sphere radius in the OnDrawGizmos function
	/// </summary>
	public float attackRadius = 50f; 

	/// <summary>
	/// The bullet prefab which the turret will shoot
	/// </summary>
	public Transform BulletObject;
	public Transform MuzzleObject;
	private Transform BulletObjectCopy;
	
	/// <summary>
	/// The bullet speed multiplier
	/// </summary>
	public int BulletSpeed = 5;

	/// <summary>
	/// Time between each shot (in seconds)
	/// </summary>
	public float shotCooldown=4.0f;

	/// <summary>
	/// The counter for the cooldown
	/// </summary>
	private float shotCoolDownCount;
	
	/// <summary>
	/// The time between each attack
	/// After the ShotsPerAttack shots have been made,
	/// the attackIntervalCount will be equal to this variable's value
	/// </summary>
	public float attackInterval=5.0f;
	
	/// <summary>
	/// Shot per attack.
	/// </summary>
	public int ShotsPerAttack=3;
	public int monetCount = 1;
	
	private float attackIntervalCount;
	private int shotsPerAttackCount;
	private int monetChance;
	private EndLevelPopup popup;
	public bool shootEnable = true;
	public Transform monetObj;
	private void OnDrawGizmos ()
	{
		if (DRAWRadius){
			Gizmos.color = Color.grey; //Set the gizmos color to grey
			Gizmos.DrawWireSphere (transform.position,attackRadius); //Create a Gizmo sphere
		}
	}
	
	/// <summary>
	/// Counters start full, so the first shot comes after attackInterval and then shotCooldown, 5 +
	/// 4 = 9 s with the defaults.
	/// </summary>
	private void Awake ()
	{
		shotsPerAttackCount = ShotsPerAttack;
		attackIntervalCount = attackInterval;
		shotCoolDownCount=shotCooldown;
	}
	
	private void Start ()
	{
		GameObject End = GameObject.Find("EndLevel");
		// Each turret adds itself to the enemy total, so an EndLevel object must exist in the
		// scene.
		popup=End.GetComponent<EndLevelPopup>();
		popup.allEnemyCnt++;
		shootEnable=PlayerScript.instance.shootEnable;
		GameObject LVL = GameObject.Find("LevelConroller");
		if (LVL) {
			LevelConroller levConroller=LVL.GetComponent<LevelConroller>();
			if(levConroller.currentDifficultyLevel==(int)LevelConroller.difficulty.EASY){
				Health=Health-(Health*levConroller.easyLevel);
			}else if (levConroller.currentDifficultyLevel==(int)LevelConroller.difficulty.HARD){
				Health=Health+(Health*levConroller.hardLevel);
			}
			monetChance=LVL.GetComponent<LevelConroller>().veniclesChancePer;
		}
	}

	private void Update ()
	{
		if (Health>0){
			if (shootEnable){
				Vector3 direc = (PlayerScript.getPosition - Turret.transform.position);
                // This angle limits the yaw step, so the turret slows down as it lines up on the
                // player instead of overshooting.
                float angle = Mathf.Abs(90.0f - Vector3.Angle(direc, Turret.transform.right));
				
				Turret.transform.localEulerAngles = new Vector3(
					Turret.localEulerAngles.x,
				    Turret.localEulerAngles.y + Mathf.Clamp(rotationSpeed * Time.deltaTime * Mathf.Sign (Vector3.Dot (
						Vector3.Cross(Turret.transform.forward, direc),
						Turret.up)
					), -angle, angle),
					
					Turret.localEulerAngles.z);
	
				// GUN TILT ANGLE CHANGE
				direc = (PlayerScript.getPosition - tiltableGun.position);
				angle = Mathf.Abs(90.0f - Vector3.Angle(direc, tiltableGun.up));
				
				
				tiltableGun.localEulerAngles =new Vector3(
					tiltableGun.localRotation.eulerAngles.x + Mathf.Clamp(tiltSpeed * Time.deltaTime * Mathf.Sign (Vector3.Dot (
						Vector3.Cross(tiltableGun.transform.forward, direc),
						
						tiltableGun.right)
					), -angle, angle),
					tiltableGun.localRotation.eulerAngles.y, 
					tiltableGun.localRotation.eulerAngles.z);
				
					// Unity reports euler angles in 0 to 360, so values above 180 stand for
					// negative tilts; -70 becomes 290 for this test.
					if (tiltableGun.localEulerAngles.x > 180) {
						if (tiltableGun.localEulerAngles.x < Mathf.Repeat(minTilt, 360)) {
							tiltableGun.localEulerAngles = new Vector3(minTilt, tiltableGun.localEulerAngles.y, tiltableGun.localEulerAngles.z);
						}
					}
					
					//If the tilt angle is negative
					if (tiltableGun.localEulerAngles.x < 180) {
						//The GUN is probably too high, will crash with the turret
						if (tiltableGun.localEulerAngles.x > Mathf.Repeat(maxTilt, 360)) {
							tiltableGun.localEulerAngles = new Vector3(maxTilt, tiltableGun.localEulerAngles.y, tiltableGun.localEulerAngles.z);
						}
					}	
					Vector3 viewportPos = Camera.main.WorldToViewportPoint(this.transform.position);
					// The turret counts down and fires only while its pivot lies inside the camera
					// viewport and the player is within attackRadius.
					if(viewportPos.y < 1.0f && viewportPos.x<1.0f && viewportPos.y>0.0f && viewportPos.x>0.0f && Vector3.Distance(transform.position, PlayerScript.getPosition)<attackRadius){	
						if (attackIntervalCount>0) {
							//Fire interval
							attackIntervalCount-=Time.deltaTime;
						}
						else if (shotCoolDownCount>0)
						{
							//Shot cooldown counter (time before the turret can fire again)
							shotCoolDownCount-=Time.deltaTime;
						}
						else
						{
							// Each volley fires from every fire position, and each volley counts
							// as one shot of the burst.
							for (int i=0; i<FirePos.Length; i++){
								Shoot(FirePos[i]);
							}
							shotsPerAttackCount--;
							// After ShotsPerAttack volleys the burst ends and the long
							// attackInterval pause starts again.
							if (shotsPerAttackCount==0){
							
								shotsPerAttackCount=ShotsPerAttack;
								attackIntervalCount = attackInterval;
							}
						}
					}
			}
		}
		else if (Crashed==false){
			// Crashed makes sure the kill is counted and the coins dropped only once, even though
			// Health stays at or below zero.
			popup.deadEnemyCnt++;
			Crashed=true;
			if(ExplosionEffect)
				Instantiate(ExplosionEffect, transform.position+new Vector3(0,1.6f,0), transform.rotation);
			Destroy(gameObject);
			// Destroy takes effect at the end of the frame, so the coins still spawn from this
			// transform.
			addCoin();
		}     	
	}

	void TakeDamage (float damage)
	{
		Health -= damage;
		SetDamageColor();
	}
	
	public void SetDamageColor(){
		Texture oldTextureTurret;
		// Each renderer gets a new vertex-colored material that keeps its texture, and this makes
		// the hit flash.
		for (int renderID=0; renderID<turretRenderers.Length; renderID++){
			oldTextureTurret=turretRenderers[renderID].material.mainTexture;
			Destroy(turretRenderers[renderID].material);
			turretRenderers[renderID].material = new Material(Shader.Find("Mobile/Vertex Colored"));
			turretRenderers[renderID].material.mainTexture=oldTextureTurret;
		}
		
		StartCoroutine(setDefaultTextures());
	}
	/// <summary>
	/// After 0.1 s the diffuse material comes back; each hit replaces and destroys two materials
	/// for every renderer.
	/// </summary>
	IEnumerator setDefaultTextures(){
		yield return new WaitForSeconds(0.1f);
		
		for (int i=0; i<turretRenderers.Length; i++){
			Texture oldTextureTurret=turretRenderers[i].material.mainTexture;
			Destroy(turretRenderers[i].material);
			turretRenderers[i].material = new Material(Shader.Find("Mobile/Diffuse"));
			turretRenderers[i].material.mainTexture=oldTextureTurret;
		}
	}
	public void applyDamage(float hp) {
		Health -= hp;
    }
	
	private void Shoot(Transform FirePos)
	{
		if (BulletObject) {
			BulletObjectCopy=Instantiate(BulletObject, FirePos.position, Quaternion.identity) as Transform;
			// The force follows the line from the turret body to the player, not the barrel's aim,
			// and grows with distance.
			Vector3 Dist=Turret.transform.position - PlayerScript.getPosition;
			if (MuzzleObject) {
				Instantiate(MuzzleObject, BulletObjectCopy.transform.position, BulletObjectCopy.transform.rotation);
			}
			if (BulletObjectCopy.rigidbody) {
				BulletObjectCopy.rigidbody.AddForce(-Dist * BulletSpeed);
			}
			// Only a shot that actually spawns a bullet resets the cooldown.
			shotCoolDownCount = shotCooldown;
		}
	}

	void addCoin(){
		if(monetObj){
			int seed=UnityEngine.Random.Range(0,100);
			if (seed<monetChance){
				for (int i=0;i<monetCount;i++){
					Vector3 pos = new Vector3(UnityEngine.Random.Range(-4,4),transform.localPosition.y,UnityEngine.Random.Range(-4,4));
					Instantiate(monetObj, transform.TransformPoint(pos), Quaternion.identity);
				}
			}
		}
	}
	
	public void ShootEnable(){
		shootEnable=true;
	}
	
	public void ShootDisable(){
		shootEnable=false;
	}
}
