// Replacement for the FastPool object-pooling library, written from the game's calls: pools by
// id that reuse deactivated copies of a prefab.
using System.Collections.Generic;
using UnityEngine;

public static class FastPoolManager
{
    static readonly Dictionary<int, FastPool> pools = new Dictionary<int, FastPool>();

    public static FastPool GetPool(int id, GameObject prefab = null, bool createIfNotExists = false)
    {
        if (!pools.TryGetValue(id, out FastPool pool) && createIfNotExists)
            pools[id] = pool = new FastPool(prefab);
        if (pool == null) Debug.LogError("Pool " + id + " does not exist");
        return pool;
    }

    internal static FastPool Owner(GameObject go)
    {
        foreach (FastPool pool in pools.Values)
            if (pool.spawned.Contains(go)) return pool;
        return null;
    }

    internal static void Reset() { pools.Clear(); }
}

public class FastPool
{
    readonly GameObject prefab;
    readonly List<GameObject> cache = new List<GameObject>();
    internal readonly HashSet<GameObject> spawned = new HashSet<GameObject>();

    public FastPool(GameObject prefab)
    {
        this.prefab = prefab;
    }

    /// <summary>Takes a cached object or instantiates the prefab, then activates it.</summary>
    public GameObject FastInstantiate(Transform parent = null)
    {
        cache.RemoveAll(g => g == null);
        GameObject go;
        if (cache.Count > 0)
        {
            go = cache[cache.Count - 1];
            cache.RemoveAt(cache.Count - 1);
        }
        else
        {
            go = Object.Instantiate(prefab);
            go.name = prefab.name;
            spawned.Add(go);
        }
        go.transform.SetParent(parent);
        go.SetActive(true);
        return go;
    }

    /// <summary>Deactivates the object into the cache; one already there is not added twice.</summary>
    public void FastDestroy(GameObject go)
    {
        if (go == null || cache.Contains(go)) return;
        go.SetActive(false);
        go.transform.SetParent(null);
        cache.Add(go);
    }

    public void FastDestroy<T>(T component) where T : Component
    {
        if (component != null) FastDestroy(component.gameObject);
    }
}

/// <summary>Sends its object back to the pool that made it.</summary>
public class FPUniversalDespawner : MonoBehaviour
{
    public void OnFastDestroy()
    {
        FastPool pool = FastPoolManager.Owner(gameObject);
        if (pool != null) pool.FastDestroy(gameObject);
        else gameObject.SetActive(false);
    }
}
