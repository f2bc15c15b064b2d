/*
 * Shakes an image's Z rotation at random intervals; a countdown between lowRange and highRange
 * seconds restarts after each shake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RandomWobble : MonoBehaviour {

    public Image image;

    private float countDown;

    public float lowRange = 2.0f;
    public float highRange = 10.0f;

    public float lowWobble = 7.0f;
    public float highWobble = 15.0f;

	// Use this for initialization
	void Start () {
        countDown = Random.Range(lowRange, highRange);
	}
	
	// Update is called once per frame
	void Update () {
        countDown -= Time.deltaTime;
        if (countDown <= 0)
        {
            countDown = Random.Range(lowRange, highRange);
            // Each shake lasts 1.8 s, uses a strength of lowWobble to highWobble degrees and has
            // vibrato 5. With the default 2–10 s interval, a new shake only starts after the last
            // one has ended.
            image.transform.DOShakeRotation(1.8f, new Vector3(0, 0, Random.Range(lowWobble, highWobble)), 5);
        }
	}
}
