/*
 * Controls a suit's speed trail and running particles.
 */
using UnityEngine;

public class Suit : MonoBehaviour
{
    public TrailRenderer trail;
    public ParticleSystem running;

    void Start()
    {
        // The trail starts off until PlayTrail.
        if (trail != null)
            trail.enabled = false;
    }

    public void PlayTrail()
    {
        if(trail != null)
        trail.enabled = true;
    }

    public void StopTrail()
    {
        if (trail != null)
            trail.enabled = false;
    }

    public void PlayParticle()
    {
        if (running != null)
        {
            // Activates the particle object before Play so a disabled object still shows it.
            running.gameObject.SetActive(true);
            running.Play();
        }
    }

    public void StopParticle()
    {
        if (running != null)
        {
            // Stop is called only while the system is playing.
            if (running.isPlaying)
            {
                running.Stop();
            }
        }
    }
}
