/*
 * Pulses an Image by looping X and Y scale between the current value and 1.07, Y starting 0.4 s
 * after X so the axes alternate.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIScaleWobble : MonoBehaviour {

    Image image;

	// Use this for initialization
	void Start () {
        // Needs an Image on the same object.
        image = this.gameObject.GetComponent<Image>();
        image.rectTransform.DOScaleX(1.07f, 0.4f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        image.rectTransform.DOScaleY(1.07f, 0.4f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetDelay(0.4f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
