/*
 * Moves a rocket that flies for timeOut seconds before blowing itself up. It can hold a fixed
 * heading for AILaunchTimeOut seconds before it starts homing on the player. Start scales Damage
 * by difficulty, and a hit on the player spawns an explosion at the contact point and applies that
 * damage.
 */
using UnityEngine;
using System.Collections;

public class AIRocket : MonoBehaviour
{
    public GameObject explosion;
    public bool AILaunchPause = false;
    bool disablePause = false;
    public int timeOut = 3;
    public float AILaunchTimeOut = 1f;
    public int speed = 5;
    public float Damage = 1;
    bool shootEnable = true;
    
    void Start()
    {
        // Sets the rocket's lifetime: KillSelf runs timeOut seconds after spawn unless a player
        // hit destroys the rocket first.
        Invoke("KillSelf", timeOut);
        shootEnable = PlayerScript.instance.shootEnable;
        
        //Damage
        if(LevelConroller.instance.currentDifficultyLevel == (int)LevelConroller.difficulty.EASY)
        {
            Damage = Damage - (Damage*LevelConroller.instance.easyLevel);
        } 
        else if(LevelConroller.instance.currentDifficultyLevel == (int)LevelConroller.difficulty.HARD)
        {
            Damage = Damage + (Damage * LevelConroller.instance.hardLevel);
        }
    }
    void Update()
    {    
        if(shootEnable)
        {        
            if(AILaunchPause) 
            {
                // During the launch pause the rocket faces the world point (0, 90, 0). The
                // coroutine then clears AILaunchPause, and homing begins.
                transform.LookAt( new Vector3(0, 90, 0) );
                if(!disablePause) //start disable it only one time
                {
                    disablePause = true;
                    StartCoroutine(disableAIPause());
                }
            } 
            else
            {
                // LookAt turns the rocket fully toward the player each frame, so its homing has no
                // turn limit.
                transform.LookAt(PlayerScript.getPosition);
            }
            transform.Translate(speed * Vector3.forward * Time.deltaTime);
        }
        else //if shooting disabled, destroy the rocket
        {
            // Disabling shooting removes live rockets at once, without an explosion effect.
            Destroy (gameObject);
        }
    }
    
    IEnumerator disableAIPause()
    {
        yield return new WaitForSeconds(AILaunchTimeOut);
        AILaunchPause = false;
    }

    void OnCollisionEnter (Collision collision) 
    {
        if(!collision.gameObject.CompareTag("Player")) { return; }
        
        // The effect is rotated so its up axis follows the surface normal at the first contact
        // point.
        ContactPoint contact = collision.contacts[0];
        Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
        GameObject explosion1 = Instantiate(explosion, contact.point, rot) as GameObject;
        Destroy (explosion1, 2);
        PlayerScript.instance.HitPlayer(Damage);
        Kill();
    }

    void KillSelf()
    {
        GameObject explosion1 = Instantiate(explosion, transform.position, Quaternion.identity) as GameObject;
        Destroy (explosion1, 2);
        ParticleEmitter em1 = GetComponentInChildren<ParticleEmitter>(); //Stop emitting every object in the rocket
        if (em1) em1.emit = false;
        // Children are detached before the destroy so they are not destroyed along with the
        // rocket.
        transform.DetachChildren();
        Destroy (gameObject);
    }

    void Kill()
    {
        ParticleEmitter em1 = GetComponentInChildren<ParticleEmitter>(); //Stop emitting every object in the rocket
        if (em1) em1.emit = false;
        transform.DetachChildren();
        Destroy (gameObject);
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
