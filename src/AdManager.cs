/*
 * Shows a rewarded video ad and, when it is watched to the end, pays out according to why it was
 * requested: continuing a run, a fixed coin reward or doubling the run's coins. Each public entry
 * point records the reason in currentAdType before calling ShowAd, and the result callback reads
 * it back, so the type must be set before the ad starts. When no ad is ready or playback fails, a
 * popup is shown and the top canvas is made interactable again.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    public enum AdType //Type of ads
    {
        Continue,
        Reward,
        Double,
        None
    }

    public AdType currentAdType = AdType.None; //Current ad

    public static AdManager instance = null;

    public static AdManager Instance //Singleton
    {
        get
        {
            // Finds an object named AdManager or creates one, so the property works even with none
            // placed in the scene; Awake on a scene instance overwrites this reference.
            if(instance == null)
            {
                GameObject a = GameObject.Find("AdManager");
                if(a == null)
                {
                    a = new GameObject("AdManager");
                    instance = a.AddComponent<AdManager>();
                }
                else
                {
                    instance = a.GetComponent<AdManager>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnDoubleShowAd() //On show doubling ad
    {
        currentAdType = AdType.Double;
        ShowAd();
    }

    public void OnRewardShowAd() //On show reward ad
    {
        currentAdType = AdType.Reward;
        ShowAd();
    }

    public void OnContinueShowAd() //On show continue ad
    {
        // Continue ads are only offered while replays remain; with none left the call does
        // nothing.
        if (GameManager.Instance.currentReplay > 0)
        {
            currentAdType = AdType.Continue;
            ShowAd();
        }
    }

    void ShowAd() //Show ad
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        if (Advertisement.IsReady("rewardVideo"))
        {
            Advertisement.Show("rewardVideo", options);
            // Time is set to 0
            if (currentAdType == AdType.Continue)
            {
                Time.timeScale = 0;
            }
        }
        else
        {
            GameUI.Instance.popUpPanel.BringInPopup("UNFORTUNATELY ADS ARE NOT WORKING AT THIS TIME", "SORRY", false);
            GameUI.Instance.topCanvas.interactable = true;
        }
    }

    void HandleShowResult(ShowResult result) //Reward the user when they watch to completion
    {
        // Skipped ads grant nothing; only a finished ad pays out.
        if (result == ShowResult.Finished)
        {
            switch (currentAdType)
            {
                case AdType.Continue:
                    // Spends one replay, which matches the check in OnContinueShowAd.
                    GameManager.Instance.currentReplay--;
                    GameManager.Instance.SetState(GameManager.State.Play, true);
                    SpawnManager.Instance.RemoveAllPenguins();
                    GameUI.Instance.WatchedContinue();
                    GameManager.Instance.allowPause = true;
                    break;
                case AdType.Double:
                    // The coin count is doubled, so 30 coins add 60 to the wallet.
                    GameManager.Instance.UpdateWallet(GameManager.Instance.coinCount * 2);
                    GameUI.Instance.WatchedCoin(GameManager.Instance.coinCount * 2); //Doubles the coin count
                    break;
                case AdType.Reward:
                    GameManager.Instance.ResetAdTimer();
                    GameManager.Instance.UpdateWallet(50); //Give user 50 coins
                    GameUI.Instance.WatchedCoin(50);
                    break;
                default:
                    break;
            }
        }
        else if (result == ShowResult.Skipped)
        {
        }
        else if (result == ShowResult.Failed)
        {
            GameUI.Instance.popUpPanel.BringInPopup("UNFORTUNATELY ADS ARE NOT WORKING AT THIS TIME", "SORRY", false);
            GameUI.Instance.topCanvas.interactable = true;
        }
    }
}
