/*
 * Animates the continue offer: the background pops in first, then the slider and the two buttons,
 * and closing shrinks only the background before snapping the other three back to zero so the next
 * opening scales them up again.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class ContinuePanel : MonoBehaviour {


    public TextMeshProUGUI continues;
    
    public Transform bgPanel;
    public Transform videoButton;
    public Transform closeButton;
    public Transform sliderObj;

    public void BringInPanel(int replayCount)
    {
        // A count of 2 reads "2 CONTINUE(S)".
        continues.text  = replayCount +  " CONTINUE(S)";
        bgPanel.DOScale(1, 0.7f).SetDelay(0.1f).SetEase(Ease.OutElastic);
        videoButton.DOScale(1, 0.3f).SetDelay(0.8f).SetEase(Ease.OutElastic);
        closeButton.DOScale(1, 0.3f).SetDelay(0.8f).SetEase(Ease.OutElastic);
        sliderObj.DOScale(1, 0.3f).SetDelay(0.7f).SetEase(Ease.OutBack);
        
    }

    public void ClosePanel()
    {
        bgPanel.DOScale(Vector3.zero, 0.4f).SetDelay(0.2f).SetEase(Ease.OutElastic).OnComplete(ExitContinue);
    }

    private void ExitContinue()
    {
        videoButton.localScale = Vector3.zero;
        closeButton.localScale = Vector3.zero;
        sliderObj.localScale = Vector3.zero;
    }
}
