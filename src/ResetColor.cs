/*
 * On odd-numbered SetColor calls, restarts a fade-and-grow effect on this object's Image: it snaps
 * to opaque white at scale one, then fades out while scaling to 1.2 over half a second.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ResetColor : MonoBehaviour
{
    private Image image;
    private bool isInit;
    private int i;

    /// <summary>
    /// Lazy setup, so SetColor works even if it is called before Start.
    /// </summary>
    void Init()
    {
        image = GetComponent<Image>();
        isInit = true;
    }

	// Use this for initialization
	void Start ()
    {
        if (!isInit)
        {
            Init();
        }
	}
	
    public void SetColor()
    {
        if (!isInit)
        {
            Init();
        }

        i++;
        // Only calls 1, 3, 5 and so on run the effect. Calls made while the image is inactive
        // still advance the counter.
        if(i % 2 == 1)
        {
            if (image.IsActive())
            {
                image.color = Color.white;
                image.rectTransform.localScale = Vector3.one;
                image.DOFade(0, 0.5f);
                image.rectTransform.DOScale(1.2f, 0.5f);
            }
        }
    }
}
