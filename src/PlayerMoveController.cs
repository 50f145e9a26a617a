using UnityEngine;

/// <summary>
/// Sits on "PlayerMove" with the camera: moves the player model over the ground plane by the input
/// axes.
/// </summary>
public class PlayerMoveController : MonoBehaviour
{
	public GameObject PlayerModel;
	public float horizontalSpeed = 30f;
	public float verticalSpeed = 30f;
	/// <summary>
	/// The engine skill's share added to each speed (0.2 is 20% faster).
	/// </summary>
	[HideInInspector] public float horizontalBonus;
	[HideInInspector] public float verticalBonus;
	/// <summary>
	/// Multiplies both speeds; the super speed raises it.
	/// </summary>
	[HideInInspector] public float speedFactor = 1f;

	void Update()
	{
		if (!PlayerModel || !PlayerScript.instance.moveEnable)
			return;
		float dx = Input.GetAxis("Horizontal") * horizontalSpeed * (1 + horizontalBonus);
		float dz = Input.GetAxis("Vertical") * verticalSpeed * (1 + verticalBonus);
		PlayerModel.transform.localPosition += new Vector3(dx, 0, dz) * speedFactor * Time.deltaTime;
	}
}
