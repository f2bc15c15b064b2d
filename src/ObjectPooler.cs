/*
 * Keeps a pool of inactive objects that are created up front and can be reused by tag. Each
 * ObjectPoolItem sets one prefab, how many copies to make and whether the pool may grow.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectPoolItem
{
    public GameObject objectToPool;
    public int amountToPool;
    public bool shouldExpand;
}

public class ObjectPooler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the pool from their Start methods.
    /// </summary>
    public static ObjectPooler SharedInstance;
    public List<ObjectPoolItem> itemsToPool;
    public List<GameObject> pooledObjects;

    void Awake() {
        SharedInstance = this;
    }

    private void Start()
    {
        pooledObjects = new List<GameObject>();
        foreach(ObjectPoolItem item in itemsToPool)
        {
            for (int i = 0; i < item.amountToPool; i++)
            {

                GameObject obj = Instantiate(item.objectToPool);

                Penguin peng = obj.GetComponent<Penguin>();

                if(peng != null)
                {
                    peng.Init();
                }

                obj.SetActive(false);
                pooledObjects.Add(obj);
            }
        }
    }

    /// <summary>
    /// Returns the first inactive object whose tag matches. The object stays inactive, so the
    /// caller must activate it, or the next call will return the same object.
    /// </summary>
    public GameObject GetPooledObject(string tag)
    {
        for(int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy && pooledObjects[i].tag == tag)
            {
                return pooledObjects[i];
            }
        }

        // If no free object is found, the first prefab with this tag that may expand gets a new
        // copy; otherwise the method returns null.
        foreach(ObjectPoolItem item in itemsToPool)
        {
            if(item.objectToPool.tag == tag)
            {
                if (item.shouldExpand)
                {
                    GameObject obj = Instantiate(item.objectToPool);
                    obj.SetActive(false);
                    pooledObjects.Add(obj);
                    return obj;
                }
            }
        }

        return null;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
