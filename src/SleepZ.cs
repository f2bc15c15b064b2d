/*
 * Loops three Z objects that drift diagonally, grow and fade, each a third of a second behind the
 * last. Start caches their renderers and then starts the loops, so Run depends on Start having run
 * first. Each loop lasts one second and restarts from the beginning forever.
 */
using UnityEngine;
using DG.Tweening;

public class SleepZ : MonoBehaviour {

    public GameObject ZOne;
    public GameObject ZTwo;
    public GameObject ZThree;

    private Renderer zOneRenderer;
    private Renderer zTwoRenderer;
    private Renderer zThreeRenderer;

    public bool isRunning;
    public float distance = 1.0f;

    public void Run()
    {
        // Returns tweens already on the transforms to their start position and scale before new
        // loops are added. The material fades are not rewound here.
        ZOne.transform.DORewind(false);
        ZTwo.transform.DORewind(false);
        ZThree.transform.DORewind(false);

        // The relative move adds (distance, distance) to the start position on each loop. For
        // example, with distance 1 a Z goes from (0,0) to (1,1) in one second, then jumps back.
        ZOne.transform.DOLocalMove(new Vector3(distance, distance, 0), 1, false).SetLoops(-1, LoopType.Restart).SetRelative();
        ZTwo.transform.DOLocalMove(new Vector3(distance, distance, 0), 1, false).SetLoops(-1, LoopType.Restart).SetRelative().SetDelay(0.33f);
        // Delays of 0.33 and 0.66 s spread the three Z's evenly across each one-second cycle.
        ZThree.transform.DOLocalMove(new Vector3(distance, distance, 0), 1, false).SetLoops(-1, LoopType.Restart).SetRelative().SetDelay(0.66f);

        // ZOne scales to an absolute 1.3, while the other two use SetRelative and grow by 1.3 on
        // top of their starting scale.
        ZOne.transform.DOScale(1.3f, 1).SetLoops(-1, LoopType.Restart);
        ZTwo.transform.DOScale(1.3f, 1).SetLoops(-1, LoopType.Restart).SetRelative().SetDelay(0.33f);
        ZThree.transform.DOScale(1.3f, 1).SetLoops(-1, LoopType.Restart).SetRelative().SetDelay(0.66f);

        // Fades the alpha of the material's _TintColor property, so each Z's material must have
        // that property.
        zOneRenderer.material.DOFade(0, "_TintColor", 1).SetLoops(-1, LoopType.Restart);
        zTwoRenderer.material.DOFade(0, "_TintColor", 1).SetLoops(-1, LoopType.Restart).SetDelay(0.33f);
        zThreeRenderer.material.DOFade(0, "_TintColor", 1).SetLoops(-1, LoopType.Restart).SetDelay(0.66f);
    }

	// Use this for initialization
	void Start ()
    {
        // Each Z needs a Renderer; Run uses these cached references for its fades.
        zOneRenderer = ZOne.GetComponent<Renderer>();
        zTwoRenderer = ZTwo.GetComponent<Renderer>();
        zThreeRenderer = ZThree.GetComponent<Renderer>();

        Run();
    }
	
	// Update is called once per frame
	void Update ()
    {
	}
}
