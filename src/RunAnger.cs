/*
 * Plays a short shake on one image: a 15° Z punch rotation and a half-size scale punch, each 0.4 s
 * long and played twice.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RunAnger : MonoBehaviour {

    public Image imageOne;

    public void Run()
    {
        imageOne.transform.DOPunchRotation(new Vector3(0, 0, 15), 0.4f, 10, 1).SetLoops(2);
        imageOne.transform.DOPunchScale(Vector3.one * 0.5f, 0.4f, 5, 1).SetLoops(2);
    }
}
