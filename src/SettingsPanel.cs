/*
 * Opens, closes and swaps the settings, backdrop and credits views by scaling them between 0 and
 * 1, and passes the help request on to GameUI.
 */
using UnityEngine;
using DG.Tweening;

public class SettingsPanel : MonoBehaviour {

    public Transform settingsTransform;
    public Transform settingsBack;
    public Transform creditTransform;

	public void BringInPanel()
    {
        settingsTransform.DOScale(1, 0.7f).SetEase(Ease.OutElastic, 2, 1);
        settingsBack.DOScale(1, 0.5f).SetEase(Ease.OutElastic);
    }

    public void ClosePanel()
    {
        settingsTransform.DOScale(0, 0.3f).SetEase(Ease.InBack);
        settingsBack.DOScale(0, 0.3f).SetEase(Ease.InBack);
        creditTransform.DOScale(0, 0.3f).SetEase(Ease.InBack);
    }

    public void OnCredits()
    {
        // Credits wait 0.3 s, which is exactly how long settings take to shrink, so settings are
        // gone before credits start growing.
        creditTransform.DOScale(1, 0.7f).SetEase(Ease.OutBack).SetDelay(0.3f);
        settingsTransform.DOScale(0, 0.3f).SetEase(Ease.InBack);
    }

    public void CloseCredits()
    {
        // Mirrors OnCredits: credits shrink in 0.3 s while settings wait that long before growing
        // back.
        settingsTransform.DOScale(1, 0.7f).SetEase(Ease.OutBack).SetDelay(0.3f);
        creditTransform.DOScale(0, 0.3f).SetEase(Ease.InBack);
    }

    public void RunFTE()
    {
        GameUI.Instance.RunFTEFromHelp();
    }
}
