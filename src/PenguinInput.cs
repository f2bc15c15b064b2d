/*
 * Holds a reference to a Penguin; its Start and Update bodies are empty.
 */
using UnityEngine;
using DG.Tweening;

public class PenguinInput : MonoBehaviour
{
    public Penguin penguin;

    void Start ()
    {
        
    }

    void Update ()
    {
        
    }
}
