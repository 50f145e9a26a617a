/*
 * Drives a train's animation and, once DestroyTrain is called, breaks it apart. Start sets every
 * animation state to trainSpeed, caches all child transforms, and copies the player's move flag
 * and the level's coin chance. DestroyTrain only sets flags and blackens renderers, and the next
 * Update does the work. In that frame turret children explode and are removed, other parts get
 * gravity-free rigidbodies pushed to one random side, coins may drop, and the object is destroyed
 * after four seconds.
 */
using UnityEngine;
using System.Collections;

public class AITrain : MonoBehaviour
{
    public float trainSpeed = 0.1f;
	public Transform ExplosionEffect;
	public int monetCount = 1;
    public bool animationEnable = false;
    public Transform[] allObj;
	private bool addPhysics, destroy;
	public Transform monetObj;
	private int monetChance;

	private bool moveEnable=true;

	private GameObject Player;


	private void Start() {
		animation.Stop();
		foreach (AnimationState state in animation) {
			state.speed = trainSpeed;
		}
		// GetComponentsInChildren includes this object's own transform, so the root also gets a
		// rigidbody on destruction.
		allObj=gameObject.GetComponentsInChildren<Transform>();
		Player = GameObject.Find("Player");
		if(Player){
			moveEnable=Player.GetComponentInChildren<PlayerScript>().moveEnable;
		}
		
		GameObject Levl = GameObject.Find("LevelConroller");
		if(Levl){
			monetChance =Levl.GetComponent<LevelConroller>().veniclesChancePer;
		}
	}

	private void Update() {
		if(!moveEnable){
			animation.enabled=false;
			return;
		}
		if (destroy) {
			// One roll per frame: 0 to 50 pushes every part toward transform.right and 51 to 99
			// toward the left.
			int sideSeed = Random.Range(0, 100);		
			if (addPhysics) {
				for (int i = 0; i < allObj.Length; i++){
					if (allObj[i] && allObj[i].transform) {
						if(allObj[i].gameObject.GetComponent<AIZenitTurel>()){
							Transform exp=Instantiate(ExplosionEffect, allObj[i].gameObject.transform.position+new Vector3(0,1.6f,0), transform.rotation) as Transform;
							Destroy(exp.gameObject, 3.0f);
							Destroy(allObj[i].gameObject);
							continue;
						}
						allObj[i].gameObject.AddComponent<Rigidbody>();
						allObj[i].gameObject.rigidbody.useGravity = false;
						allObj[i].gameObject.rigidbody.AddTorque((sideSeed < 51 ? transform.right : -transform.right) * 800.0f);
						allObj[i].gameObject.rigidbody.AddForce((sideSeed < 51 ? transform.right : -transform.right) * 90.0f);
						allObj[i].gameObject.rigidbody.AddForce(transform.forward * 90.0f);

						// Explosions are staggered by index, so the part at index 20 bursts 1.0 s
						// after index 0.
						if (allObj[i].gameObject.GetComponent<BoxCollider>())
							StartCoroutine(Exposion(0.05f * i, allObj[i].gameObject.transform.position));
					}
				}
				// Clearing the flag keeps the breakup, coin roll and Destroy to one frame, and
				// later frames only slow the animation.
				addPhysics = false;
				addCoin();
				Destroy(gameObject, 4.0f);
			}
			foreach (AnimationState state in animation) {
				if (state.speed > 0) {
					// Only states still moving are slowed, so a trainSpeed of 0.1 becomes 0.00025.
					state.speed = trainSpeed / 400;
				}
			}
		}
		if(animationEnable){
			animation.enabled = true;
			animation.Play();
		}
	}

	IEnumerator Exposion(float time, Vector3 pos) {
		yield return new WaitForSeconds(time);
		Transform exp=Instantiate(ExplosionEffect, pos+new Vector3(0,1.6f,0), transform.rotation) as Transform;
		Destroy(exp.gameObject, 3.0f);

	}

	public void DestroyTrain() {
		if (destroy)
			return;
		destroy = true;
		addPhysics = true;
		for (int i = 0; i < allObj.Length; i++){
			if(allObj[i] && allObj[i].renderer)
				allObj[i].renderer.material.SetColor("_Color", Color.black);
		}
	}

	void addCoin(){
		if(monetObj){
			int seed=UnityEngine.Random.Range(0,100);
			// Range(0,100) yields 0 to 99, so a chance of N gives N percent.
			if (seed<monetChance){
				for (int i=0;i<monetCount;i++){
					// The integer Range excludes 4, so the local offsets run from -4 to 3.
					Vector3 pos = new Vector3(UnityEngine.Random.Range(-4,4),transform.localPosition.y,UnityEngine.Random.Range(-4,4));
					Instantiate(monetObj, transform.TransformPoint(pos), Quaternion.identity);
				}
			}
		}
	}

	public void MoveEnableNow(){
		moveEnable=true;
	}

	public void MoveDisableNow(){
		moveEnable=false;
	}

}
