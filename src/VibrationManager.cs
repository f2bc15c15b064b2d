/*
 * Gives the game one VibrationManager: Instance returns the last one to run Awake, or else finds
 * an object named VibrationManager or creates one. Both impact triggers make the same single
 * vibration, and only while GameManager.Instance.enableHaptics is set.
 */
using UnityEngine;

/// <summary>
/// Vibrates the phone on impacts while haptics are enabled in the settings
/// </summary>
public class VibrationManager : MonoBehaviour
{
    public static VibrationManager instance = null;

    public static VibrationManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("VibrationManager");
                if (go == null)
                {
                    go = new GameObject("VibrationManager");
                    instance = go.AddComponent<VibrationManager>();
                }
                else
                {
                    instance = go.GetComponent<VibrationManager>();
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void TriggerHeavyImpact()
    {
        // Heavy and light impacts feel the same, because Handheld.Vibrate takes no strength or
        // length.
        Vibrate();
    }

    public void TriggerLightImpact()
    {
        Vibrate();
    }

    void Vibrate()
    {
        if (GameManager.Instance.enableHaptics)
        {
            Handheld.Vibrate();
        }
    }
}
