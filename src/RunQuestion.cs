/*
 * Run wobbles one image with a 15° Z punch rotation that lasts 0.4 s and plays twice.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RunQuestion : MonoBehaviour {

    public Image imageOne;

    public void Run()
    {
        imageOne.transform.DOPunchRotation(new Vector3(0, 0, 15), 0.4f, 10, 1).SetEase(Ease.OutBack, 3, 2).SetLoops(2);
    }
}
