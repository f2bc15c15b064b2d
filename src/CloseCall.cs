/*
 * Pops the attached object in with an elastic scale, shrinks it away after half a second, then
 * pumps the score display and destroys the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CloseCall : MonoBehaviour {

    public Image image;
    // Use this for initialization
    void Start () {
        transform.DOScale(1, 0.3f).SetEase(Ease.OutElastic, 10, 1).OnComplete(Move);
	}

    void Move()
    {
        transform.DOScale(0, 0.5f).SetDelay(0.5f).SetEase(Ease.InBack).OnComplete(Done);
    }

    private void Done()
    {
        GameUI.Instance.PumpScore();
        Destroy(gameObject);
    }
}
