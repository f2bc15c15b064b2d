/*
 * Passes slider values to the mixer's exposed music and effects volume parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MixVolume : MonoBehaviour
{
    public AudioMixer mainMixer;


    public void SetMusicLevel(float musicLvl)
    {
        mainMixer.SetFloat("musicVolume", musicLvl);
    }

    public void SetSFXLevel(float sfxLvl)
    {
        mainMixer.SetFloat("fxVolume", sfxLvl);
    }
}
