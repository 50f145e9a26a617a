// Stand-in for Unity's RigidbodyConstraints (engine not on this machine): the flags with Unity's values.
namespace UnityEngine
{
	/// Axes a Rigidbody may not move or turn along.
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}
}
