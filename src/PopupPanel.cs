/*
 * Shows a modal popup with a title and a message, and optionally a coin reward. It blocks game
 * input until it is closed. BringInPopup and ClosePopup are paired. popupRunning is cleared only
 * when the closing scale tween finishes and calls ExitPop, so any BringInPopup call made before
 * then is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class PopupPanel : MonoBehaviour
{
    public Image backgroundImage;
    public TextMeshProUGUI text;
    public TextMeshProUGUI tit;

    public Transform popup;
    public CanvasGroup canvasGroup;
    public Transform coinDisplay;
    public TextMeshProUGUI coinAmount;
    public Transform okDisplay;

    bool popupRunning = false;

    public void BringInPopup(string t, string title, bool c = false, int amt = 0)
    {
        if (popupRunning)
        {
            return;
        }

        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        text.SetText(t);
        tit.SetText(title);
        backgroundImage.DOFade(0.5f, 0.3f);
        // The staggered delays bring in the panel at 0.4 seconds, the coins at 0.7 and the OK
        // button at 0.8, after the 0.3-second background fade.
        popup.DOScale(Vector3.one, 0.7f).SetDelay(0.4f).SetEase(Ease.OutElastic);

        InputManager.Instance.allowInput = false;

        if (c)
        {
            coinDisplay.DOScale(Vector3.one, 0.7f).SetDelay(0.7f).SetEase(Ease.OutBack);
            coinAmount.text = "+" + amt.ToString();
        }
        else
        {
            // Without a reward, the coin display is hidden at once, because an earlier popup may
            // have left it at full scale.
            coinDisplay.localScale = Vector3.zero;
        }

        okDisplay.DOScale(Vector3.one, 0.7f).SetDelay(0.8f).SetEase(Ease.OutBack);

        popupRunning = true;
    }

    public void ClosePopup()
    {
        backgroundImage.DOFade(0, 0.3f);
        popup.DOScale(Vector3.zero, 0.4f).SetDelay(0.2f).SetEase(Ease.OutElastic).OnComplete(ExitPop);
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

        // Input is re-enabled immediately, while the closing tweens are still playing.
        InputManager.Instance.allowInput = true;
    }

    public void ExitPop()
    {
        popupRunning = false;
        canvasGroup.alpha = 1;
    }
}
