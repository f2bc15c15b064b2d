/*
 * Shows a setting's on or off state by recolouring an image and setting its label to ON or OFF; it
 * changes only the visuals, not the setting itself.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ButtonToggle : MonoBehaviour //Button setting toggle
{
    public Image image; //Main Image

    public TextMeshProUGUI text; //Text object

    public Color onColor; //On color

    public Color offColor; //Off color

    public void Toggle(bool t) //Toggle the On/Off state of the button visuals
    {
        if (t)
        {
            image.color = onColor;
            text.text = "ON";
        }
        else
        {
            image.color = offColor;
            text.text = "OFF";
        }
    }
}
