/*
 * Drives two escort planes. Once EnablePlanes runs, they turn with the player's model and, while
 * shootEnable is set, fire a pair of pooled bullets from FirePos1 and FirePos2 each time a
 * cooldown runs out. EnablePlanes supplies damage, cooldown and bullet speed. DisablePlanes hides
 * the planes and stops both firing and rotation.
 */
using UnityEngine;

public class HelpPlanes : MonoBehaviour {

    public GameObject plane1;
    public GameObject plane2;

    public float BulletSpeed = 5;
    public float ShotCoolDown = 20;

    /// <summary>
    /// Seconds left until the next pair of shots; Update counts it down and addBullet refills it
    /// from ShotCoolDown.
    /// </summary>
    private float shotCooldown = 0;

    public Transform FirePos1;
    public Transform FirePos2;

    public GameObject BulletObject;

    public bool shootEnable;

    private bool planesEnabled = false;


    PlayerMoveController _moveController;
    PlayerScript _playerScript;

    private void Awake()
    {
        _moveController = (PlayerMoveController)FindObjectOfType(typeof(PlayerMoveController));
        _playerScript = (PlayerScript)FindObjectOfType(typeof(PlayerScript));
    }

	void Update () 
    {
        if (planesEnabled)
        {
            if (shootEnable)
            {
                // With ShotCoolDown 20, the timer drains for about 20 seconds; then both guns fire
                // in the same frame and each call refills the timer.
                if (shotCooldown > 0)
                {
                    shotCooldown -= Time.deltaTime;
                }
                else
                {
                    addBullet(FirePos1, BulletObject);
                    addBullet(FirePos2, BulletObject);
                }
            }

            // Both planes copy the player model's rotation only when both scene lookups made in
            // Awake found an object.
            if (_playerScript && _moveController)
            {
                plane1.transform.rotation = _moveController.PlayerModel.transform.rotation;
                plane2.transform.rotation = _moveController.PlayerModel.transform.rotation;
            }
            
        }
	}

    private void addBullet(Transform FirePos, GameObject bullet)
    {
        if (FirePos && bullet)
        {
            BulletBase _bull = BulletsManager.GetFreeBullet(bullet.name);
            
            if (_bull != null)
            {
                // Only the fire point's yaw is used, so the bullet flies level whatever the fire
                // point's pitch or roll.
                _bull.Launch(FirePos.position, Quaternion.Euler(0, FirePos.eulerAngles.y, 0), BulletSpeed);
                
            }
            
            // The cooldown restarts even when the pool returned no free bullet, so an empty pool
            // skips that volley rather than retrying next frame.
            shotCooldown = ShotCoolDown;
        }
    }

    public void EnablePlanes(float damage, float shootCooldown, float bulletSpeed)
    {
        // Damage is written onto the BulletPlayer component of BulletObject, the same component
        // getDamage reads.
        BulletPlayer tmpBul = BulletObject.GetComponent<BulletPlayer>();
        tmpBul.Damage = damage;
        ShotCoolDown = shootCooldown;
        // Starting the timer full makes the first volley wait one whole cooldown after the planes
        // are enabled.
        this.shotCooldown = shootCooldown;
        this.BulletSpeed = bulletSpeed;

        plane1.SetActive(true);
        plane2.SetActive(true);

        planesEnabled = true;
    }

    public void DisablePlanes()
    {
        plane1.SetActive(false);
        plane2.SetActive(false);

        planesEnabled = false;
    }

    public void ShootEnable()
    {
        shootEnable = true;
        Debug.Log("help planes shoot enable");
    }

    public void ShootDisable()
    {
        shootEnable = false;
        Debug.Log("help planes shoot disable");
    }

    public float getDamage()
    {
        if (BulletObject.GetComponent<BulletPlayer>())
        {
            return BulletObject.GetComponent<BulletPlayer>().Damage;
        }
        return 0;
    }
}
