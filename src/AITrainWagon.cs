using UnityEngine;

public class AITrainWagon : MonoBehaviour
{
	public float Health = 1.0f;
	public AITrain rootObject;

	/// <summary>
	/// The parent's AITrain is looked up only when there is a parent; otherwise the inspector value
	/// is kept.
	/// </summary>
	private void Start()
	{
		if (gameObject.transform.parent)
			rootObject = gameObject.transform.parent.GetComponent<AITrain>();

		GameObject LVL = GameObject.Find("LevelConroller");
		if (LVL) {
			LevelConroller levConroller=LVL.GetComponent<LevelConroller>();
			// Difficulty 0 scales health down by easyLevel and 2 scales it up by hardLevel; any
			// other level leaves it unchanged.
			if(levConroller.currentDifficultyLevel==(int)LevelConroller.difficulty.EASY){
				Health=Health-(Health*levConroller.easyLevel);
			}else if (levConroller.currentDifficultyLevel==(int)LevelConroller.difficulty.HARD){
				Health=Health+(Health*levConroller.hardLevel);
			}
		}
	}

	private void Update()
	{
		// This is checked every frame while health stays at or below zero, so DestroyTrain relies
		// on its own guard.
		if (Health <= 0 && rootObject)
		{
			rootObject.DestroyTrain();
		}       	
	}

	public void applyDamage(float hp) {
		Health -= hp;
	}
}
