/*
 * Holds the home and play buttons for the pause panel.
 */
using DG.Tweening;
using UnityEngine;

public class PausePanel : MonoBehaviour
{
    public Transform homeTransform;
    public Transform playTransform;

    public void BringInPanel()
    {
    }

    public void ClosePanel()
    {
    }
}
