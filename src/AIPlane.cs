/*
 * Controls an enemy plane that fires bursts at the player, counts itself in the EndLevelPopup
 * tallies and, once Health is gone, either explodes at once or falls as a burning wreck. OnEnable
 * registers the plane and sets up audio, and InitPlane seeds the attack counters. Update then
 * cycles through a wait of AttackInterval seconds, an on-screen check and ShotsPerAttack volleys
 * spaced by ShotCoolDown. Death is handled once in Update: coins may drop, and the plane either
 * calls PlayExplosion or gets a Rigidbody that FixedUpdate tumbles until OnCollisionEnter meets
 * ground, water or a house. PlayExplosion runs once and counts the kill.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class AIPlane : MonoBehaviour
{
    public AirStrike.TechniqueTypes techniqueType;
    public float Health = 1;
    Transform ModelBody;

    public Transform Shadow;
	public Transform ExplosionEffect;

    bool destroyed = false; //flag to avoid multiple prefab explosions
    /// <summary>
    /// Set only for the falling wreck, so that terrain and water hits explode the plane only in
    /// that state.
    /// </summary>
    bool collDeadState = false;

    //Gun Properties
	public int gunCount = 2;
	public Transform BulletObject;
	public int BulletSpeed = 70;
	public float ShotCoolDown = 20;
	[HideInInspector]public float bulletDamage;
	//
	public float AttackInterval = 70;
    public int ShotsPerAttack = 3;

    /// <summary>
    /// attackIntervalCount and ShotsPerAttackCount stay at zero until InitPlane seeds them.
    /// </summary>
    float attackIntervalCount;
    int ShotsPerAttackCount;
    float shotCooldown;
    public int contactDamage = 300;

    public enum gunLaunch {SEEPLAYER,AUTO};
    public gunLaunch launchType;
    //
	public Transform[] DeadFireContainer;
	public GameObject DeadFirePref;

    EndLevelPopup popup;
    Color defaultColor;
    Vector3 dir;

    public Transform monetObj;
    public int monetChance;
    
    public AudioClip bulletSound;
    public AudioClip fallingSound;
    public bool shootEnable = true;
    public float DeadFireTimeOut = 1f;
    public int monetCount = 1;

    /// <summary>
    /// A zero argument keeps the inspector value and a nonzero one replaces it. For example,
    /// InitPlane(0, 5, 4) waits AttackInterval and then fires four volleys five seconds apart.
    /// </summary>
    public void InitPlane(float attackInterval, float shotCd, int shotsPerAttack)
    {
        //attackInterval
        if (attackInterval != 0)
        {
            attackIntervalCount = AttackInterval = attackInterval;
        }
        else
        {
            attackIntervalCount = AttackInterval;
        }
        
        //shotCD
        shotCooldown = 0;

        if (shotCd != 0)
        {
            ShotCoolDown = shotCd;
        }

        //shotsPerAttack
        if (shotsPerAttack != 0)
        {
            ShotsPerAttackCount = ShotsPerAttack = shotsPerAttack;
        }
        else
        {
            ShotsPerAttackCount = ShotsPerAttack;
        }
    }
    
    void OnEnable()
    {
        GameObject EndLevel = GameObject.Find("EndLevel");
        popup = EndLevel.GetComponent<EndLevelPopup>();
        // Each enabled plane adds one to allEnemyCnt, and PlayExplosion adds one to deadEnemyCnt.
        popup.allEnemyCnt++;

        shootEnable = PlayerScript.instance.shootEnable;

        // The first child of the Body child is the mesh whose color flashes on damage and turns
        // black on death.
        ModelBody = transform.Find("Body").GetChild(0);
        if (ModelBody)
        {
            defaultColor = ModelBody.renderer.material.GetColor("_Color");
        }

        //Init sound
        gameObject.AddComponent<AudioSource>();
        gameObject.AddComponent<RegisterAudio>();

        // With linear rolloff and minDistance 400, gunfire plays at full volume within 400 units.
        audio.rolloffMode = AudioRolloffMode.Linear;
        audio.minDistance = 400;
        audio.clip = bulletSound;
    }

    /// <summary>
    /// Unlike applyDamage, this path also flashes the body color.
    /// </summary>
    void TakeDamage(float damage)
    {
        Health -= damage;
        SetDamageColor();
    }

	public bool CheckOnScreen()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint( transform.position );
        if(pos.x < 0 || pos.x > Camera.main.pixelWidth || pos.y < 0 || pos.y > Camera.main.pixelHeight)
            return false;
        
        return true;
    } 

    bool seePlayer;

	void Update ()
	{
	    if(destroyed)
	        return;
	    
		if(shootEnable)
		{
		    //If plane is crashed then avoid shooting
		    if(Health > 0) //plane is functional
		    {
                //------------------------------------------------------------------------
                if(attackIntervalCount > 0) //~AttackInterval wait until shooting
                {
                    attackIntervalCount -= Time.deltaTime;
                    // The on-screen check runs on the frame the wait crosses zero, so seePlayer is
                    // ready when the shooting branch runs on the next frame.
                    if(attackIntervalCount < 0)
                    {
                        seePlayer = CheckOnScreen();
                    }
                }
                else if(attackIntervalCount <= 0)//~Start shooting
                {
                    //---------------------------
                    if(launchType == gunLaunch.SEEPLAYER)
                    {
                        // SEEPLAYER planes check again every frame until they appear on screen.
                        // Once seePlayer is true it stays true until the next wait ends and checks
                        // it again.
                        if(!seePlayer) //Before shooting, check it is possible to shoot
                        {
                            seePlayer = CheckOnScreen();
                        }
                    }
                    else
                    {
                        seePlayer = true;
                    }
                    //------------------------------
    
                    if(seePlayer) //start shooting
                    {
                        // Shoot sets shotCooldown, so the first volley of an attack fires at once
                        // and each later volley waits ShotCoolDown seconds.
                        if(shotCooldown > 0)
                        {
                            shotCooldown -= Time.deltaTime;
                        }
                        else
                        {
                            audio.Play();

                            //Shoot bullets!
                            if(gunCount == 1)
                            {
                                Shoot(0);
                            }
                            else
                            {
                                // With two guns, bullets leave from points 2.8 units to the left
                                // and right of the plane.
                                Shoot(-2.8f);
                                Shoot(2.8f);
                            }

                            //------------------------------------------
                            ShotsPerAttackCount--;
                            // With ShotsPerAttack 3 the plane fires three volleys. The counters
                            // then reset, and the plane waits AttackInterval again with a zero
                            // cooldown, so the next attack's first volley is immediate.
                            if(ShotsPerAttackCount == 0)
                            {
                                ShotsPerAttackCount = ShotsPerAttack; //again re-init
                                attackIntervalCount = AttackInterval; //again re-init
                                shotCooldown = 0;                     //again re-init
                            }
                        }
                    }
                }
            }
            // Death is processed only while shootEnable is true. destroyed makes this block run
            // once, and Update returns early from then on.
            if(Health <= 0 && !destroyed) //dead plane
            {
                destroyed = true;    //action for dead plane is just temporarily one time                
                addCoin();

                int deadSeed = Random.Range(0, 100);
                // Random.Range(0, 100) gives 0 to 99, so values 71 to 99 (29 out of 100) make a
                // falling wreck and the rest explode at once.
                if (deadSeed > 70)
                {    
                    //Dead Fire Start
                    CreateDeadFires();                    //Create dead fire with optimization

                    ModelBody.renderer.material.SetColor("_Color", Color.black); //Set body black
                    
                    SplineAnimator animator = GetComponent<SplineAnimator>();
                    animator.spline = null; //remove spline for falling down
                    gameObject.tag = "Untagged";
                    transform.gameObject.AddComponent<Rigidbody>();
                    transform.gameObject.layer = LayerMask.NameToLayer("EnemyDestroy");                    
                    
                    // Mass 10 and a forward velocity of 40 send the wreck along a forward arc. The
                    // physics engine may rotate it only around X, and FixedUpdate applies its own
                    // roll.
                    transform.rigidbody.mass = 10;          //very heavy mass!
                    rigidbody.velocity = transform.forward.normalized * 40; //Apply constant force forward
                    transform.rigidbody.constraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                    
                    collDeadState = true;
                    audio.Stop();
                    audio.clip = fallingSound;
                    audio.Play();
                    
                    // Picks the roll axis for FixedUpdate, back or forward with equal odds.
                    dir = Random.Range(0, 2) == 1 ? Vector3.back : Vector3.forward;
                }
                else
                {
                    PlayExplosion();
                }
            }
        }
	}

    DeadFireController[] _fires;
    void CreateDeadFires()
    {
        // Creates one fire per container transform, parented and zeroed so it sits exactly on that
        // point. The controllers are kept so that PlayExplosion can detach them.
        _fires = new DeadFireController[DeadFireContainer.Length];
        for (int i = 0; i < DeadFireContainer.Length; i++)
        {
            Transform trans = ((GameObject)Instantiate(DeadFirePref)).transform;
            trans.parent = DeadFireContainer[i];
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;

            _fires[i] = trans.gameObject.AddComponent<DeadFireController>();
        }
    }
    
	void FixedUpdate()
    {
        // Drag acts at a point below the body, which tips the nose as the wreck falls.
        if(Health <= 0 && destroyed) 
        {
            //---эмуляция аэродинамических сил
            rigidbody.AddForceAtPosition(rigidbody.velocity * -0.1f, transform.TransformPoint(0, -10, 0));
            // Rotates 5 degrees around dir on every physics step, so the wreck spins steadily
            // while it falls.
            transform.Rotate(dir, 5, Space.Self);
        }
    }

    void OnCollisionEnter (Collision collision) 
    {
        // By operator precedence, a LevelHouse hit explodes the plane whether or not it is
        // falling, while terrain and water hits need collDeadState.
        if(collDeadState && ( collision.transform.tag == "LevelTerrain" || collision.transform.tag == "Water") || collision.transform.tag == "LevelHouse" )
        {
            PlayExplosion();
            return;
        }

        // Ramming the player both destroys the plane and deals contactDamage.
        if(collision.gameObject.CompareTag("Player"))
        {                     
            PlayExplosion();
            PlayerScript.instance.HitPlayer(contactDamage);
            return;
        }
    }

    bool exploded;
    void PlayExplosion()
    {
        // exploded stops a second call, for example from another collision in the same frame, from
        // counting the kill twice.
        if(exploded)
            return;
        exploded = true;
        if(_fires != null)
        {
            for (int i = 0; i < _fires.Length; i++)
            {
                // Fires are unparented first so they outlive the plane and burn out after
                // DeadFireTimeOut.
                _fires[i].transform.parent = null;
                _fires[i].DestroyByTime(DeadFireTimeOut);
            }
        }
        popup.deadEnemyCnt++;
        // The effect spawns 1.6 units above the plane and is removed after 3 seconds.
        GameObject explosion1 = (Instantiate(ExplosionEffect, transform.position + new Vector3(0,1.6f,0), transform.rotation) as Transform).gameObject;
        Destroy (explosion1, 3);
        Destroy (gameObject);
    }

    public void applyDamage(float hp)
    {
        Health -= hp;
    }

    void SetDamageColor() //damage effect for function plane
    {
        // A dead plane gets no flash, because the death code sets its color.
        if(Health > 0)
        {
            if(ModelBody)
            {
                ModelBody.renderer.material.SetColor("_Color", new Color(255, 255, 255, 255) );
            }
            StartCoroutine(setDefaultTextures());
        }
    }

    /// <summary>
    /// Runs 0.1 seconds after the flash and restores either the saved color or black if the plane
    /// died in the meantime.
    /// </summary>
    IEnumerator setDefaultTextures()
    {
        yield return new WaitForSeconds(0.1f);
        if(ModelBody)
        {
            if(Health > 0)
            {
                ModelBody.renderer.material.SetColor("_Color", defaultColor );
            }
            else
            {
                //Set black color
                ModelBody.renderer.material.SetColor("_Color", Color.black );
            }
        }
    }

    public Vector3 AddForce;
    private void Shoot ( float Offset)
    {
        if ( BulletObject )
        {
            // AUTO shoots straight ahead, and SEEPLAYER aims at the player's current position.
            // Either way the force is BulletSpeed times 100, so a speed of 70 gives 7000.
            if (launchType == gunLaunch.AUTO){
                AddForce = transform.forward * BulletSpeed * 100;
            }else{
                AddForce = (PlayerScript.instance.transform.position - transform.position).normalized * BulletSpeed * 100;
            }
            // Bullets come from a pool keyed by the prefab name. When none is free the shot is
            // skipped, but the cooldown still resets.
            BulletBase  bullet = BulletsManager.GetFreeBullet(BulletObject.name);
            
            if(bullet != null)
                bullet.Launch(transform.position + transform.right * Offset, transform.rotation, AddForce, bulletDamage);
            
            shotCooldown      = ShotCoolDown;
        }
    }
    
    private void addCoin()
    {
        if (monetObj)
        {
            int seed = Random.Range(0, 100);
            // A chance of 0 never drops coins, and 100 or more always drops.
            if(seed < monetChance)
            {
                for (int i = 0; i < monetCount; i++)
                {
                    // x and z are random integers from -4 to 3, and TransformPoint places each
                    // coin relative to the plane.
                    Vector3 posOffset = new Vector3(Random.Range(-4,4), transform.localPosition.y, Random.Range(-4,4));
                    Instantiate(monetObj, transform.TransformPoint(posOffset), Quaternion.identity);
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
