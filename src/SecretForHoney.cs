/*
 * Counts taps and, from the 29th tap on, sets forText to a fixed message; the count never resets.
 */
using UnityEngine;
using TMPro;

public class SecretForHoney : MonoBehaviour
{
    public TextMeshProUGUI forText;
    private int count;

    public void OnTap()
    {
        count++;

        if(count > 28)
        {
            forText.text = "I LOVE YOU HONEY!";
        }
    }
}
