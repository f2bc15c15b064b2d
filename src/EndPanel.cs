/*
 * Runs the game-over panel: BringInPanel slides the top bar and pops the banner and buttons in,
 * shows the score, and starts a loop that every cycleInterval seconds crossfades between two text
 * slots to show coins collected, best combo, play time and score in turn. ClosePanel reverses the
 * entrance and stops the loop. Start must run before BringInPanel or DisableInteraction, since
 * both use the Button it caches.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndPanel : MonoBehaviour {

    public RectTransform TopBar;

    public Transform scoreBanner;

    public TextMeshProUGUI titleOne;
    public TextMeshProUGUI titleTwo;
    public TextMeshProUGUI infoOne;
    public TextMeshProUGUI infoTwo;
    
    public TextMeshProUGUI coinEnd;

    public Transform replayButton;
    public Transform tweetButton;
    public Transform homeButton;

    public Transform watchButton;

    private Button watchButtonComponent;

    private bool toggleCycle;

    private float cycleTime;

    public float cycleInterval = 3f;
    public float cycleDuration = 1f;

    private int cycleCounter;

    // Use this for initialization
    void Start () 
	{
		watchButtonComponent = watchButton.GetComponent<Button>();
	}

    public void BringInPanel()
    {
        TopBar.DOAnchorPosY(-125, 1f).SetEase(Ease.OutSine);
        scoreBanner.DOScaleX(1, 1.5f).SetDelay(0.9f).SetEase(Ease.OutElastic, 2, 2f);

        replayButton.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay(0.9f);
        tweetButton.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay(0.9f);
        homeButton.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay(0.9f);
        watchButton.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetDelay(0.9f);
        
        infoOne.text = GameManager.Instance.score + "";
        titleOne.text = "SCORE";

        // Both slots are set transparent so that only the score fades in, after the banner has
        // started.
        infoOne.alpha = 0;
        titleOne.alpha = 0;

        infoTwo.alpha = 0;
        titleTwo.alpha = 0;
        
        infoOne.DOFade(1, 0.5f).SetDelay(1);
        titleOne.DOFade(1, 0.5f).SetDelay(1);

        watchButtonComponent.interactable = true;
        // cycleCounter is not reset, so a reopened panel resumes the rotation from its last step.
        toggleCycle = true;
        cycleTime = 0;
    }

    public void ClosePanel()
    {
        // A positive Y moves the bar up out of view, above its shown position at -125.
        TopBar.DOAnchorPosY(350, 1f).SetEase(Ease.InSine);
        
        scoreBanner.DOScaleX(0, 0.5f).SetEase(Ease.InBack);

        replayButton.DOScale(0, 0.5f).SetEase(Ease.InBack);
        tweetButton.DOScale(0, 0.5f).SetEase(Ease.InBack);
        homeButton.DOScale(0, 0.5f).SetEase(Ease.InBack);
        watchButton.DOScale(0, 0.5f).SetEase(Ease.InBack);

        infoOne.DOFade(0, 0.5f);
        infoTwo.DOFade(0, 0.5f);
        
        toggleCycle = false;
    }

    public void DisableInteraction()
    {
        // The watch button stays disabled until the next BringInPanel.
        watchButtonComponent.interactable = false;

    }

    // Update is called once per frame
    void Update ()
	{
		
		// The steps alternate slots: odd steps write into slot two while slot one fades out, and
		// even steps do the reverse, so each change is a crossfade of cycleDuration seconds.
		if(toggleCycle)
        { 
            cycleTime += Time.deltaTime;

            if (cycleTime > cycleInterval)
            {
                cycleTime = 0;
                // With the default 3s interval the coins appear at 3s, best combo at 6s, time at
                // 9s and score again at 12s, when the counter wraps.
                cycleCounter++;
                
                if (cycleCounter == 1)
                {
                    infoTwo.text = GameManager.Instance.coinCount + "";
                    titleTwo.text = "COINS COLLECTED";
                    
                    infoOne.DOFade(0, cycleDuration);
                    infoTwo.DOFade(1, cycleDuration);
                    titleOne.DOFade(0, cycleDuration);
                    titleTwo.DOFade(1, cycleDuration);
                }
                else if (cycleCounter == 2)
                {
                    infoOne.text = GameManager.Instance.bestCombo + "";
                    titleOne.text = "BEST COMBO";
                    
                    infoTwo.DOFade(0, cycleDuration);
                    infoOne.DOFade(1, cycleDuration);
                    
                    titleTwo.DOFade(0, cycleDuration);
                    titleOne.DOFade(1, cycleDuration);
                    
                }
                else if (cycleCounter == 3)
                {
                    // Only the Minutes and Seconds components are shown, so 75 seconds reads 01:15
                    // and 3700 seconds reads 01:40.
                    TimeSpan tBest = System.TimeSpan.FromSeconds(GameManager.Instance.currentGameTimer);
                    var time = string.Format("{0:D2}:{1:D2}", tBest.Minutes, tBest.Seconds);
                    
                    infoTwo.text = time;
                    titleTwo.text = "TIME";
                    
                    infoOne.DOFade(0, cycleDuration);
                    infoTwo.DOFade(1, cycleDuration);
                    
                    titleOne.DOFade(0, cycleDuration);
                    titleTwo.DOFade(1, cycleDuration);
                }
                else if (cycleCounter == 4)
                {
                    infoOne.text = GameManager.Instance.score + "";
                    titleOne.text = "SCORE";
                    infoTwo.DOFade(0, cycleDuration);
                    infoOne.DOFade(1, cycleDuration);
                    
                    titleTwo.DOFade(0, cycleDuration);
                    titleOne.DOFade(1, cycleDuration);
                    
                    cycleCounter = 0;
                }
            }
        }
    }
}
