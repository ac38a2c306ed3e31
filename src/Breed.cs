using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The registry of object pools, one pool for each name. A pool hands out its unspawned instances
/// again before it instantiates the prefab anew.
/// </summary>
public class Breed
{
    private static Breed instance;
    private Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

    public static Breed Instance()
    {
        if (instance == null) instance = new Breed();
        return instance;
    }

    /// <summary>
    /// Called again at every scene load, so the pool is made anew for the new scene's prefab.
    /// </summary>
    public void Create(string name, GameObject prefab)
    {
        pools[name] = new Pool(prefab);
    }

    public Pool Get(string name)
    {
        return pools[name];
    }

    public class Pool
    {
        private GameObject prefab;
        private Stack<GameObject> unspawned = new Stack<GameObject>();

        public Pool(GameObject prefab)
        {
            this.prefab = prefab;
        }

        public GameObject Spawn(Vector3 position, Quaternion rotation)
        {
            GameObject obj = null;
            // Instances destroyed since they were unspawned are skipped.
            while (obj == null && unspawned.Count > 0)
                obj = unspawned.Pop();
            if (obj == null)
                obj = (GameObject)Object.Instantiate(prefab, position, rotation);
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.SetActive(true);
            return obj;
        }

        public void Unspawn(GameObject obj)
        {
            obj.SetActive(false);
            unspawned.Push(obj);
        }

        public void Clear()
        {
            unspawned.Clear();
        }
    }
}
