/*
 * Shows an emotion icon over a penguin as a screen-space bubble that follows it. RunSpeech shows
 * the icon, scales the bubble in over 0.4 s and links it to the penguin. Close then plays the
 * icon's animation and, if the penguin is still active, waits 2 s, shrinks over 0.4 s and calls
 * Kill. Kill tells the penguin to drop the bubble and destroys it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpeechBubble : MonoBehaviour
{
    public enum SpeechEmotion
    {
        Exclaimation,
        QuestionMark,
        Music,
        Anger,
        Dot
    }

    public Image image;
    private Vector3 screenPos;
    /// <summary>
    /// Screen-space offset: the bubble sits 50 pixels right of the target.
    /// </summary>
    private Vector3 offset = new Vector3(50, 0, 0);
    private GameObject currentTarget;
    private Penguin currentPenguin;

    private SpeechEmotion currentSpeechEmotion;

    public RunExclaim exclaim;
    public RunQuestion question;
    public RunAnger anger;
    public RunMusic music;
    public RunDots dots;

    public void RunSpeech(GameObject target, SpeechEmotion emo)
    {
        currentSpeechEmotion = emo;
        ShowSpeechEmotion(emo);
        currentTarget = target;
        screenPos = Camera.main.WorldToScreenPoint(currentTarget.transform.position);
        this.gameObject.transform.position = screenPos + offset;

        // OutBack with amplitude 4 overshoots before settling at full size; completion triggers
        // Close.
        transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack, 4, 1).OnComplete(Close);
         
        // The target must carry a Penguin, since its speechBubble is set here and Kill calls it.
        currentPenguin = currentTarget.GetComponent<Penguin>();
        currentPenguin.speechBubble = this;
    }

    /// <summary>
    /// Re-projects every frame so the bubble tracks a moving penguin; relies on RunSpeech having
    /// set currentTarget.
    /// </summary>
    private void Update()
    {
        screenPos = Camera.main.WorldToScreenPoint(currentTarget.transform.position);
        this.gameObject.transform.position = screenPos + offset;
    }

    private void Close()
    {
        RunSpeechEmotion(currentSpeechEmotion);
        // An inactive target skips the delayed shrink and is removed at once.
        if (currentTarget.gameObject.activeSelf)
        {
            transform.DOScale(0f, 0.4f).SetDelay(2).SetEase(Ease.InBack, 4, 1).OnComplete(Kill);
        }
        else
        {
            Kill();
        }
    }

    public void Kill()
    {
        currentPenguin.DisableSpeech();
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Activates the icon again and starts its animation, which the scale-in in ShowSpeechEmotion
    /// does not do.
    /// </summary>
    private void RunSpeechEmotion(SpeechEmotion emo)
    {
        switch (emo)
        {
            case SpeechEmotion.Exclaimation:
                exclaim.gameObject.SetActive(true);
                exclaim.Run();
                break;
            case SpeechEmotion.QuestionMark:
                question.gameObject.SetActive(true);
                question.Run();
                break;
            case SpeechEmotion.Anger:
                anger.gameObject.SetActive(true);
                anger.Run();
                break;
            case SpeechEmotion.Music:
                music.gameObject.SetActive(true);
                music.Run();
                break;
            case SpeechEmotion.Dot:
                dots.gameObject.SetActive(true);
                dots.Run();
                break;
            default:
                break;
        }
    }

    private void ShowSpeechEmotion(SpeechEmotion emo)
    {
        switch (emo)
        {
            case SpeechEmotion.Exclaimation:
                exclaim.gameObject.SetActive(true);
                break;
            case SpeechEmotion.QuestionMark:
                question.gameObject.SetActive(true);
                break;
            case SpeechEmotion.Anger:
                anger.gameObject.SetActive(true);
                break;
            case SpeechEmotion.Music:
                music.gameObject.SetActive(true);
                break;
            case SpeechEmotion.Dot:
                dots.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
