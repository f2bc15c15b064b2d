/*
 * Receives store purchase callbacks and turns each product ID into a suit unlock through
 * PenguinSuit. Purchases that arrive before GameInit is set are queued. PenguinSuit's Start sets
 * GameInit and calls LoadBoughtProducts, which unlocks everything in the queue. The object
 * persists across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

using CodeStage.AntiCheat.ObscuredTypes;

public class ProcessProducts : MonoBehaviour
{
    public static ProcessProducts instance = null;
    public static ProcessProducts Instance
    {
        get
        {
            // This looks up a scene object named "IAP Listener" and creates one if it is missing.
            if (instance == null)
            {
                // find
                GameObject go = GameObject.Find("IAP Listener");
                if (go == null)
                {
                    go = new GameObject("IAP Listener");
                    instance = go.AddComponent<ProcessProducts>();
                }
                else
                {
                    instance = go.GetComponent<ProcessProducts>();
                }
            }
            return instance;
        }
    }

    public bool GameInit = false;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// This holds IDs received before PenguinSuit finished loading.
    /// </summary>
    private List<ObscuredString> productsToAdd = new List<ObscuredString>();

    public void OnPurchasedItem(Product product)
    {
        if (product != null)
        {
            if (GameInit)
            {
                PenguinSuit.Instance.UnlockType(PenguinSuit.Instance.ConvertToType(product.definition.id));
            }
            else
            {
                // Each ID is queued only once, so a repeated callback does not cause a repeated
                // unlock.
                if (productsToAdd.Contains(product.definition.id) == false)
                {
                    productsToAdd.Add(product.definition.id);
                }
            }
        }
    }

    public void LoadBoughtProducts()
    {
        // Each ID is converted to a suit, and unknown IDs become Normal. The queue is then
        // cleared, so a second call unlocks nothing.
        foreach (string id in productsToAdd)
        {
            PenguinSuit.Instance.UnlockType(PenguinSuit.Instance.ConvertToType(id));
        }

        productsToAdd.Clear();
    }

    public void OnFailedPurchase()
    {
        GameUI.Instance.OnFailPurchase();
    }
}
