using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out copies of named template objects and takes them back for reuse.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance = null;
    public GameObject[] objectPrefabs = new GameObject[0];
    private List<GameObject> pooledObjects = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    // A pooled object first, else a new copy of the template unless onlyPooled; an unknown name gets null.
    public GameObject GetObjectForType(string objectType, bool onlyPooled)
    {
        GameObject pooled = pooledObjects.Find(obj => obj != null && obj.name == objectType);
        if (pooled != null)
        {
            pooledObjects.Remove(pooled);
            pooled.SetActive(true);
            return pooled;
        }
        if (onlyPooled)
            return null;
        foreach (GameObject prefab in objectPrefabs)
        {
            if (prefab.name == objectType)
            {
                GameObject obj = (GameObject)Instantiate(prefab);
                obj.name = objectType;
                obj.SetActive(true);
                return obj;
            }
        }
        return null;
    }

    public void PoolObject(GameObject obj)
    {
        obj.SetActive(false);
        pooledObjects.Add(obj);
    }
}
