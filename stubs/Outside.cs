// Stand-ins for outside code the game calls and that can't be had here: an effects pool, a
// post-processing helper and two types of a terrain tool that are only named. Written from their
// callers.
using UnityEngine;
using System.Collections.Generic;

/// <summary>Pools copies of effect prefabs.</summary>
public static class CFX_SpawnSystem
{
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	/// <summary>An earlier copy of the prefab that has gone inactive, active again; else a new copy.</summary>
	public static GameObject GetNextObject(GameObject prefab)
	{
		if(!pools.ContainsKey(prefab))
			pools[prefab] = new List<GameObject>();
		pools[prefab].RemoveAll(go => go == null);
		foreach(GameObject go in pools[prefab])
			if(!go.activeSelf) {
				go.SetActive(true);
				return go;
			}
		GameObject copy = Object.Instantiate(prefab);
		pools[prefab].Add(copy);
		return copy;
	}
}

namespace UnityEngine.PostProcessing
{
	public static class GraphicsUtils
	{
		public static void Destroy(Object obj) { Object.Destroy(obj); }
	}
}

namespace Gaia
{
	[System.Serializable]
	public class ResourceProtoDNA { }
}

namespace Gaia.FullSerializer
{
	public class fsData { }
}
