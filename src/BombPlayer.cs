/*
 * Handles a dropped bomb. While it is held, the bomb is kinematic and has no gravity; ShootEnable
 * hands it to physics so it falls. The first trigger contact with terrain, a bridge, an enemy or
 * water detonates it. Detonation spawns an effect raised by ExplosionOFFSET, sends applyDamage to
 * every collider within explosionRadius, then destroys the bomb's root hierarchy after
 * destroyObjTime.
 */
using UnityEngine;

public class BombPlayer : MonoBehaviour {
    #region Public declarations

    public GameObject ExplosionEffect;
    public GameObject WaterExplosionEffect;
    public GameObject GroundEff;

    /// <summary>
    /// Vertical lift for every spawned effect; with the default 10, a bomb exploding at y 2 shows
    /// its effect at y 12.
    /// </summary>
    public float ExplosionOFFSET = 10;

    public float explosionRadius = 5.0f;
    public float explosionDamage = 100.0f;

    public float explosionTime = 0.1f;
    public float destroyObjTime = 0.1f;

    #endregion

    private GameObject exposionEffect;
    /// <summary>
    /// Set at the start of Explosion, so any later trigger contacts during the destroyObjTime delay
    /// are ignored.
    /// </summary>
    private bool exploded;
    void Start() 
    {   
        // Within 400 units the 3D sound stays at full volume before distance attenuation begins.
        audio.minDistance = 400;
    }
	
    /// <summary>
    /// Terrain, bridge and enemy hits also spawn GroundEff; water hits do not. Only the first hit
    /// explodes the bomb.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (exploded)
            return;
        if (other.tag == "LevelTerrain" || other.tag == "Bridge" || other.tag == "Enemy")
        {

            Explosion(false);
            if (GroundEff)
            {
                Instantiate(GroundEff, new Vector3(transform.position.x, transform.position.y + ExplosionOFFSET, transform.position.z), GroundEff.transform.rotation);
            }
        }
        if (other.tag == "Water")
        {
            Explosion ( true );
        }

    }
    
    public void Explosion(bool water) 
    {
        exploded = true;

        // Water hits prefer WaterExplosionEffect and fall back to ExplosionEffect when it is not
        // assigned.
        if (water)
        {
            if (WaterExplosionEffect)
            {
                exposionEffect = Instantiate(WaterExplosionEffect, new Vector3(transform.position.x, transform.position.y + ExplosionOFFSET, transform.position.z), Quaternion.identity) as GameObject;

            }
            else
            {
                if (ExplosionEffect)
                {
                    exposionEffect = Instantiate(ExplosionEffect, new Vector3(transform.position.x, transform.position.y + ExplosionOFFSET, transform.position.z), Quaternion.identity) as GameObject;
                }
            }
        }
        else
        {
            if (ExplosionEffect)
            {
                exposionEffect = Instantiate(ExplosionEffect, new Vector3(transform.position.x, transform.position.y + ExplosionOFFSET, transform.position.z), Quaternion.identity) as GameObject;
            }
        }
        Destroy(exposionEffect, 3);


        Vector3 pos = transform.position;
       

        // OverlapSphere returns every collider touching the sphere, so a large enemy can be hit
        // even when its centre lies outside explosionRadius.
        Collider[] hitColliders = Physics.OverlapSphere(pos, explosionRadius);
        foreach (Collider hitCollider in hitColliders)
        {
            if (!hitCollider)
            {
                continue;
            }
            // SendMessageUpwards calls applyDamage on the hit object and on each parent above it;
            // DontRequireReceiver lets colliders with no such method, such as terrain, pass
            // without error.
            hitCollider.gameObject.SendMessageUpwards("applyDamage", explosionDamage, SendMessageOptions.DontRequireReceiver);
        }
        
        if (particleEmitter)
        {
            particleEmitter.emit = true;
            particleEmitter.emit = false;
        }
        
        

        // The root is destroyed rather than only this object, so a bomb nested under other objects
        // removes that whole hierarchy.
        if (gameObject.transform.root)
            Destroy(gameObject.transform.root.gameObject, destroyObjTime);
        else
            Destroy(gameObject, destroyObjTime);
    }

    /// <summary>
    /// Hands the bomb to the physics engine so it falls; ShootDisable reverses this and holds it
    /// under script control.
    /// </summary>
    public void ShootEnable()
    {
        gameObject.rigidbody.isKinematic = false;
        gameObject.rigidbody.useGravity = true;

    }

    public void ShootDisable()
    {
        gameObject.rigidbody.isKinematic = true;
        gameObject.rigidbody.useGravity = false;
    }
}
