/*
 * Shows a penguin in a chosen suit that spins on its own and can be turned by dragging. Init
 * activates the child objects named after the suit type. OnDrag, UpdateDrag and ReleasedDrag must
 * be called in that order: OnDrag records the yaw at the start and stops the auto-spin, and
 * ReleasedDrag restarts it.
 */
using UnityEngine;
using DG.Tweening;

public class PenguinGatcha : MonoBehaviour
{
    public Animator animator;
    public GameObject parent;
    public PenguinSuit.Type currentType = PenguinSuit.Type.Normal;

    public PenguinEmotion penguinEmotion;
    public bool toggleRotate;
    /// <summary>
    /// This is the Y angle captured at drag start, which every later drag offset is measured
    /// against.
    /// </summary>
    float currentYRot = 0.0f;

    public void Init(PenguinSuit.Type type)
    {
        currentType = type;

        if (type == PenguinSuit.Type.Normal)
        {
            return;
        }

        foreach (var trans in parent.GetComponentsInChildren<Transform>(true))
        {
            if (trans.name == type.ToString())
            {
                trans.gameObject.SetActive(true);
            }
        }
    }

    void Update()
    {
        if (toggleRotate)
        {
            // The penguin turns one degree per frame around its local Y axis, so the spin speed
            // depends on the frame rate.
            transform.Rotate(new Vector3(0, 1, 0), 1);
        }
    }

    public void OnDrag()
    {
        currentYRot = transform.localRotation.eulerAngles.y;
        toggleRotate = false;
    }

    public void UpdateDrag(float drag)
    {
        // The yaw is absolute, not cumulative. For example, with a start yaw of 90 and a drag of
        // 30, the yaw is set to 60, however many times this is called.
        transform.localEulerAngles = new Vector3(0, currentYRot - drag, 0);
    }

    public void ReleasedDrag()
    {
        toggleRotate = true;
    }


}
