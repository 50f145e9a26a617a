/*
 * Moves an object along a spline using normalized time that grows by speed each fixed step and is
 * wrapped by wrapMode. The object is banked toward its next position, or rolled when it meets a
 * RotateTrigger. A forward raycast within 8 units also starts a roll from a RotateTrigger or a
 * loop around a point from a LoopTrigger. During a loop, spline time is frozen and the object
 * circles until it returns to where the loop began. Near the spline's end it can destroy itself or
 * hand control to Kamikadze.
 */
using UnityEngine;

public class SplineAnimator : MonoBehaviour {
	
	public Spline spline;
	public float speed = 1.0f;
	public WrapMode wrapMode = WrapMode.Once;
	
	public float offSet = 0.0f;
	[HideInInspector]
	public float passedTime = 0.0f;
	int speedTrigger = 1;
	public float angleRotation = 0.0f;
	int angleTrigger = 0;

	bool triggerRotate = false;
	
	bool right = false;
	RaycastHit hit;
	
	//zLoopRotate
	bool loopRotate = false;
	Vector3 rotateAroundPoint = Vector3.zero;
	Vector3 loopStartPos = Vector3.zero;
	float startAngle = 0.0f;
	int checkLoopEndEnable = 3;
	
	public bool destroyAfterEnd = false;
	public bool moveEnable = true;
	
	GameObject Player;
	
	public bool kamikadze = false;
	
	void Start()
	{
		Player = GameObject.Find("Player");
		if(Player)
		{
			// The starting movement state is copied from the player's script.
			moveEnable = Player.GetComponentInChildren<PlayerScript>().moveEnable;
		}
	}
	
	void FixedUpdate () {

		if (spline == null || moveEnable == false)
			return;
		
		if(!loopRotate)
		{
			// Time is frozen during a loop, so the object picks up the spline where it left it.
			passedTime += Time.fixedDeltaTime * speed;
		}
		
		// Example: passedTime plus offSet of 1.25 gives 0.25 under Loop and 1.0 under Once.
		float clampedTime = WrapValue(passedTime + offSet, 0.0f, 1.0f, wrapMode);
		
		if(destroyAfterEnd == true && clampedTime > 0.98f)
		{
			Destroy (gameObject);
		}
		
		if(kamikadze == true)
		{
			if(clampedTime > 0.98f)
			{
				if(clampedTime > 0f)
				{
					// Switching components hands movement over to Kamikadze; returning skips this
					// step's spline placement.
					GetComponent<SplineAnimator>().enabled = false;
					GetComponent<Kamikadze>().enabled = true;
					
					return;
				}
			}
		}
		
		Vector3 position = spline.GetPositionOnSpline(clampedTime);
		Quaternion orientation = spline.GetOrientationOnSpline(WrapValue(passedTime + offSet, 0.0f, 1.0f, wrapMode));
		
		if(!loopRotate)
		{
		if(triggerRotate)
		{
			if(right)
			{
				// angleTrigger starts at plus or minus countRotate times 360 and moves toward 0 by
				// 5 times rotateSpeed each step. For example, one right roll at speed 2 goes 360,
				// 350 and so on, reaching 0 after 36 steps.
				angleTrigger -= speedTrigger*5;
			}
			else
			{
				angleTrigger += speedTrigger*5;
			}
			
			if(angleTrigger <= 0 && right)
			{
				triggerRotate = false;
				angleTrigger = 0;
				speedTrigger = 0;
				right = false;
			}
			else if(angleTrigger >= 0 && !right)
			{
				triggerRotate = false;
				angleTrigger = 0;
				speedTrigger = 0;
				right = false;
			}
			
			
			Quaternion rotation = Quaternion.AngleAxis(angleTrigger, Vector3.forward);
			transform.rotation = Quaternion.Slerp(transform.rotation, orientation * rotation, Time.fixedDeltaTime * 3.0f * speedTrigger);
		}
		else
		{
			// The roll comes from the angle between the facing direction and the direction to the
			// next spline point, tripled. Sharper turns therefore bank harder.
			float angle = Vector3.Angle(position - transform.position, transform.forward);
			
			Quaternion rotation = Quaternion.AngleAxis(-angle*3.0f, Vector3.forward);
			transform.rotation = Quaternion.Slerp(transform.rotation, orientation * rotation, Time.fixedDeltaTime * 3.0f);
		}
		
		}
		
		if(loopRotate == false)
		{
			transform.position = position;
		}
		else
		{
			// The object turns 100 degrees per second about its negative right axis around
			// rotateAroundPoint.
			transform.RotateAround(rotateAroundPoint, -transform.right, 100 * Time.fixedDeltaTime); //-right - так как по правилам лево положительно
			
			startAngle = Vector3.Angle(loopStartPos, transform.position);
			// The countdown stops the frame the loop starts on, where the angle is 0, from ending
			// the loop at once.
			checkLoopEndEnable --;
			if(startAngle == 0.0f && checkLoopEndEnable < 0)
			{
				loopRotate = false;
				checkLoopEndEnable = 10;
				transform.position = loopStartPos;
			}
		}
		
		if(triggerRotate == false || loopRotate == false)
		{
			if(Physics.Raycast(transform.position, transform.forward, out hit, 200))
			{
			
			if(hit.distance <= 8)
			{
				if(hit.transform.name == "RotateTrigger")
				{
					if(!triggerRotate && angleTrigger == 0)
					{	
						RotateTrigger data = hit.transform.gameObject.GetComponent<RotateTrigger>();
						right = data.right;
						// The sign follows right, so a right roll starts positive and counts down
						// to 0 while a left roll starts negative and counts up.
						angleTrigger = data.countRotate*360 * (right ? 1 : -1);
						speedTrigger = data.rotateSpeed;
						triggerRotate = true;
					}
				}
				
				if(hit.transform.name == "LoopTrigger")
				{
					if(!loopRotate)
					{
						LoopTrigger data = hit.transform.gameObject.GetComponent<LoopTrigger>();
						if(!data.used)
						{
							// The loop's centre is Radius above and Radius ahead along the world
							// axes, measured from the current position.
							rotateAroundPoint = Vector3.up * data.Radius + Vector3.forward * data.Radius + transform.position;
							transform.rotation = orientation;
							loopStartPos = transform.position;
							loopRotate = true;
							// Marking the trigger used means each LoopTrigger starts only one
							// loop.
							data.used = true;
							checkLoopEndEnable = 10;
						}
					}
				}
			}
			}
		}
	}
	
	/// <summary>
	/// Maps time into start..end: Once and ClampForever clamp, Default and Loop repeat, PingPong
	/// bounces. Any other mode returns v unchanged.
	/// </summary>
	float WrapValue (float v, float start, float end, WrapMode wMode) {
		switch (wMode) {
		case WrapMode.Once:
		case WrapMode.ClampForever:
			return Mathf.Clamp(v, start, end);
			
		case WrapMode.Default:
		case WrapMode.Loop:
			return Mathf.Repeat(v, end - start) + start;
			
		case WrapMode.PingPong:
			return Mathf.PingPong(v, end - start) + start;
		}
		
		return v;
	}
	
	public void MoveEnableNow()
	{
		moveEnable = true;
	}
	public void MoveDisableNow()
	{
		moveEnable = false;
	}
}
