/*
 * Loops a punch-scale on a RectTransform, starting after 3 s.
 */
using UnityEngine;
using DG.Tweening;

public class Wobble : MonoBehaviour {

    public RectTransform rTrans;
    // Use this for initialization
    void Start () {
        // Punch of 1.2 over 0.5 s with 10 vibrations and elasticity 1, repeated without end.
        rTrans.DOPunchScale(Vector3.one * 1.2f, 0.5f, 10, 1).SetLoops(-1).SetDelay(3f);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
