// Stand-in for the PoolManager pooling asset (no registry serves it): PoolManager.Pools[name] gives a SpawnPool
// that hands back despawned instances of a prefab before it instantiates new ones.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager {
	public static readonly SpawnPools Pools = new();
}

public class SpawnPools {
	readonly Dictionary<string, SpawnPool> pools = new();
	public SpawnPool this[string name] => pools.TryGetValue(name, out var pool) ? pool : pools[name] = new SpawnPool();
}

public class SpawnPool {
	readonly Dictionary<Transform, List<Transform>> despawned = new();
	readonly Dictionary<Transform, Transform> prefabOf = new();

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot) {
		var free = despawned.TryGetValue(prefab, out var list) ? list : despawned[prefab] = new List<Transform>();
		// an instance destroyed with its scene is never handed out again
		free.RemoveAll(t => t == null);
		Transform instance;
		if (free.Count > 0) {
			instance = free[0];
			free.RemoveAt(0);
			instance.position = pos;
			instance.gameObject.SetActive(true);
		}
		else {
			instance = Object.Instantiate(prefab.gameObject, pos, rot).transform;
			prefabOf[instance] = prefab;
		}
		return instance;
	}

	public void Despawn(Transform instance) {
		instance.gameObject.SetActive(false);
		despawned[prefabOf[instance]].Add(instance);
	}
}
