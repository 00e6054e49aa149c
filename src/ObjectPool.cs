using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of a prefab: an instance that was turned off is handed out again instead of a
/// new copy. Instances destroyed with their scene drop out of the pool.
/// </summary>
public static class ObjectPool
{
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	/// <summary>
	/// An inactive pooled instance of prefab, or a new one; returned active.
	/// </summary>
	public static GameObject GetGameObject(GameObject prefab)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pools.Add(prefab, pool);
		}
		pool.RemoveAll(obj => obj == null);

		GameObject instance = pool.Find(obj => !obj.activeSelf);
		if (instance == null)
		{
			instance = Object.Instantiate(prefab);
			pool.Add(instance);
		}
		instance.SetActive(true);
		return instance;
	}
}
