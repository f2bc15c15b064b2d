/*
 * Runs one pooled penguin along one of four tracks (ZD, ZU, XR, XL) by writing its Rigidbody
 * velocity every frame from Speed, slowFactor and stopFactor, or from boostFactor while boosted.
 * SetupPenguin readies it for a run: it builds the suit lookups once through Init, resets physics
 * and flags, takes a pooled shadow, rolls a speed and shows a random unlocked suit. Update then
 * moves it, times out flops, keeps it from overtaking its frontRunner, and retires it once it is
 * more than 15 units from the origin on either axis. OnDown and OnDrag turn taps and swipes into
 * flops and boosts. OnTriggerCollision ends the game on a crash, and trigger enter/exit with a
 * penguin on a crossing track award close-call points.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Penguin : MonoBehaviour
{
    /// <summary>
    /// Both ids are restored to -1 and -2 when the penguin dies or leaves the field; OnTriggerExit
    /// scores a close call only when penguinID is greater than the stored partnerID, so of a
    /// crossing pair only the one with the larger id scores.
    /// </summary>
    public int penguinID = -1;
    public int partnerID = - 2;
    /// <summary>
    /// Seconds a flop lasts; OnDown and SetState(Stop) copy it into stopTimeCountdown.
    /// </summary>
    public float StopTime = 3;
    /// <summary>
    /// Counts down in Update while Moving; at zero SetSpeech rerolls it to 2–6 seconds and a Music
    /// bubble is tried.
    /// </summary>
    public float countDownForSpeech;
    public float stopTimeCountdown;
    /// <summary>
    /// Base forward speed in units per second, rolled in SetupPenguin and lowered to the
    /// frontRunner's Speed when this penguin closes in on it.
    /// </summary>
    public float Speed = 1f;
    /// <summary>
    /// Multiplier between 0 and 1 that is eased toward wantedSlowFactor while tailing a
    /// frontRunner; 1 means full speed.
    /// </summary>
    public float slowFactor = 1f;
    /// <summary>
    /// 0 while flopped, which zeroes the velocity in Update; 1 otherwise.
    /// </summary>
    public int stopFactor = 1;
    /// <summary>
    /// While boosted this value is the whole speed (10 or 13 from OnDrag); it is not multiplied by
    /// Speed.
    /// </summary>
    public float boostFactor = 1f;
    /// <summary>
    /// Set from trackType in SetupPenguin; OnTriggerEnter treats two penguins with different values
    /// as crossing paths.
    /// </summary>
    public bool isXTrack = true;
    /// <summary>
    /// Update only drives movement in Moving; SetState adds setup work for Stop and Dead.
    /// </summary>
    public enum State
    {
        Stop,
        Slow,
        Moving,
        Dead
    }
    /// <summary>
    /// Written only in SetupPenguin with the frontRunner's name.
    /// </summary>
    public string DebugFrontName = string.Empty;
    public State currentState = State.Moving;
    /// <summary>
    /// Penguin ahead on the same track that this one must not pass; dropped when it goes inactive,
    /// when the game is over, or through RemoveFrontRunner.
    /// </summary>
    public Penguin frontRunner;
    /// <summary>
    /// When this penguin leaves the field it tells backRunner to drop its frontRunner link.
    /// </summary>
    public Penguin backRunner;
    public bool isTutorial = false;
    public bool isSlowed;
    /// <summary>
    /// Set by OnTriggerEnter for a crossing penguin and consumed by the next OnTriggerExit.
    /// </summary>
    public bool markForCloseCall;
    public SpawnManager.TrackType trackType;
    public Rigidbody rb;
    /// <summary>
    /// Enabled only after death so the body can tumble; checkCol is the collider used while alive.
    /// </summary>
    public Collider physCol;
    public Collider checkCol;
    public Animator animator;
    public SimpleRotate rotator;
    public MeshRenderer penguinNormal;
    /// <summary>
    /// Init searches this object's descendants for objects named after each suit type.
    /// </summary>
    public GameObject parent;
    public GameObject fxParent;
    public GameObject suit;
    public GameObject shadow;
    /// <summary>
    /// Its x and z place the pooled shadow at a fixed height of 0.03.
    /// </summary>
    public GameObject shadowForObj;
    /// <summary>
    /// Keeps Init to one run per instance, since repeating it would Add the same keys again and
    /// throw.
    /// </summary>
    private bool isInit = false;
    public TrailRenderer trail;
    public ParticleSystem running;
    public PenguinEmotion penguinEmotion;
    /// <summary>
    /// Holds the return value of DisplayEmotion; while true, no new bubble is requested, so one
    /// bubble shows at a time.
    /// </summary>
    public bool speechPlaying = false;
    public SpeechBubble speechBubble;
    private PenguinSuit.Type currentSuitType;
    public Suit currentSuit;
    /// <summary>
    /// Suit type to body object and to effect Suit; both filled by Init and read by SetupPenguin
    /// and ResetPenguin.
    /// </summary>
    Dictionary<PenguinSuit.Type, GameObject> availableSuits;
    Dictionary<PenguinSuit.Type, Suit> availableFX;

    // Start is called before the first frame update
    void Start()
    {

    }
    /// <summary>
    /// Builds the suit lookups by matching child names to suit enum names.
    /// </summary>
    public void Init()
    {
        availableSuits = new Dictionary<PenguinSuit.Type, GameObject>();
        availableFX = new Dictionary<PenguinSuit.Type, Suit>();
        // For each suit type, every descendant of parent and fxParent (inactive ones included)
        // with that exact name is recorded; a second match for the same type makes Dictionary.Add
        // throw, and a type with no match gets no entry, so drawing it later in SetupPenguin
        // throws KeyNotFoundException.
        foreach (PenguinSuit.Type suitType in System.Enum.GetValues(typeof(PenguinSuit.Type)))
        {
            foreach (Transform t in parent.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == suitType.ToString())
                {
                    // Suit bodies start hidden; SetupPenguin shows only the chosen one.
                    t.gameObject.SetActive(false);
                    availableSuits.Add(suitType, t.gameObject);
                    
                }
            }
            foreach (Transform t in fxParent.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == suitType.ToString())
                {
                    availableFX.Add(suitType, t.gameObject.GetComponent<Suit>());
                }
            }

        }
        isInit = true;
    }
    /// <summary>
    /// Returns a reused penguin to its alive setup: no gravity, rotation frozen, physical collider
    /// off and trigger collider on, neighbours unlinked, all speed factors at 1 and velocity zero.
    /// It stops effects on currentSuit, so a suit must already have been assigned.
    /// </summary>
    private void ResetPenguin()
    {
        rb.useGravity = false;
        rb.constraints = RigidbodyConstraints.FreezeRotation;
        physCol.enabled = false;
        checkCol.enabled = true;
        frontRunner = null;
        backRunner = null;
        speechPlaying = false;
        slowFactor = 1f;
        boostFactor = 1;
        stopFactor = 1;
        wantedSlowFactor = 1;
        rb.velocity = Vector3.zero;
        isBoosted = false;
        isSlowed = false;
        markForCloseCall = false;
        rotator.QuickStop();
        currentState = State.Moving;
        currentSuit.StopTrail();
        currentSuit.StopParticle();
        animator.speed = 1;
        // Hides the previous run's suit so only the one chosen next is visible; the None type is
        // skipped.
        if (currentSuitType != PenguinSuit.Type.None)
        {
            availableSuits[currentSuitType].SetActive(false);
        }
    }
    /// <summary>
    /// Call order matters: Init must run before ResetPenguin, which reads the suit lookups, and the
    /// reset must run before the new suit is shown.
    /// </summary>
    public void SetupPenguin(Penguin p, SpawnManager.TrackType track, bool tutorial = false)
    {
        isTutorial = tutorial;
        if (!isInit)
        {
            Init();
        }
        ResetPenguin();
        // If the pool returns null the penguin has no shadow, and Update skips shadow placement.
        shadow = ObjectPooler.SharedInstance.GetPooledObject("Shadow");
        if (shadow != null)
        {
            shadow.transform.position = new Vector3(shadowForObj.transform.position.x, 0.03f, shadowForObj.transform.position.z);
            shadow.SetActive(true);
        }
        frontRunner = p;
        if (p != null)
        {
            DebugFrontName = p.name;
        }
        trackType = track;
        if (trackType == SpawnManager.TrackType.XL || trackType == SpawnManager.TrackType.XR)
        {
            isXTrack = true;
        } else
        {
            isXTrack = false;
        }
        float additionalSpeed = DifficultyManager.Instance.GetPenguinRunningSpeed();
        // Example: with a difficulty multiplier of 1.2 the roll of 2.5–5 gives 3–6 units per
        // second; a Speed of 5.4 plays the animation at 5.4 / 2.7 = 2x.
        Speed = Random.Range(2.5f, 5f) * additionalSpeed;
        animator.speed = Speed / 2.7f;
        penguinEmotion.SetRandomWalkEmotion();
        PenguinSuit.Type type = PenguinSuit.Instance.GetRandomUnlockedSuit();
        availableSuits[type].SetActive(true);
        currentSuit = availableFX[type];
        currentSuitType = type;
        currentSuit.PlayParticle();
    }
    /// <summary>
    /// Stores the state and runs setup for Stop and Dead; other states only change currentState.
    /// </summary>
    private void SetState(State s)
    {
        currentState = s;
        switch (currentState)
        {
            case State.Stop:
                stopTimeCountdown = StopTime;
                break;
            // Death clears the ids so no close call can score, swaps to the physical collider,
            // turns on gravity, frees all constraints and pushes the body upward with an impulse
            // explosion at its own position.
            case State.Dead:
                penguinID = -1;
                partnerID = -2;
                physCol.enabled = true;
                checkCol.enabled = false;
                if (!speechPlaying)
                {
                    speechPlaying = IconEmotionDisplay.Instance.DisplayEmotion(this.gameObject, SpeechBubble.SpeechEmotion.Anger);
                }
                rb.useGravity = true;
                rb.constraints = RigidbodyConstraints.None;
                rb.AddExplosionForce(8, transform.position, 2, 4, ForceMode.Impulse);
                penguinEmotion.SetRandomDeadEmotion();
                break;
        }
    }
    /// <summary>
    /// Tweens slowFactor to 0 or back to 1 with DOTween, but only while the game is not over; once
    /// it is over isSlowed is just cleared.
    /// </summary>
    private void ToggleSlow(bool isSlowing)
    {
        if (GameManager.Instance.currentState != GameManager.State.Over)
        {
            // Lerp clamps its input, so Speed 1.1 gives t = 0.5 and 0.08 seconds, and any Speed of
            // 2.2 or more gives 0.01 seconds.
            float speedLessToLag = Mathf.Lerp(0.15f, 0.01f, Speed / 2.2f);
            if (isSlowing)
            {
                DOTween.To(() => slowFactor, x => slowFactor = x, 0, speedLessToLag).OnComplete(FinishedSlow);
            }
            else
            {
                DOTween.To(() => slowFactor, x => slowFactor = x, 1, 0.15f).OnComplete(FinishedSlow);
            }
           
        } else
        {
            isSlowed = false;
        }
        
        
    }
    /// <summary>
    /// If the penguin died during the tween, slowFactor is set back to 1 when it ends.
    /// </summary>
    private void FinishedSlow()
    {
        if (currentState == State.Dead)
        {
            slowFactor = 1;
        }
    }
    public void RemoveFrontRunner()
    {
        frontRunner = null;
    }
    // Update is called once per frame
    void Update()
    {
        // Keeps the shadow under the penguin at height 0.03 every frame, including while flopped
        // and after death.
        if (shadow != null)
        {
            if (stopFactor == 0 || currentState == State.Dead)
            {
                shadow.transform.position = new Vector3(shadowForObj.transform.position.x, 0.03f, shadowForObj.transform.position.z);
            }
            else
            {
                shadow.transform.position = new Vector3(shadowForObj.transform.position.x, 0.03f, shadowForObj.transform.position.z);
            }
            
        }
        switch (currentState)
        {
            case State.Moving:
                // Tutorial penguins ignore Speed and use a fixed velocity for each tutorial step:
                // 3 while approaching, 0 during dialog and waits, 8 after the first slide, 6 for
                // the second penguin and 12 for the second slide.
                if (isTutorial)
                {
                    switch (GameManager.Instance.currentFTEState)
                    {
                        case GameManager.FTEState.SpawnPenguin:
                            rb.velocity = transform.forward * 3;
                            // Within 3 units of the origin on both axes the first penguin records
                            // its position and starts the dialog.
                            if (System.Math.Abs(transform.position.x) < 3)
                            {
                                if (System.Math.Abs(transform.position.z) < 3)
                                {
                                    GameManager.Instance.penguinFTEPos = this.gameObject.transform.position;
                                    GameManager.Instance.SetFTEState(GameManager.FTEState.Dialog);
                                }
                            }
                            break;
                        case GameManager.FTEState.Dialog:
                        case GameManager.FTEState.WaitForTap:
                        case GameManager.FTEState.WaitForSlide:
                        case GameManager.FTEState.WaitForSlide2:
                            rb.velocity = transform.forward * 0f;
                            break;
                        case GameManager.FTEState.Sliding:
                            rb.velocity = transform.forward * 8;
                            // Once the slide carries it 15 units out, the tutorial spawns the
                            // second penguin.
                            if (Mathf.Abs(transform.position.x) > 15 || Mathf.Abs(transform.position.z) > 15)
                            {
                                GameManager.Instance.SetFTEState(GameManager.FTEState.SpawnPenguin2);
                                SpawnManager.instance.TutorialSpawn();
                            }
                            break;
                        case GameManager.FTEState.SpawnPenguin2:
                            rb.velocity = transform.forward * 6;
                            if (System.Math.Abs(transform.position.x) < 3)
                            {
                                if (System.Math.Abs(transform.position.z) < 3)
                                {
                                    GameManager.Instance.SetFTEState(GameManager.FTEState.WaitForSlide2);
                                }
                            }
                            break;
                        // The step moves on to NoCrash in the same frame, and since no case below
                        // sets velocity for NoCrash, the 12-unit velocity set here stays on the
                        // Rigidbody.
                        case GameManager.FTEState.Sliding2:
                            rb.velocity = transform.forward * 12;
                            GameManager.Instance.SetFTEState(GameManager.FTEState.NoCrash);
                            break;
                    }
                    // Leaving the field in the tutorial retires the penguin without score or
                    // combo.
                    if (Mathf.Abs(transform.position.x) > 15 || Mathf.Abs(transform.position.z) > 15)
                    {
                        if (speechBubble != null)
                        {
                            speechBubble.Kill();
                        }
                        speechPlaying = false;
                        penguinID = -1;
                        partnerID = -2;
                        currentSuit.StopTrail();
                        currentSuit.StopParticle();
                        animator.Rebind();
                        rb.velocity = Vector3.zero;
                        shadow.SetActive(false);
                        this.gameObject.SetActive(false);
                    }
                } else
                {
                    // Example: Speed 4, slowFactor 0.5 and stopFactor 1 give 2 units per second; a
                    // flop (stopFactor 0) gives 0; a boost gives 10 or 13 whatever the other
                    // factors are.
                    if (isBoosted)
                    {
                        rb.velocity = transform.forward * boostFactor;
                    } 
                    else
                    {
                        rb.velocity = transform.forward * Speed * slowFactor * stopFactor;
                    }
                    // When the flop timer runs out, the penguin stands up, boostFactor is reset
                    // and movement resumes.
                    if (stopFactor == 0)
                    {
                        stopTimeCountdown -= Time.deltaTime;
                        if (stopTimeCountdown <= 0)
                        {
                            boostFactor = 1;
                            if (this.gameObject.activeSelf)
                            {
                                animator.SetBool("Fall", false);
                                animator.SetTrigger("Walk");
                            }
                            stopFactor = 1;
                        }
                    }
                    // Leaving the field scores 1 point, updates the combo by whether the penguin
                    // was boosted, frees its backRunner, notifies SpawnManager and returns the
                    // object and shadow to an inactive state.
                    if (Mathf.Abs(transform.position.x) > 15 || Mathf.Abs(transform.position.z) > 15)
                    {
                        GameManager.Instance.IncrementScoreInGame(1, true);
                        if (speechBubble != null)
                        {
                            speechBubble.Kill();
                        }
                        if (isBoosted)
                        {
                            GameManager.Instance.UpdateCombo(true);
                        } else
                        {
                            GameManager.Instance.UpdateCombo(false);
                        }
                        speechPlaying = false;
                        penguinID = -1;
                        partnerID = -2;
                        if (backRunner != null)
                        {
                            backRunner.RemoveFrontRunner();
                        }
                        SpawnManager.Instance.CheckPenguins(this);
                        currentSuit.StopTrail();
                        currentSuit.StopParticle();
                        animator.Rebind();
                        rb.velocity = Vector3.zero;
                        shadow.SetActive(false);
                        this.gameObject.SetActive(false);
                    }
                    // Tailing logic runs only while the leader is active and the game is not over;
                    // otherwise the else branch drops the leader.
                    if (frontRunner != null && (frontRunner.gameObject.activeInHierarchy && GameManager.Instance.currentState != GameManager.State.Over))
                    {
                        switch (trackType)
                        {
                            case SpawnManager.TrackType.ZD:
                            case SpawnManager.TrackType.ZU:
                                // A faster follower within 1.9 units of its leader along the track
                                // axis takes on the leader's Speed for the rest of the run.
                                if (Speed > frontRunner.Speed)
                                {
                                    if (Mathf.Abs(frontRunner.transform.position.z - transform.position.z) < 1.9f)
                                    {
                                        Speed = frontRunner.Speed;
                                    }
                                }
                                // Lag starts under 1.6 units and ends above 1.9; a gap between
                                // them, such as 1.7, keeps the current state so the animation does
                                // not flicker. A boosted or already slowed penguin does not start
                                // a new lag.
                                if (Mathf.Abs(frontRunner.transform.position.z - transform.position.z) < 1.6f && !isSlowed && !isBoosted)
                                {
                                    if (this.gameObject.activeSelf)
                                    {
                                        animator.SetBool("Lag", true);
                                        if (!speechPlaying)
                                        {
                                            speechPlaying = IconEmotionDisplay.Instance.DisplayEmotion(this.gameObject, SpeechBubble.SpeechEmotion.Anger);
                                        }
                                        penguinEmotion.SetEmotion(PenguinEmotion.Emotion.Evil);
                                    }
                                    wantedSlowFactor = 0f;
                                    isSlowed = true;
                                }
                                else if (Mathf.Abs(frontRunner.transform.position.z - transform.position.z) > 1.9f)
                                {
                                    if (this.gameObject.activeSelf)
                                    {
                                        animator.SetBool("Lag", false);
                                    }
                                    wantedSlowFactor = 1;
                                    isSlowed = false;
                                }
                                break;
                            case SpawnManager.TrackType.XR:
                            case SpawnManager.TrackType.XL:
                                // Same rules as the Z tracks, measured along x.
                                if (Speed > frontRunner.Speed)
                                {
                                    if (Mathf.Abs(frontRunner.transform.position.x - transform.position.x) < 1.9f)
                                    {
                                        Speed = frontRunner.Speed;
                                    }
                                }
                                if (Mathf.Abs(frontRunner.transform.position.x - transform.position.x) < 1.6f && !isSlowed && !isBoosted)
                                {
                                    wantedSlowFactor = 0;
                                    if (this.gameObject.activeSelf)
                                    {
                                        animator.SetBool("Lag", true);
                                        if (!speechPlaying)
                                        {
                                            speechPlaying = IconEmotionDisplay.Instance.DisplayEmotion(this.gameObject, SpeechBubble.SpeechEmotion.Anger);
                                        }
                                        penguinEmotion.SetEmotion(PenguinEmotion.Emotion.Evil);
                                    }
                                    isSlowed = true;
                                }
                                else if (Mathf.Abs(frontRunner.transform.position.x - transform.position.x) > 1.9f)
                                {
                                    if (this.gameObject.activeSelf)
                                    {
                                        animator.SetBool("Lag", false);
                                    }
                                    wantedSlowFactor = 1;
                                    isSlowed = false;
                                }
                                break;
                        }
                        // slowFactor is eased toward 0 or 1 with SmoothDamp, using smoothVelocity
                        // to carry the rate across frames and the same speed-based smoothing time
                        // as ToggleSlow.
                        float speedLessToLag = Mathf.Lerp(0.15f, 0.01f, Speed / 2.2f);
                        slowFactor = Mathf.SmoothDamp(slowFactor, wantedSlowFactor, ref smoothVelocity, speedLessToLag);
                    }
                    else
                    {
                        // With no usable leader the penguin returns to full speed at once, with no
                        // easing.
                        frontRunner = null;
                        if (this.gameObject.activeSelf)
                        {
                            animator.SetBool("Lag", false);
                        }
                        slowFactor = 1.0f;
                        isSlowed = false;
                    }
                }

                
                // The speech timer runs for tutorial and normal penguins alike.
                countDownForSpeech -= Time.deltaTime;
                if (countDownForSpeech <= 0)
                {
                    SetSpeech();
                    if (!speechPlaying)
                    {
                        speechPlaying = IconEmotionDisplay.Instance.DisplayEmotion(this.gameObject, SpeechBubble.SpeechEmotion.Music);
                    }
                }
                break;
            case State.Dead:
                break;
        }
    }

    /// <summary>
    /// Target for the SmoothDamp in Update: 0 while lagging, 1 otherwise.
    /// </summary>
    float wantedSlowFactor = 1;
    float smoothVelocity;

    /// <summary>
    /// Refuses a boost when the leader is not boosted and is less than 1.8 units ahead along the
    /// track axis; with no leader, or a boosted leader, a boost is allowed.
    /// </summary>
    public bool AllowBoost()
    {
        if (frontRunner != null)
        {
            if (!frontRunner.isBoosted)
            {
                // Any track type not listed keeps this 10, which is above 1.8 and so allows the
                // boost.
                float pathTaken = 10;
                switch (trackType)
                {
                    case SpawnManager.TrackType.ZD:
                    case SpawnManager.TrackType.ZU:
                        pathTaken = Mathf.Abs(frontRunner.transform.position.z - transform.position.z);
                        break;
                    case SpawnManager.TrackType.XR:
                    case SpawnManager.TrackType.XL:
                        pathTaken = Mathf.Abs(frontRunner.transform.position.x - transform.position.x);
                        break;
                }

                if (pathTaken < 1.8)
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void DisableSpeech()
    {
        speechPlaying = false;
    }

    /// <summary>
    /// Screen position from OnDown that OnDrag measures the swipe from.
    /// </summary>
    Vector2 StartMouse = new Vector2();
    /// <summary>
    /// Set true only by a successful swipe in OnDrag and cleared only in ResetPenguin, so a boost
    /// lasts for the rest of the run.
    /// </summary>
    bool isBoosted = false;
    /// <summary>
    /// A tap makes the penguin flop: stopFactor 0 stops it, and Update stands it back up after
    /// StopTime seconds. It is ignored while boosted, already flopped, lagging, paused or outside
    /// play, and tutorial penguins accept it only in WaitForTap.
    /// </summary>
    public void OnDown(Vector2 start)
    {
        if (isBoosted)
            return;
        if (stopFactor == 0)
            return;
        if (isSlowed)
            return;
        if (GameManager.Instance.gameIsPaused)
            return;
        if (GameManager.Instance.currentState != GameManager.State.Play)
            return;
        if (isTutorial && GameManager.Instance.currentFTEState != GameManager.FTEState.WaitForTap)
            return;
        if (isTutorial && GameManager.Instance.currentFTEState == GameManager.FTEState.Dialog)
            return;
        if (!speechPlaying)
        {
            speechPlaying = IconEmotionDisplay.Instance.DisplayEmotion(this.gameObject, SpeechBubble.SpeechEmotion.Music);
        }

        penguinEmotion.SetRandomFlopEmotion();
        stopFactor = 0;
        stopTimeCountdown = StopTime;
        StartMouse = start;
        currentSuit.StopParticle();
        if (this.gameObject.activeSelf)
        {
            animator.SetBool("Fall", true);
        }
    }
    /// <summary>
    /// A swipe can boost the penguin if it is not lagging and AllowBoost permits it. In the
    /// tutorial, swipes shorter than 50 pixels or outside the two slide-wait steps are ignored, and
    /// a swipe in those steps also moves the tutorial into its sliding step.
    /// </summary>
    public void OnDrag(Vector2 drag)
    {
        if (isBoosted)
            return;
        if (GameManager.Instance.gameIsPaused)
            return;
        if (GameManager.Instance.currentState != GameManager.State.Play)
            return;
        if (isSlowed)
            return;
        if (!AllowBoost())
            return;
        Vector2 forceDir = drag - StartMouse;
        if (isTutorial && Vector2.Distance(drag, StartMouse) < 50)
            return;
        if (isTutorial && GameManager.Instance.currentFTEState != GameManager.FTEState.WaitForSlide && GameManager.Instance.currentFTEState != GameManager.FTEState.WaitForSlide2)
            return;
        if (isTutorial && GameManager.Instance.currentFTEState == GameManager.FTEState.Dialog)
            return;
        if (!speechPlaying)
        {
            speechPlaying = IconEmotionDisplay.Instance.DisplayEmotion(this.gameObject, SpeechBubble.SpeechEmotion.Exclaimation);
        }

        penguinEmotion.SetEmotion(PenguinEmotion.Emotion.Silly);
        if (isTutorial && GameManager.Instance.currentFTEState == GameManager.FTEState.WaitForSlide)
        {
            GameManager.Instance.SetFTEState(GameManager.FTEState.Sliding);
            rotator.Run = true;
            currentSuit.PlayTrail();
        }
        if (isTutorial && GameManager.Instance.currentFTEState == GameManager.FTEState.WaitForSlide2)
        {
            animator.SetBool("Fall", true);
            GameManager.Instance.currentFTEState = GameManager.FTEState.Sliding2;
            rotator.Run = true;
            currentSuit.PlayTrail();
        }
        // Beyond 50 pixels from the tap point, a drag of more than 25 pixels since the last drag
        // event gives force 13, otherwise 10.
        if (Vector2.Distance(drag,StartMouse) > 50)
        {
            float mouseDistance = Vector2.Distance(drag, prevDrag);
            float boostForce = mouseDistance > 25 ? 13 : 10;
            float dot = 0;
            currentSuit.PlayParticle();
            switch (trackType)
            {
                case SpawnManager.TrackType.ZD:
                    dot = Vector2.Dot(forceDir.normalized, GameManager.Instance.ZD_Dir);
                    break;
                case SpawnManager.TrackType.ZU:
                    dot = Vector2.Dot(forceDir.normalized, GameManager.Instance.ZU_Dir);
                    break;
                case SpawnManager.TrackType.XR:
                    dot = Vector2.Dot(forceDir.normalized, GameManager.Instance.XR_Dir);
                    break;
                case SpawnManager.TrackType.XL:
                    dot = Vector2.Dot(forceDir.normalized, GameManager.Instance.XL_Dir);
                    break;
            }
            // The swipe must point against the track's direction vector; if that vector has unit
            // length, a dot product below -0.7 means a swipe within about 45 degrees of its
            // reverse. A boost also ends any flop at once.
            if (dot < -0.7f)
            {
                currentSuit.PlayTrail();
                boostFactor = boostForce;
                stopTimeCountdown = 0;
                stopFactor = 1;
                isBoosted = true;
                rotator.Run = true;
            }

        }
        prevDrag = drag;

    }

    /// <summary>
    /// Last drag position, used to measure how far the pointer moved between drag events.
    /// </summary>
    Vector2 prevDrag = Vector2.zero;

    /// <summary>
    /// Handles a crash reported with another penguin, but only within 8 units of the origin on both
    /// axes.
    /// </summary>
    public void OnTriggerCollision(Collision col, Penguin otherPen)
    {
        if (Mathf.Abs(transform.position.z) < 8)
        {
            if (Mathf.Abs(transform.position.x) < 8)
            {

                if (col.transform.tag == "Player")
                {
                    if (otherPen == null)
                        return;
                    {
                        if (GameManager.Instance.currentState != GameManager.State.Over)
                        {
                            // While the game runs, an unboosted penguin touching its own leader,
                            // or being touched by its unboosted backRunner, is ignored. After game
                            // over these checks are skipped and any contact counts.
                            if (isBoosted || frontRunner == null || otherPen != frontRunner)
                            {
                                if (otherPen.isBoosted || backRunner == null || otherPen != backRunner)
                                {
                                    // pass
                                }
                                else
                                {
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        // Crash effects play on every accepted contact, but only the first one
                        // sets Dead and ends the game.
                        GameManager.Instance.allowPause = false;
                        rotator.StopRotation();
                        DifficultyManager.Instance.isDiffIncrementing = false;
                        if (this.gameObject.activeSelf)
                        {
                            animator.SetTrigger("Dead");
                        }
                        GameObject hitParticle = ObjectPooler.SharedInstance.GetPooledObject("Hit");
                        if (hitParticle != null)
                        {
                            hitParticle.SetActive(true);
                            // The hit effect is placed midway between the two penguins.
                            Vector3 hitPosition = (otherPen.gameObject.transform.position + this.gameObject.transform.position) / 2;
                            hitParticle.transform.position = hitPosition;
                            hitParticle.GetComponent<HitParticle>().PlaySystem();
                        }
                        currentSuit.StopTrail();
                        currentSuit.StopParticle();
                        VibrationManager.Instance.TriggerHeavyImpact();
                        if (currentState != State.Dead)
                        {
                            SetState(State.Dead);
                            if (GameManager.Instance.currentState != GameManager.State.Over)
                            {
                                GameManager.Instance.SetState(GameManager.State.Over, false);
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Marks a close call when a penguin on the crossing axis enters the trigger during play. A
    /// partner already stored is not marked again, so the same pair scores at most once.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Player" && GameManager.Instance.currentState == GameManager.State.Play)
        {
            Penguin otherPenguin = col.gameObject.GetComponent<Penguin>();
            if (otherPenguin != null)
            {
                if (otherPenguin.isXTrack != isXTrack)
                {
                    if (partnerID != otherPenguin.penguinID)
                    {
                        partnerID = otherPenguin.penguinID;
                        markForCloseCall = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Without a parameter this runs on any trigger exit, and the mark is cleared whether or not
    /// points are given.
    /// </summary>
    private void OnTriggerExit()
    {
        if (markForCloseCall && GameManager.Instance.currentState == GameManager.State.Play)
        {
            // Only the penguin with the larger id gives the coin, the +5 score and the light
            // vibration, so the pair is not rewarded twice.
            if (penguinID > partnerID)
            {
                IconEmotionDisplay.Instance.OnShowIconFromGame(this.transform.position);
                CoinSpawner.Instance.CreateACollectedCoin(transform.position);
                GameManager.Instance.IncrementScoreInGame(5, false);
                VibrationManager.Instance.TriggerLightImpact();
            }
            markForCloseCall = false;
        }
    }
    /// <summary>
    /// Impulse pushes the penguin away from the world origin; Unity applies no force to bodies more
    /// than 10 units from the origin.
    /// </summary>
    public void FlyAway()
    {
        rb.AddExplosionForce(40, Vector3.zero, 10, 4, ForceMode.Impulse);
    }
    /// <summary>
    /// Moves the tutorial from the tap step to the first slide step.
    /// </summary>
    public void PlayedSnowPuff()
    {
        if (isTutorial && GameManager.Instance.currentFTEState == GameManager.FTEState.WaitForTap)
        {
            GameManager.Instance.SetFTEState(GameManager.FTEState.WaitForSlide);
        }
    }
    /// <summary>
    /// Kills the bubble only if one is marked as playing, unlinks both neighbours and hides the
    /// shadow. It does not reset speechPlaying or the ids.
    /// </summary>
    public void ClearPenguinData()
    {

        if (speechBubble != null)
        {
            if (speechPlaying)
            {
                speechBubble.Kill();
            }
        }
        frontRunner = null;
        backRunner = null;
        shadow.SetActive(false);

    }
    /// <summary>
    /// Schedules the next Music bubble attempt 2 to 6 seconds ahead.
    /// </summary>
    public void SetSpeech()
    {
        countDownForSpeech = UnityEngine.Random.Range(2f, 6f);
    }
}
