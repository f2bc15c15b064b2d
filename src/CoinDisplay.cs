/*
 * Plays the coin reward burst on the UI: child objects named CoinUI0, CoinUI1 and onward scatter
 * from their spot with staggered timing, then fly into the coin menu. The last coin's tween chains
 * each phase into the next, and at the end the coins are parked back at screen center and the top
 * canvas is made interactable.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

public class CoinDisplay : MonoBehaviour {


    public GameObject display;

    public List<GameObject> coins = new List<GameObject>();

    public RectTransform coinMenu;

    public TextMeshProUGUI coinValue;

    public float coinSpeed = 0.04f;
    // Use this for initialization
    public void Start () {
        display.transform.localScale = Vector3.zero;

        var count = 0;
        
        // Names must match in order, because the counter only advances on a match: with CoinUI0,
        // CoinUI1 and CoinUI3 only the first two are gathered, and a later-numbered child met
        // earlier in the traversal is skipped.
        foreach (Transform child in gameObject.GetComponentsInChildren<Transform>())
        {
            if (child.name == "CoinUI" + count)
            {
                coins.Add(child.gameObject);
                count++;
                child.localScale = Vector3.zero;
            }
        }
    }

    public void TriggerCoinSpawn(int amt)
    {
        var count = 0;
        
        coinValue.text = "+" + amt;

        display.transform.DOScale(1f, 1).SetEase(Ease.OutElastic);

        var posOffsetX = Screen.width * 0.4f;
        var posOffsetY = Screen.height * 0.4f;
        
        foreach (var c in coins)
        {
            var r =  UnityEngine.Random.Range(-posOffsetX, posOffsetX);
            var ry =  UnityEngine.Random.Range(-posOffsetY, posOffsetY);
                
            // Each coin starts coinSpeed seconds after the previous one; with the default 0.04 the
            // tenth coin starts at 0.36s.
            c.transform.DOScale(1f, 0.5f).SetDelay(coinSpeed * count).SetEase(Ease.OutBack);

            // The last coin has the longest delay, so its finished move marks the end of the
            // scatter and starts the return.
            if (count == coins.Count - 1)
            {
                c.transform.DOMove(new Vector2(r, ry), 0.5f).SetDelay(coinSpeed * count).OnComplete(ToggleEndCoinSpawn).SetRelative();    
            }
            else
            {
                c.transform.DOMove(new Vector2(r, ry), 0.5f).SetDelay(coinSpeed * count).SetRelative();
            }                
            count++;
        }
    }

    public void ToggleEndCoinSpawn()
    {
        int count = 0;
        foreach (var c in coins)
        {
            
            c.transform.DOScale(0f, 0.5f).SetDelay(coinSpeed * count).SetEase(Ease.InExpo);

            if (count == coins.Count - 1)
            {
                c.transform.DOMove(coinMenu.transform.position, 0.5f).SetDelay(coinSpeed * count).OnComplete(ResetToggleCoins);
            }
            else
            {
                c.transform.DOMove(coinMenu.transform.position, 0.5f).SetDelay(coinSpeed * count);
            }
            
            count++;
        }
        
        display.transform.DOScale(0f, 0.5f).SetEase(Ease.InBack).SetDelay(1);
    }

    public void ResetToggleCoins()
    {
        GameUI.Instance.topCanvas.interactable = true;

        
        // Coins go back to the screen center so the next burst, whose moves are relative, scatters
        // from there.
        Vector2 screenPos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        
        foreach (var c in coins)
        {
            c.transform.position = screenPos;
        }
    }
}
