/*
 * Plays a gacha chest opening. Open stores the target transform and the camera item handle, fires
 * the "Open" animation trigger and starts a 0.5 second timer. Update counts that timer down, then
 * spawns a penguin wearing the chest's suit under the spawn point, registers it with the handle
 * and moves it to the target, after which RunOpenAnimations runs. Close resets the animator and
 * destroys any spawned penguin.
 */
using UnityEngine;
using DG.Tweening;

public class GatchaOpening : MonoBehaviour
{
    public enum Tier
    {
        Basic, Ice, Gold
    }

    public Tier CurrentTier;

    public GameObject penguinPrefab;
    GameObject penguinInstance;

    public Animator animator;
    public new Renderer renderer;

    public GameObject spawnPoint;

    public Transform rayObject;

    public string chestTitle;
    public string chestSubTitle;

    bool isOpening;

    float openDelay = 0.5f;

    CameraItemHandle cit;
    Transform t;

    void Start()
    {
    }

    void Update()
    {
        if (isOpening)
        {
            openDelay -= Time.deltaTime;
            // isOpening is cleared in this same branch, so each Open call spawns exactly one
            // penguin.
            if (openDelay < 0.0f)
            {
                penguinInstance = Instantiate(penguinPrefab);
                penguinInstance.GetComponent<PenguinGatcha>().Init(cit.suitFromChest);
                cit.currentPenguinGatcha = penguinInstance.GetComponent<PenguinGatcha>();
                penguinInstance.transform.SetParent(spawnPoint.transform);
                penguinInstance.transform.localPosition = Vector3.zero;
                penguinInstance.transform.localEulerAngles = Vector3.zero;

                penguinInstance.transform.DOMove(t.position, 1.0f)
                    .SetDelay(0.5f)
                    .OnComplete(cit.RunOpenAnimations);
                isOpening = false;
            }
        }
    }

    public void Open(Transform _t, CameraItemHandle _cit)
    {
        cit = _cit;
        t = _t;
        animator.SetTrigger("Open");
        isOpening = true;
        openDelay = 0.5f;
    }

    public void Close()
    {
        animator.Rebind();
        if (penguinInstance != null)
            Destroy(penguinInstance);
        isOpening = false;
    }

    /// <summary>
    /// The price comes from GameManager and depends on this chest's tier.
    /// </summary>
    public int Cost()
    {
        return GameManager.Instance.GetChestCost(CurrentTier);
    }
}
