/*
 * Plays one random track from the menu or game list, crossfades out the old track when switching
 * between the two, and picks a new random track whenever the current one ends. currentState
 * records which list is active, currentMusicSource the track playing and prevMusicSource the one
 * fading out; Update polls the current source each frame to restart the cycle. Music and effects
 * are muted or restored through exposed mixer parameters.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;
using DG.Tweening;

public class AudioPlayer : MonoBehaviour //Music and SoundEffect player
{
    public static AudioPlayer instance = null;

    public static AudioPlayer Instance //Singleton
    {
        get
        {
            // Finds an object named AudioPlayer or creates one; Awake on a scene instance
            // overwrites the cached reference.
            if (instance == null)
            {
                GameObject a = GameObject.Find("AudioPlayer");
                if (a == null)
                {
                    a = new GameObject("AudioPlayer");
                    instance = a.AddComponent<AudioPlayer>();
                }
                else
                {
                    instance = a.GetComponent<AudioPlayer>();
                }
            }
            return instance;
        }
    }

    public enum State //State of the music player
    {
        Menu,
        Game,
        None
    }

    private State currentState = State.None; //Current State of the music player

    public AudioMixer masterMixer; //Public master mixer

    public List<AudioSource> menuMusic; //List of menu music

    public List<AudioSource> gameMusic; //List of gamnmme music

    public AudioSource title; //Title music

    public AudioSource currentMusicSource; //Current music source

    public AudioSource prevMusicSource; //Previous music source

    public int randMenuMusicPlaying = -1; //Random menu played selecetor

    public int randGameMusicPlaying = -1; //Random game played selecetor

    void Awake()
    {
        instance = this;
    }

    public void PlayTitleAudio()
    {
        title.Play();
    }

    public void StartMenuMusic() //If the menu music starts
    {
        // Switching from game to menu makes the game track prevMusicSource and fades it out over
        // one second while the new menu track starts at full volume, so the two overlap briefly.
        if (currentState == State.Game) //If currently playing game musiic
        {
            prevMusicSource = currentMusicSource;
            FadeCurrentMusic(); //Fade the music
        }
        else if (currentMusicSource != null) //If currently playng menu music
        {
            // Calling again while menu music plays leaves it alone; if the track has ended,
            // execution falls through and a new one is chosen.
            if (currentMusicSource.isPlaying) //If the music is playing
            {
                return;
            }
        }

        currentState = State.Menu;
        // The upper bound is exclusive, so with three tracks the index is 0 to 2; the list needs
        // at least one entry or the indexing throws.
        randMenuMusicPlaying = Random.Range(0, menuMusic.Count);
        currentMusicSource = menuMusic[randMenuMusicPlaying];
        currentMusicSource.volume = 1;
        currentMusicSource.Play();
    }

    public void StartGameMusic() //If the game music starts
    {
        if (currentState == State.Menu) //From menu to game
        {
            prevMusicSource = currentMusicSource;
            FadeCurrentMusic(); //Fade previous music
        }
        else if (currentMusicSource != null) //If music is aready playing, return
        {
            if (currentMusicSource.isPlaying)
            {
                return;
            }
        }

        currentState = State.Game;
        randGameMusicPlaying = Random.Range(0, gameMusic.Count);
        currentMusicSource = gameMusic[randGameMusicPlaying];
        currentMusicSource.volume = 1;
        currentMusicSource.Play();
    }

    void Update()
    {
        if (currentMusicSource != null)
        {
            if (currentState == State.Game)
            {
                // StartGameMusic falls through here because the state is already Game and the
                // source has stopped, so a new random track, possibly the same one, starts.
                if (!currentMusicSource.isPlaying) //If game music loop is over, play it again
                {
                    StartGameMusic();
                }
            }
            else if (currentState == State.Menu)
            {
                if (!currentMusicSource.isPlaying) //If menu music loop is over, play it again
                {
                    StartMenuMusic();
                }
            }
        }
    }

    public void FadeCurrentMusic() //Fade method
    {
        if (prevMusicSource != null)
        {
            // Only the previous source is faded and stopped; the track that replaced it keeps
            // playing.
            prevMusicSource.DOFade(0, 1f).OnComplete(() => StopCurrentMusic());
        }
    }

    public void StopCurrentMusic()
    {
        if (prevMusicSource != null)
        {
            prevMusicSource.Stop();
        }
    }

    public void ToggleMusic(bool t) //Toggle music setting on or off
    {
        if (t)
        {
            // 0 dB plays the group at full mixer level and -80 dB, the mixer's floor, silences it;
            // the mixer must expose a parameter with this name.
            masterMixer.SetFloat("musicVolume", 0);
        }
        else
        {
            masterMixer.SetFloat("musicVolume", -80);
        }
    }

    public void ToggleSFX(bool t) //Toggle sound effect setting on or off
    {
        if (t)
        {
            masterMixer.SetFloat("fxVolume", 0);
        }
        else
        {
            masterMixer.SetFloat("fxVolume", -80);
        }
    }
}
