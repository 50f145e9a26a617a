/*
 * Shows or hides the first child object as the player's shield and keeps _isEnabled in step with
 * it. EnableShield starts a timed shield that DisableShield turns off after lifeTime seconds.
 * EnableSuperShield has no timer, and Update turns it off once Heath is zero or less.
 * setRespawnFlag lets that check act once per enabling.
 */
using UnityEngine;
using System.Collections;

public class PlayerShield : MonoBehaviour
{	
	public float Heath = 0;		
	public float lifeTime = 10;
    public bool superShield;
	private bool setRespawnFlag = false;
	
	private bool _isEnabled;
	
	private GameObject obj;

	public bool IsEnabled { get { return _isEnabled; } }

    void Start()
    {
        // obj is set only here, so enable and disable need Start to have run first.
        obj = transform.GetChild(0).gameObject;
        disable();
        superShield = false;
        setRespawnFlag = false;
    }

    void Update()
    {		
        if (Heath <= 0 && !setRespawnFlag)
        {

            setRespawnFlag = true;

            // Heath starts at 0 and this class never changes it, so a super shield enabled while
            // Heath is still zero or less is removed on the next frame.
            if (superShield)
            {
                superShield = false;
                // destroy the superShield power
                this.disable();
                StopCoroutine("DisableShield");
            }
        }
    }

    public void EnableShield(){				
		superShield = false;	
		setRespawnFlag = false;
		// A new timer replaces the older one, so the shield lasts lifeTime from the latest call.
		StopCoroutine("DisableShield");
		this.StartCoroutine("DisableShield");
        this.enable();
        
    }

    public void EnableSuperShield()
    {
		setRespawnFlag = false;
        superShield = true;
		// Stopping the timer keeps an earlier EnableShield call from turning the super shield off.
		StopCoroutine("DisableShield");
        this.enable();
    }

    IEnumerator DisableShield()
    {
        yield return new WaitForSeconds(lifeTime);
        this.disable();
        

    }

    void enable()
    {
        this._isEnabled = true;
        obj.SetActive(true);
    }

    void disable()
    {
        this._isEnabled = false;
        obj.SetActive(false);
    }
}
