using UnityEngine;

/// <summary>
/// Sits on the LevelConroller object: puts the selected player plane under "PlayerMove".
/// </summary>
public class SpawnPlayer : MonoBehaviour
{
	/// <summary>
	/// The player plane prefabs; their names match the Player_stats entries.
	/// </summary>
	public GameObject[] PlayerPlanes;
	public int typeSpawn;

	/// <summary>
	/// Makes the plane of typeSpawn, named "Player", under the mover, and gives the mover its model.
	/// </summary>
	public void spawnPlayer()
	{
		GameObject mover = GameObject.Find("PlayerMove");
		GameObject player = (GameObject)Instantiate(PlayerPlanes[typeSpawn], mover.transform.position, mover.transform.rotation);
		player.name = "Player";
		player.transform.parent = mover.transform;
		mover.GetComponent<PlayerMoveController>().PlayerModel = player;
	}
}
