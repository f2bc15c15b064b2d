/*
 * Pops three images to full scale one after another, using an overshooting OutBack ease over 0.6 s
 * each.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RunDots : MonoBehaviour {

    public Image imageOne;
    public Image imageTwo;
    public Image imageThree;

    public void Run()
    {
        imageOne.transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack, 3, 2);
        // The delays start the dots at 0, 0.4 and 0.8 s, so they finish at 0.6, 1.0 and 1.4 s.
        imageTwo.transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack, 3, 2).SetDelay(0.4f);
        imageThree.transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack, 3, 2).SetDelay(0.8f);
    }
}
