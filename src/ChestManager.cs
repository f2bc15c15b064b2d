/*
 * Holds one globally reachable ChestManager through the Instance property, which on first use
 * finds a scene object named ChestManager or creates it with the component attached.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Random = UnityEngine.Random;

public class ChestManager : MonoBehaviour
{
    public static ChestManager instance = null;

    public void GetChestPrice()
    {
        
    }

    //singleton
    public static ChestManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("ChestManager");
                if (go == null)
                {
                    go = new GameObject("ChestManager");
                    instance = go.AddComponent<ChestManager>();
                }
                else
                {
                    instance = go.GetComponent<ChestManager>();
                }
            }
            return instance;
        }
    }


    private void Awake()
    {
        // Assignment is unconditional, so whichever ChestManager wakes last becomes the shared
        // instance, even over one the getter already cached.
        instance = this;
    }

    // Use this for initialization
    void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	    	
	}
}
