/*
 * Slides the in-game top bar in and out and animates the combo counter, which pops in, squashes
 * and regrows on each further combo, then fades out after a second; hiding the bar sets
 * GameManager's allowPause.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;


public class GameHudPanel : MonoBehaviour {

    public RectTransform TopBar;

    public TextMeshProUGUI comboText;

    public GameObject comboObject;

    public CanvasGroup comboCanvas;
    
    // Use this for initialization
    void Start () 
	{
        comboObject.transform.localScale = Vector3.zero;
	}

    public void BringInPanel()
    {
        TopBar.DOAnchorPosY(-50, 1f).SetEase(Ease.OutSine);
    }

    public void ClosePanel()
    {
        TopBar.DOAnchorPosY(50, 1f).SetEase(Ease.InSine).OnComplete(OnHideGameHud);
    }

    public void OnHideGameHud()
    {
        GameManager.Instance.allowPause = true;
    }

    public void HideComboCounter()
    {
        // Completing any running fade before setting alpha to 1 stops that fade from lowering the
        // alpha again.
        comboCanvas.DOComplete();
        comboCanvas.alpha = 1;
        comboObject.transform.localScale = Vector3.zero;
        comboText.text = string.Empty;
    }
    
    public void UpdateCombo()
    {
        comboCanvas.DOComplete();
        comboCanvas.alpha = 1;

        if (GameManager.Instance.combo == 1)
        {
            comboText.text = "X " + GameManager.Instance.combo;
            comboObject.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(OnFinishedShowCombo);
        }
        else if (GameManager.Instance.combo > 1)
        {
            comboText.text = "X " + GameManager.Instance.combo;
            // A squash to half size and back marks each combo past the first.
            comboObject.transform.DOScale(0.5f, 0.15f).OnComplete(() =>
            {
                comboObject.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(OnFinishedShowCombo);
            });

        }
        else
        {
            // Zero or negative combos clear the text and shrink the counter away.
            comboText.text = string.Empty;
            comboObject.transform.DOScale(0, 0.3f);
        }
    }

    public void OnFinishedShowCombo()
    {
        // The fade waits a second; a new UpdateCombo completes it and restores full alpha.
        comboCanvas.DOFade(0, 0.5f).SetDelay(1);
    }
    
    
}
