/*
 * Drives one penguin on display: it activates the costume matching a suit type, sets the eye
 * emotion and the Animator "Selected" flag, and turns the penguin between three fixed yaw angles.
 * Init must run before SetExcited, because SetExcited checks currentType against PenguinSuit's
 * unlocked and enabled lists. It picks a Sleep face for suits that are locked or disabled.
 */
using UnityEngine;
using DG.Tweening;

public class PenguinDisplay : MonoBehaviour
{
    public Animator animator;
    public SimpleRotate rotator;
    public MeshRenderer penguinNormal;
    public GameObject parent;
    public enum RotState {Left, Mid, Right}
    /// <summary>
    /// SetRotation only tweens when the requested state differs, so asking for Right while still in
    /// this default starts no tween.
    /// </summary>
    public RotState currentRotateState = RotState.Right;

    public PenguinSuit.Type currentType = PenguinSuit.Type.Normal;

    public PenguinEmotion penguinEmotion;

    void Start ()
    {
        penguinEmotion.SetRandomIdleEmotion();
    }

    /// <summary>
    /// Normal returns early and activates no costume. Other types activate every descendant of
    /// parent, including inactive ones, whose name equals the enum's string, such as "Banana".
    /// Robot also hides both eye objects.
    /// </summary>
    public void Init(PenguinSuit.Type type)
    {
        currentType = type;

        if (type == PenguinSuit.Type.Normal)
        {
            return;
        }

        if (type == PenguinSuit.Type.Robot)
        {
            penguinEmotion.ShowEmotion(false);
        }

        foreach (var trans in parent.GetComponentsInChildren<Transform>(true))
        {
            if (trans.name == type.ToString())
            {
                trans.gameObject.SetActive(true);
            }
        }
    }

    public void SetExcited()
    {
        // An inactive penguin keeps its face and animator state, since Animator parameters are not
        // driven here while it is hidden.
        if (this.gameObject.activeSelf == false)
        {
            return;
        }

        // A suit that is unlocked but not enabled still gets the Sleep face and stays unselected.
        if (PenguinSuit.Instance.IsUnlocked(currentType) == false || 
            PenguinSuit.Instance.IsEnabledType(currentType) == false)
        {
            penguinEmotion.SetEmotion(PenguinEmotion.Emotion.Sleep);
                animator.SetBool("Selected", false);
            return;
        }

        penguinEmotion.SetRandomDisplayEmotion();
        animator.SetBool("Selected", true);
    }

    public void SetIdle()
    {
        if (this.gameObject.activeSelf == false)
        {
            return;
        }

        penguinEmotion.SetRandomIdleEmotion();
        animator.SetBool("Selected", false);
    }

    /// <summary>
    /// The target yaws are 140 for Left, 180 for Mid and 220 for Right, each reached over 0.5
    /// seconds with OutCubic easing.
    /// </summary>
    public void SetRotation(RotState state)
    {
        if (currentRotateState != state)
        {
            currentRotateState = state;
            
            switch (currentRotateState)
            {
                case RotState.Left:
                gameObject.transform.DOLocalRotate(new Vector3(0, 140, 0), 0.5f).SetEase(Ease.OutCubic);
                break;
                case RotState.Mid:
                gameObject.transform.DOLocalRotate(new Vector3(0, 180, 0), 0.5f).SetEase(Ease.OutCubic);
                break;
                case RotState.Right:
                gameObject.transform.DOLocalRotate(new Vector3(0, 220, 0), 0.5f).SetEase(Ease.OutCubic);
                break;
            }
        }
    }


}
