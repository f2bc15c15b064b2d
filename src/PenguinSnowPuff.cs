/*
 * Plays a pooled snow-puff particle effect under the penguin once, just after InitSnowPuff arms
 * it, and then notifies the penguin.
 */
using UnityEngine;
using DG.Tweening;

public class PenguinSnowPuff : MonoBehaviour
{
    public Penguin penguin;
    public ParticleSystem snowPuff;

    float delay = 0.0f;
    bool togglePlay = false;
    bool played = false;

    public void InitSnowPuff()
    {
        togglePlay = true;
        played = false;
        delay = 0;
    }

    void Update ()
    {
        if (togglePlay && played == false)
        {
            delay += Time.deltaTime;
            // The puff fires on the first frame after 0.05 seconds have passed. Setting played
            // stops any repeat until InitSnowPuff resets it.
            if (delay > 0.05f) {
                played = true;
                PlaySnowPuff();
            }
        }
    }

    void PlaySnowPuff()
    {
        GameObject snow = ObjectPooler.SharedInstance.GetPooledObject("SnowPuff");
        if (snow != null) 
        {
            snow.SetActive(true);
            // The effect sits at the penguin's X and Z but at a fixed height of 0.25.
            snow.transform.position = new Vector3(penguin.transform.position.x, 0.25f, penguin.transform.position.z);
            snow.GetComponent<ParticleSystem>().Play();
        }

        // The penguin is notified even when the pool returned no object.
        penguin.PlayedSnowPuff();
    }
}
