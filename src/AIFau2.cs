/*
 * Drives a homing charge that waits until the player comes within attackRadius, then arms a fuse
 * of timeOut seconds and starts moving. Start scales Damage by difficulty and cuts speed to a
 * third. After AILaunchTimeOut the disableAIPause coroutine sets enableAI, which turns on steering
 * toward the player and restores full speed. Explosion runs either when the fuse fires through
 * Invoke or when the player gets within 5 units; it may drop coins, damages the player by distance
 * and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class AIFau2 : MonoBehaviour
{
    public GameObject explosion;
    public int attackRadius = 100; //get a distance here
    public int timeOut = 3;
    public float AILaunchTimeOut = 1f;
    public int speed = 5;
    public int rotSpeed = 5;
    public float Damage = 1;
    public int explosionRadius = 10;
    public bool shootEnable = true;
    
    public Transform monetObj;
    /// <summary>
    /// Percent chance of dropping coins. It stays 0, so no coins drop, when Start finds no
    /// LevelConroller object.
    /// </summary>
    int monetChance;
    
    /// <summary>
    /// Holds the full speed while the object moves at a third of it before steering begins. With
    /// speed 5 the slowed value is 5/3, which integer division makes 1.
    /// </summary>
    int defSpeed;
    bool launch = false;
    bool explosionStart = false;
    public int monetCount = 1;
    bool disablePause = false;
    bool enableAI = false;

    void Start()
    {
        shootEnable = PlayerScript.instance.shootEnable;
        
        enableAI = false;

        defSpeed = speed;
        speed = speed/3;
        GameObject levelController = GameObject.Find("LevelConroller");
        if(levelController)
        {
            LevelConroller ls = levelController.GetComponent<LevelConroller >();
            
            if(ls.currentDifficultyLevel == (int)LevelConroller.difficulty.EASY)
            {
                // On EASY, easyLevel is a fraction taken off, so Damage 1 with easyLevel 0.25
                // becomes 0.75. HARD adds hardLevel in the same way.
                Damage = Damage - (Damage*ls.easyLevel);
            } 
            else if(ls.currentDifficultyLevel == (int)LevelConroller.difficulty.HARD)
            {
                Damage = Damage + (Damage * ls.hardLevel);
            }

            //Get Monet
            monetChance = ls.veniclesChancePer;
        }
    }

	void Update ()
    {
        if(shootEnable) //shooting action
        {                  
            if(explosionStart)
                return;
            
            //Start shooting
            if(!launch && Vector3.Distance(transform.position, PlayerScript.getPosition) < attackRadius )
            {
                // launch latches true, so the fuse is scheduled only once. Explosion still fires
                // timeOut seconds later even if the player moves back out of range.
                launch = true;
                Invoke("Explosion", timeOut);
            }

            if(shootEnable && launch)
            {                                      
                // disablePause makes sure the pause coroutine is started only once.
                if(!disablePause)
                {
                    disablePause = true;
                    StartCoroutine(disableAIPause());
                }
                if(enableAI)
                {
                    Vector3 _dir = PlayerScript.getPosition - transform.position; //get the position of the player
                    // Slerp by deltaTime times rotSpeed turns the object part of the way each
                    // frame, so it curves toward the player instead of snapping.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(_dir), Time.deltaTime * rotSpeed);
                    speed = defSpeed;
                }
                
                //Translate and set damage for enemy
                transform.Translate((speed) * Vector3.forward * Time.deltaTime);
            }
            
            // This is the close-range trigger; explosionStart then stops any later frame from
            // calling Explosion again.
            if(!explosionStart && Vector3.Distance(transform.position, PlayerScript.getPosition) < 5f)
            {
                Explosion();
                explosionStart = true;
            }
        }
    }
    
    IEnumerator disableAIPause()
    {
        yield return new WaitForSeconds(AILaunchTimeOut);
        enableAI = true;
    }
    
    void Explosion()
    {
        addCoin();
        // Calculate explosion position
        Vector3 explosionPos = transform.position;

        // Every collider within explosionRadius is checked, but only one tagged Player takes
        // damage.
        Collider[] colliders = Physics.OverlapSphere(explosionPos, explosionRadius);
        foreach (Collider hit in colliders)
        {        
            if (!hit) {continue;}

            //For specific effect, working on tags behavior        
            if (hit.CompareTag("Player"))
            {
                //Count the distance using explosion points to player
                float distance = Vector3.Distance(hit.transform.position, explosionPos);
                
                // The closer the player is, the harder they get hit by the explosion
                // Linear falloff: at 5 units with explosionRadius 10, force is 0.5, giving half of
                // Damage.
                float force = (1 - Mathf.Clamp01(distance / explosionRadius));
                force = force * Damage;
                PlayerScript.instance.HitPlayer(force);
            }
        }

        //------------------------------
        // Create a particle explosion (not a realistic one, but anyway who cares?)
        GameObject explosion1 = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
        Destroy(explosion1, 2);
        ParticleEmitter em1 = GetComponentInChildren<ParticleEmitter>(); //Stop emitting every object in the rocket
        if (em1) em1.emit = false;
        Destroy (gameObject);
    }
    
    private void addCoin()
    {
        if (monetObj)
        {
            int seed = Random.Range(0, 100);
            if(seed < monetChance)
            {
                for (int i = 0; i < monetCount; i++)
                {
                    // x and z are random integers from -4 to 3, because the int overload of
                    // Random.Range excludes its upper bound. TransformPoint turns this local
                    // offset into a world position around the object.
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
