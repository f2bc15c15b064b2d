/*
 * Holds values set in the Inspector, reached through a lazily found singleton.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Tunables : MonoBehaviour
{
    public static Tunables instance = null;

    public Color commonTabColor, rareTabColor, superTabColor;

    public float otherGatchaBoxScaleSize = 0.5f;

    public static Tunables Instance
    {
        get
        {
            // Uses the assigned instance, else finds an object named "Tunables", else creates one
            // with default values.
            if (instance == null)
            {
                GameObject g = GameObject.Find("Tunables");
                if (g == null)
                {
                    g = new GameObject("Tunables");
                    instance = g.AddComponent<Tunables>();
                }
                else
                {
                    instance = g.GetComponent<Tunables>();
                }
            }

            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// COMMON maps to commonTabColor, UNCOMMON to rareTabColor, RARE to superTabColor. Any other
    /// rarity gets white.
    /// </summary>
    public Color GetRarityTabColor(PenguinData.Rarity r)
    {
        switch (r)
        {
            case PenguinData.Rarity.COMMON:
                return commonTabColor;
            case PenguinData.Rarity.UNCOMMON:
                return rareTabColor;
            case PenguinData.Rarity.RARE:
                return superTabColor;
        }

        return Color.white;
    }
}
