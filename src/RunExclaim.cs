/*
 * Pops two images to full scale at the same moment in 0.3 s, using an overshooting OutBack ease.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RunExclaim : MonoBehaviour {

    public Image imageOne;
    public Image imageTwo;

    public void Run()
    {
        imageOne.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack, 3, 2);
        imageTwo.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack, 3, 2);
    }
}
