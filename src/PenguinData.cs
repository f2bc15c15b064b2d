using System.Collections.Generic;
using UnityEngine;

public class PenguinData : MonoBehaviour
{
    public static PenguinData instance = null;

    public static PenguinData Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject penguinDataGO = GameObject.Find("PenguinSuit");

                if (penguinDataGO == null)
                {
                    penguinDataGO = new GameObject("PenguinSuit");
                    instance = penguinDataGO.AddComponent<PenguinData>();
                }
                else
                {
                    instance = penguinDataGO.GetComponent<PenguinData>();
                }
            }
            return instance;
        }
    }

    [System.Serializable]
    public class Data
    {
        public PenguinSuit.Type suitType;
        public float normalChestWeight;
        public float iceChestWeight;
        public float goldChestWeight;
        public Rarity rarity;
        public string name;
    }

    [System.Serializable]
    public enum Rarity
    {
        COMMON,
        UNCOMMON,
        RARE
    }

    public List<Data> SuitData = new List<Data>();
    public Dictionary<Data, float> normalChestData = new Dictionary<Data, float>();
    public Dictionary<Data, float> iceChestData = new Dictionary<Data, float>();
    public Dictionary<Data, float> goldChestData = new Dictionary<Data, float>();
    public float totalNormalCount = 0f;
    public float totalIceCount = 0f;
    public float totalGoldCount = 0f;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        OrganizeSuitData();
    }

    public Data PenguinInfo(PenguinSuit.Type t)
    {
        int index = (int)t;

        return SuitData[index];
    }

    public void OrganizeSuitData()
    {
        foreach (Data d in SuitData)
        {
            totalNormalCount += d.normalChestWeight;
            normalChestData.Add(d, totalNormalCount);

            totalIceCount += d.iceChestWeight;
            iceChestData.Add(d, totalIceCount);

            totalGoldCount += d.goldChestWeight;
            goldChestData.Add(d, totalGoldCount);
        }
    }

    public void ClearSuitChestData()
    {
        normalChestData = new Dictionary<Data, float>();
        iceChestData = new Dictionary<Data, float>();
        goldChestData = new Dictionary<Data, float>();

        totalNormalCount = 0f;
        totalIceCount = 0f;
        totalGoldCount = 0f;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public PenguinSuit.Type GetChestPenguin(GatchaOpening.Tier t)
    {
        switch (t)
        {
            case GatchaOpening.Tier.Basic:
                float normalChestChance = Random.Range(0f, totalNormalCount);
                float lowerChanceNormal = -1f;

                int normalRarityIndex = 0;

                foreach (KeyValuePair<Data, float> pair in normalChestData)
                {
                    // if the selected chance is smaller than the first penguin, return the first penguin
                    if (normalRarityIndex == 0 && normalChestChance < pair.Value)
                    {
                        return pair.Key.suitType;
                    }
                    // if the selected chance is smaller than the assigned penguin, and if the chance is larger than the lesser chance limit, return the penguin
                    else if (normalChestChance < pair.Value && normalChestChance > lowerChanceNormal)
                    {
                        return pair.Key.suitType;
                    }

                    lowerChanceNormal = pair.Value;
                    normalRarityIndex++;
                }
                break;

            // ==================================================================

            case GatchaOpening.Tier.Ice:
                float iceChestChance = Random.Range(0f, totalIceCount);
                float lowerChanceIce = -1f;

                int iceRarityIndex = 0;

                foreach (KeyValuePair<Data, float> pair in iceChestData)
                {
                    // if the selected chance is smaller than the first penguin, return the first penguin
                    if (iceRarityIndex == 0 && iceChestChance < pair.Value)
                    {
                        return pair.Key.suitType;
                    }
                    // if the selected chance is smaller than the assigned penguin, and if the chance is larger than the lesser chance limit, return the penguin
                    else if (iceChestChance < pair.Value && iceChestChance > lowerChanceIce)
                    {
                        return pair.Key.suitType;
                    }

                    lowerChanceIce = pair.Value;
                    iceRarityIndex++;
                }
                break;


            //======================================================================

            case GatchaOpening.Tier.Gold:
                float goldChestChance = Random.Range(0f, totalGoldCount);
                float lowerChanceGold = -1f;

                int goldRarityIndex = 0;

                foreach (KeyValuePair<Data, float> pair in goldChestData)
                {
                    // if the selected chance is smaller than the first penguin, return the first penguin
                    if (goldRarityIndex == 0 && goldChestChance < pair.Value)
                    {
                        return pair.Key.suitType;
                    }
                    // if the selected chance is smaller than the assigned penguin, and if the chance is larger than the lesser chance limit, return the penguin
                    else if (goldChestChance < pair.Value && goldChestChance > lowerChanceGold)
                    {
                        return pair.Key.suitType;
                    }

                    lowerChanceGold = pair.Value;
                    goldRarityIndex++;
                }
                break;
        }

        return PenguinSuit.Type.Banana;
    }
}
