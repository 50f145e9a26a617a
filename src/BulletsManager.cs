using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bullet pool: one pool per registered prefab, looked up by the prefab's name.
/// </summary>
public class BulletsManager : MonoBehaviour
{
	public GameObject[] BulletPrefabs;
	public int poolSize = 40;

	private static BulletsManager instance;
	private Dictionary<string, List<BulletBase>> pools = new Dictionary<string, List<BulletBase>>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// A new copy of the prefab while its pool is under poolSize, so a change on the prefab reaches
	/// later copies; then an inactive pooled bullet; null when all are in flight.
	/// </summary>
	public static BulletBase GetFreeBullet(string name)
	{
		List<BulletBase> pool;
		if (!instance.pools.TryGetValue(name, out pool))
		{
			pool = new List<BulletBase>();
			instance.pools[name] = pool;
		}
		if (pool.Count < instance.poolSize)
		{
			for (int i = 0; i < instance.BulletPrefabs.Length; i++)
			{
				if (instance.BulletPrefabs[i].name != name)
					continue;
				GameObject copy = (GameObject)Instantiate(instance.BulletPrefabs[i]);
				copy.SetActive(false);
				BulletBase bullet = copy.GetComponent<BulletBase>();
				pool.Add(bullet);
				return bullet;
			}
			Debug.LogError("No bullet prefab registered: " + name);
			return null;
		}
		for (int i = 0; i < pool.Count; i++)
		{
			if (!pool[i].gameObject.activeSelf)
				return pool[i];
		}
		return null;
	}
}
