/*
 * Offers and applies two power-ups, each priced in coins through its enum value.
 * GetAnAffordablePowerUp picks a random one the player's main coin count can cover. BuyPowerUp
 * sets the matching multiplier on GameManager and passes the price to GameManager.Purchase.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class PowerUpManager : MonoBehaviour
{
    public static PowerUpManager instance = null;

    public static PowerUpManager Instance
    {
        get
        {
            if (instance == null)
            {
                // find
                GameObject go = GameObject.Find("PowerUpManager");
                if (go == null)
                {
                    go = new GameObject("PowerUpManager");
                    instance = go.AddComponent<PowerUpManager>();
                }
                else
                {
                    instance = go.GetComponent<PowerUpManager>();
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// Each value doubles as the power-up's coin price. None, at -1, is a placeholder and is never
    /// offered.
    /// </summary>
    public enum PowerUp
    {
        DoubleCoins = 50,
        DoubleScore = 100,

        // Does Nothing...
        None = -1,
    }

    void Awake()
    {
        instance = this;
    }

    public PowerUp GetAnAffordablePowerUp()
    {
        // For example, with 75 coins only DoubleCoins (50) qualifies, and with 120 both do. Below
        // 50 coins the list is empty and None is returned.
        List<PowerUp> possiblePowerUps = new List<PowerUp>();
        foreach (PowerUp pu in System.Enum.GetValues(typeof(PowerUp)))
        {
            if (pu == PowerUp.None)
            {
                continue;
            }
            if ((int)pu <= GameManager.Instance.coinCountMain)
            {
                possiblePowerUps.Add(pu);
            }
        }

        if (possiblePowerUps.Count > 0)
        {
            int random = Random.Range(0, possiblePowerUps.Count);

            return possiblePowerUps[random];
        }

        return PowerUp.None;
    }

    public void BuyPowerUp(PowerUp pu)
    {
        // The multiplier is set only when the coins cover the price.
        if ((int)pu <= GameManager.Instance.coinCountMain)
        {
            switch (pu)
            {
                case PowerUp.DoubleCoins:
                GameManager.Instance.coinMul = 2;
                break;

                case PowerUp.DoubleScore:
                GameManager.Instance.scoreMul = 2;
                break;
            }
        }
        // Purchase receives the enum value as the coin amount.
        GameManager.Instance.Purchase((int)pu);
    }
}
