/*
 * Moves a pooled player bullet forward at Speed each frame while shooting is enabled. It hides the
 * bullet once it leaves the top or sides of the view, and raycasts through the bullet's on-screen
 * point to damage the first layer-14 object tagged Enemy. Bullets flagged itIsDuga also deal
 * damage on trigger contact. Each Launch overload records the launch speed before deferring to
 * BulletBase.
 */
using UnityEngine;


public class BulletPlayer : BulletBase {
	#region Public declarations
	
	public Transform hitEffect;
        public AudioClip HitSound;
        /// <summary>
        /// Switches on damage through OnTriggerEnter; the raycast check in Update runs for every
        /// bullet regardless of this flag.
        /// </summary>
        public bool itIsDuga=false;
	
	public float Damage = 1;
	public float Speed = 1;
	
	#endregion
	
	#region Private declarations
	
	/// <summary>
	/// Static, so every BulletPlayer shares the mask written in Awake.
	/// </summary>
	private static LayerMask layerMask;
    private Vector3		posOnScreen;

	#endregion
	
	protected override void Awake () {
            // Only bit 14 is set, so the raycast ignores objects on every other layer.
            layerMask = 1 << 14;

            base.Awake();
	}
	
        private bool shootEnable = true;

	void Update () {
            if (shootEnable)
            {
                transf.Translate(Speed * Vector3.forward * Time.deltaTime);
                // Check
                checkOnScreen();
                checkCollision();
            }
	}
	
	private void checkOnScreen () {
            // Проверяем уход мины за экран
            posOnScreen = Camera.main.WorldToViewportPoint(transf.position);
            // Viewport coordinates run from 0 to 1 across the view: y above 1 is past the top
            // edge, and x outside 0 to 1 is past a side. No check is made at the bottom.
            if (posOnScreen.y > 1 || posOnScreen.x < 0 || posOnScreen.x > 1)
            {
            obj.SetActive(false);
            }
	}
	
	private void checkCollision () 
        {
        posOnScreen = Camera.main.WorldToScreenPoint(transf.position);

        // The ray starts at the camera and passes through the bullet's pixel. It reports whatever
        // layer-14 object is drawn under the bullet within 1000 units, whatever its depth compared
        // with the bullet.
        Ray ray = Camera.main.ScreenPointToRay(posOnScreen);

        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 1000, layerMask))
        {
            if (hit.transform.CompareTag("Enemy"))
            {
                if (hitEffect)
                    Destroy((Instantiate(hitEffect, hit.point, Quaternion.identity) as Transform).gameObject, 3);

                // The bullet is deactivated rather than destroyed, and the damage message goes to
                // the enemy that was hit, not to this object.
                obj.SetActive(false);
                hit.transform.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
            }
        }
	}
	
        void OnTriggerEnter(Collider collision)
        {
            if (itIsDuga)
            {

                // Friendly and projectile colliders are ignored before any sound plays.
                if (collision.collider.CompareTag("Bullet") ||
                    collision.collider.CompareTag("Player") ||
                    collision.collider.CompareTag("Rocket") ||
                    collision.collider.CompareTag("Bomb"))
                {
                    return;
                }

                // The sound plays for any other contact, but damage follows only for Enemy.
                if (HitSound)
                {
                    audio.PlayOneShot(HitSound);
                }

                if (collision.collider.CompareTag("Enemy"))
                {
                    collision.transform.SendMessage("TakeDamage", Damage, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

	
	
     /// <summary>
     /// Update moves the bullet by Speed, so each overload stores the speed before BulletBase
     /// places the bullet.
     /// </summary>
     public override void Launch(Vector3 launchPos, Vector3 angle, float speed) {
            Speed = speed;
		base.Launch(launchPos, angle, speed);
	}

        public override void Launch(Vector3 launchPos, Transform target, float speed)
        {
            Speed = speed;
            base.Launch(launchPos, target, speed);
        }

        public override void Launch(Vector3 launchPos, Quaternion launchRot, float speed)
        {
            Speed = speed;
            base.Launch(launchPos, launchRot, speed);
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
