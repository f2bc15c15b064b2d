/*
 * Run gives one image a single 1.5 s punch rotation of 15° around Z with vibrato 5, so it swings
 * and settles back to its starting angle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RunMusic : MonoBehaviour {

    public Image imageOne;
    private DOTweenPath dotTween;
    private bool isInited;

    void Init()
    {
        dotTween = imageOne.GetComponent<DOTweenPath>();
        dotTween.relative = true;
    }

	// Use this for initialization
	void Start ()
    {
	}


    public void Run()
    {
        imageOne.transform.DOPunchRotation(new Vector3(0, 0, 15),1.5f,5).SetLoops(1);
    }
}
