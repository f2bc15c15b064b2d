/*
 * Spawns pooled coins at random child spawn points on a fixed interval while in the Spawning
 * state, tracking them in Coins so they can be removed singly or all at once. Coins drawn through
 * CreateACollectedCoin are not tracked, so RemoveAllCoins leaves them to finish their own flight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CoinSpawner : MonoBehaviour {
    
    public static CoinSpawner instance = null;

    public float spawnInterval = 10;
    
    public GameObject CoinObject;

    public List<GameObject> Coins;

    private float currenSpawnInterval;

    public State currentState;
    public List<GameObject> CoinSpawn;

    public enum State
    {
        Menu,
        Spawning
    }

    //singleton
    public static CoinSpawner Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("CoinSpawner");
                if (go == null)
                {
                    go = new GameObject("CoinSpawner");
                    instance = go.AddComponent<CoinSpawner>();
                }
                else
                {
                    instance = go.GetComponent<CoinSpawner>();
                }
            }
            return instance;
        }
    }

    
    
    void Awake()
    {
        instance = this;
        Coins = new List<GameObject>();
        
        // Each direct child becomes a spawn point; entries already in CoinSpawn are kept, and the
        // list must exist before Awake runs.
        foreach (Transform child in transform)
        {
            if (child.gameObject != gameObject)
            {
                CoinSpawn.Add(child.gameObject);
            }
        }
      
    }

    public void SetState(State s)
    {
        currentState = s;
        switch (currentState)
        {
            case State.Menu:
                break;
            case State.Spawning:
               // Entering Spawning restarts the countdown, so the first coin appears a full
               // spawnInterval later.
               currenSpawnInterval = spawnInterval;
                break;
        }
    }

    // Update is called once per frame
    void Update () {

        switch (currentState)
        {
            case State.Menu:
                break;
            case State.Spawning:
                currenSpawnInterval -= Time.deltaTime;

                if (currenSpawnInterval < 0)
                {

                    // Range with integer bounds excludes the upper bound, so r is a valid index;
                    // at least one spawn point is required.
                    var r = UnityEngine.Random.Range(0, CoinSpawn.Count);
                    
                    var c = ObjectPooler.SharedInstance.GetPooledObject("Coin");
                    if (c != null)
                    {
                        c.SetActive(true);
                        c.GetComponent<Coin>().OnSpawn();
                        Coins.Add(c);
                        c.transform.position = CoinSpawn[r].transform.position;
                        // The timer is only reset on success, so while the pool is empty it stays
                        // negative and a coin is retried every frame.
                        currenSpawnInterval = spawnInterval;
                    }
                }
                break;
        }
	}

    public void CreateACollectedCoin(Vector3 pos)
    {
        var c = ObjectPooler.SharedInstance.GetPooledObject("Coin");
        if (c != null)
        { 
            c.SetActive(true);
            c.transform.position = pos;
            c.GetComponent<Coin>().OnSpawnCollected();
        }
    }

    public void RemoveCoin(GameObject c)
    {
        // Removing a coin not in the list, such as a bonus coin, leaves the list unchanged and
        // still deactivates the coin.
        Coins.Remove(c);
        c.SetActive(false);

    }

    public void RemoveAllCoins()
    {
        for (var index = 0; index < Coins.Count; index++)
        {
            Coins[index].SetActive(false);
        }
        Coins.Clear();
    }
}
