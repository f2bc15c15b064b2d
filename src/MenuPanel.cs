/*
 * Drives the main menu's show and hide animations with DOTween, and shows the countdown to the
 * next coin reward. BringInPanel scales the menu buttons in with staggered delays, slides in the
 * coin and score menus, and replays the title drop. ClosePanel and BringInPowerPlay scale buttons
 * back down to zero. The tweens animate objects that share positions and scales, so whichever of
 * these calls runs last decides what ends up on screen. DisplayCoinsCollection is called with the
 * seconds left and switches the ad button, banner and looping tween between the waiting and ready
 * states.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MenuPanel : MonoBehaviour
{
    public Button gameAdButton;

    public GameObject bannerObject;
    public GameObject bannerStatus;

    public TextMeshProUGUI timeTillNextCoins;

    public Transform settingsButton;
    public Transform gatchaButton;
    public Transform charButton;
    public Transform playButton;
    public Transform adButton;
    private Image adImage;
    public Transform playPowerButton;

    public RectTransform coinMenu;
    public RectTransform scoreMenu;

    public RectTransform titleBar;
    public CanvasGroup titleBarCanvas;

    public DOTweenAnimation dAnim;
    /// <summary>
    /// Records whether dAnim has been started, so DisplayCoinsCollection plays or kills it only
    /// when the state changes and not on every call.
    /// </summary>
    private bool tweenAnimating=false;

    public Transform doubleCoinsPower;
    public Transform doubleScorePower;

    // Start is called before the first frame update
    void Start()
    {
        adImage = adButton.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void BringInFTPTitle()
    {
        // The hand is brought in only after the 0.5 s delay and the 2 s slide have both finished.
        titleBar.DOAnchorPosY(-240f, 2f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(GameUI.Instance.BringInFTPHand);
        titleBarCanvas.DOFade(1, 1f).SetDelay(0.5f);
    }

    public void CloseFTPTitle()
    {
        titleBar.DOAnchorPosY(0, 1f).SetEase(Ease.OutBack);
        titleBarCanvas.DOFade(0, 1f).SetDelay(0.5f);
    }

    public void BringInPowerPlay()
    {
        // Only the icon for the current power-up is shown; any other value leaves both icons as
        // they are, and ClosePanel sets both back to zero scale.
        switch(GameManager.Instance.currentPowerUp)
        {
            case PowerUpManager.PowerUp.DoubleCoins:
                doubleCoinsPower.localScale = Vector3.one;
            break;
            case PowerUpManager.PowerUp.DoubleScore:
                doubleScorePower.localScale = Vector3.one;
            break;
        }

        // The play button is left alone here, so it stays beside the power play button.
        playPowerButton.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutElastic, 0.5f);
        settingsButton.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetDelay(0.1f);
        gatchaButton.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
        charButton.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
        adButton.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).SetDelay(0.1f);
    }

    public void BringInPanel()
    {
        adButton.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack, 0.5f).SetDelay(0.1f);
        gatchaButton.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack, 0.5f).SetDelay(0.2f);
        playButton.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack, 0.5f).SetDelay(0.3f);
        charButton.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack, 0.5f).SetDelay(0.2f);
        settingsButton.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutBack, 0.5f).SetDelay(0.1f);

        coinMenu.DOAnchorPosX(50, 1.5f).SetEase(Ease.OutSine).SetDelay(0.5f);
        scoreMenu.DOAnchorPosX(50, 1.5f).SetEase(Ease.OutSine).SetDelay(0.7f);

        // Jumps any title tweens that are still running to their end first, so the reset below is
        // not overwritten by them.
        titleBar.DOComplete();
        titleBarCanvas.DOComplete();

        // Puts the title back at the top and makes it transparent, so it drops in again every time
        // the panel opens.
        titleBar.anchoredPosition = Vector2.zero;
        titleBarCanvas.alpha = 0;

        titleBar.DOAnchorPosY(-240f, 2f).SetEase(Ease.OutBack).SetDelay(0.5f);
        titleBarCanvas.DOFade(1, 1f).SetDelay(0.5f);
    }

    public void ClosePanel(bool coins = false)
    {
        settingsButton.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
        gatchaButton.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
        charButton.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
        playButton.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);

        adButton.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
        playPowerButton.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
        doubleCoinsPower.localScale = Vector3.zero;
        doubleScorePower.localScale = Vector3.zero;

        titleBar.DOAnchorPosY(0, 0.3f).SetEase(Ease.OutBack);
        titleBarCanvas.DOFade(0, 0.3f);

        // Passing true leaves the coin and score menus where BringInPanel put them, at x = 50.
        if (!coins)
        {
            coinMenu.DOAnchorPosX(-300, 0.3f).SetEase(Ease.OutElastic);
            scoreMenu.DOAnchorPosX(-300, 0.3f).SetEase(Ease.OutElastic);
        }
    }

    public void DisplayCoinsCollection(float time)
    {
        if(time > 0)
        {
            TimeSpan t = TimeSpan.FromSeconds(time);
            // Only minutes and seconds are shown, so 125 seconds gives "02:05".
            string answer = string.Format("{1:D2}:{2:D2}",
                            t.Hours,
                            t.Minutes,
                            t.Seconds);

            gameAdButton.interactable = false;
            bannerObject.SetActive(true);
            bannerStatus.SetActive(false);

            timeTillNextCoins.text = answer;

            if(tweenAnimating)
            {
                dAnim.DOComplete();
                dAnim.DOKill();

                tweenAnimating = false;
            }
        }
        else
        {
            gameAdButton.interactable = true;
            bannerObject.SetActive(false);
            bannerStatus.SetActive(true);

            // The first call after the countdown reaches zero starts dAnim, and the flag stops
            // later calls from restarting it.
            if(!tweenAnimating)
            {
                dAnim.DOPlay();
                tweenAnimating = true;
            }
        }
    }
}
