/*
 * Scales a shadow with the target's local height while isShown is set. Mathf.Lerp clamps its
 * factor, so with endLerp 3 a height of 1.5 gives a scale of 1.25, and any height of 3 or more
 * gives 1.5.
 */
using UnityEngine;
using DG.Tweening;

public class PenguinShadow : MonoBehaviour
{
    public GameObject shadowObject;
    public GameObject target;
    public float startLerp = 0;
    public float endLerp = 3;
    public float endScale = 1.5f;
    public float endAlpha = 0.5f;

    public bool isShown = false;

    void Update ()
    {
        if (isShown)
        {
            float val = target.transform.localPosition.y/endLerp;

            float newAlpha = Mathf.Lerp(1, endAlpha, val);
            float newScale = Mathf.Lerp(1, endScale, val);


            shadowObject.transform.localScale = Vector3.one * newScale;
        }
    }
}
