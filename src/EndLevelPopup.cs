using UnityEngine;

/// <summary>
/// The end-of-level popup ("EndLevel"): counts the level's enemies and the dead ones, and opens
/// the store.
/// </summary>
public class EndLevelPopup : MonoBehaviour
{
	public int allEnemyCnt;
	public int deadEnemyCnt;
	public GameObject store;

	public void openStore()
	{
		store.SetActive(true);
	}
}
