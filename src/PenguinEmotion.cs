/*
 * Swaps the eye textures on two per-instance materials to show one of thirteen emotions. It also
 * picks random emotions from fixed pools for idle, display, walking, flopping and dead states.
 * Every public setter except ShowEmotion and UpdateEmotion calls Init lazily first, so callers can
 * use it before Start. UpdateEmotion itself needs Init to have run, because the materials are only
 * fetched there.
 */
using UnityEngine;
using DG.Tweening;

public class PenguinEmotion : MonoBehaviour
{
    public GameObject eyeOne;
    public GameObject eyeTwo;

    public MeshRenderer eyeMeshOne;
    public MeshRenderer eyeMeshTwo;

    /// <summary>
    /// These are filled from Renderer.material, which gives each renderer its own material
    /// instance, so changing the texture affects only this penguin's eyes.
    /// </summary>
    private Material eyeMatOne;
    private Material eyeMatTwo;

    public Texture normal;
    public Texture dead;
    public Texture evil;
    public Texture flat;
    public Texture heart;
    public Texture money;
    public Texture narrow;
    public Texture sad;
    public Texture silly;
    public Texture sleep;
    public Texture smile;
    public Texture tear;
    public Texture yeah;

    public enum Emotion
    {
        Normal,
        Dead,
        Evil,
        Flat,
        Heart,
        Money,
        Narrow,
        Sad,
        Silly,
        Sleep,
        Smile,
        Tear,
        Yeah
    }

    public Emotion[] idleEmotions;
    public Emotion[] displayEmotions;
    public Emotion[] walkingEmotions;
    public Emotion[] floppingEmotions;
    public Emotion[] deadEmotions;

    /// <summary>
    /// This guards the lazy Init, so Start and the setters fetch the materials and build the pools
    /// only once.
    /// </summary>
    private bool isInit = false;

    public Emotion currentEmotion;

    void Start ()
    {
        if (isInit == false)
        {
            Init();
        }
    }

    /// <summary>
    /// The pools are rebuilt here and replace any arrays assigned in the inspector.
    /// </summary>
    void Init()
    {
        eyeMatOne = eyeMeshOne.material;
        eyeMatTwo = eyeMeshTwo.material;

        idleEmotions = new Emotion[3] 
        {
            Emotion.Flat,
            Emotion.Sleep,
            Emotion.Normal,
        };

                displayEmotions = new Emotion[3] 
        {
            Emotion.Heart,
            Emotion.Smile,
            Emotion.Silly,
        };

                walkingEmotions = new Emotion[3] 
        {
            Emotion.Normal,
            Emotion.Smile,
            Emotion.Flat,
        };

                floppingEmotions = new Emotion[2] 
        {
            Emotion.Flat,
            Emotion.Sleep,
        };

        deadEmotions = new Emotion[3] 
        {
            Emotion.Dead,
            Emotion.Sad,
            Emotion.Silly,
        };
        
        isInit = true;
    }

    public void SetRandomIdleEmotion()
    {
        if (isInit == false)
        {
            Init();
        }

        // Random.Range with ints excludes the maximum, so a pool of length 3 yields an index from
        // 0 to 2.
        int randomed = Random.Range(0, idleEmotions.Length);

        SetEmotion(idleEmotions[randomed]);
    }

    public void SetRandomDisplayEmotion()
    {
        if (isInit == false)
        {
            Init();
        }

        int randomed = Random.Range(0, displayEmotions.Length);

        SetEmotion(displayEmotions[randomed]);
    }

    public void SetRandomWalkEmotion()
    {
        if (isInit == false)
        {
            Init();
        }

        int randomed = Random.Range(0, walkingEmotions.Length);

        SetEmotion(walkingEmotions[randomed]);
    }

    public void SetRandomFlopEmotion()
    {
        if (isInit == false)
        {
            Init();
        }

        int randomed = Random.Range(0, floppingEmotions.Length);

        SetEmotion(floppingEmotions[randomed]);
    }

    public void SetRandomDeadEmotion()
    {
        if (isInit == false)
        {
            Init();
        }

        int randomed = Random.Range(0, deadEmotions.Length);

        SetEmotion(deadEmotions[randomed]);
    }

    /// <summary>
    /// This only toggles the eye objects. The current texture is kept, so showing the eyes again
    /// brings back the last emotion.
    /// </summary>
    public void ShowEmotion(bool s)
    {
        if (s == false)
        {
            eyeOne.SetActive(false);
            eyeTwo.SetActive(false);
        }
        else
        {
            eyeOne.SetActive(true);
            eyeTwo.SetActive(true);
        }
    }

    public void SetEmotion(Emotion e)
    {
        if (isInit == false)
        {
            Init();
        }

        currentEmotion = e;

        UpdateEmotion();
    }

    public void SetNormal()
    {
        if (isInit == false)
        {
            Init();
        }

        currentEmotion = Emotion.Normal;

        UpdateEmotion();
    }

    /// <summary>
    /// Both eyes always receive the same texture. If Init has not run yet, the materials are still
    /// null.
    /// </summary>
    public void UpdateEmotion()
    {
        switch (currentEmotion)
        {
            case Emotion.Dead: 
            eyeMatOne.mainTexture = dead;
            eyeMatTwo.mainTexture = dead;
            break;

               case Emotion.Evil: 
            eyeMatOne.mainTexture = evil;
            eyeMatTwo.mainTexture = evil;
            break;

               case Emotion.Flat: 
            eyeMatOne.mainTexture = flat;
            eyeMatTwo.mainTexture = flat;
            break;

               case Emotion.Heart: 
            eyeMatOne.mainTexture = heart;
            eyeMatTwo.mainTexture = heart;
            break;

               case Emotion.Money: 
            eyeMatOne.mainTexture = money;
            eyeMatTwo.mainTexture = money;
            break;

               case Emotion.Narrow: 
            eyeMatOne.mainTexture = narrow;
            eyeMatTwo.mainTexture = narrow;
            break;

               case Emotion.Normal: 
            eyeMatOne.mainTexture = normal;
            eyeMatTwo.mainTexture = normal;
            break;

               case Emotion.Sad: 
            eyeMatOne.mainTexture = sad;
            eyeMatTwo.mainTexture = sad;
            break;

               case Emotion.Silly: 
            eyeMatOne.mainTexture = silly;
            eyeMatTwo.mainTexture = silly;
            break;

               case Emotion.Sleep: 
            eyeMatOne.mainTexture = sleep;
            eyeMatTwo.mainTexture = sleep;
            break;

               case Emotion.Smile: 
            eyeMatOne.mainTexture = smile;
            eyeMatTwo.mainTexture = smile;
            break;

               case Emotion.Tear: 
            eyeMatOne.mainTexture = tear;
            eyeMatTwo.mainTexture = tear;
            break;

               case Emotion.Yeah: 
            eyeMatOne.mainTexture = yeah;
            eyeMatTwo.mainTexture = yeah;
            break;
        }
    }

    void Update ()
    {
        
    }
}
