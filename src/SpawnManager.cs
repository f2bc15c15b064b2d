/*
 * Spawns penguins from a pool onto four lanes on a timer scaled by difficulty, and now and then
 * runs a burst wave in place of the normal timer. Update acts by state: PreviewSpawning and
 * Spawning count down spawnCounter and call CreateRandomPenguin. Spawning also watches
 * DifficultyManager's special timer and hands whole frames to RunSpecialSpawn until ResetSpecial
 * restores the normal cycle. Each lane remembers its most recent penguin, so SetPenguinOnTrack can
 * link a newcomer behind it and CheckPenguins can forget it when it leaves.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class SpawnManager : MonoBehaviour
{
    public static SpawnManager instance = null;

    /// <summary>
    /// Lazy lookup: uses the assigned instance, else finds a scene object named "SpawnManager",
    /// else creates one with a fresh component, which would have no SpawnPoints set.
    /// </summary>
    public static SpawnManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject g = GameObject.Find("SpawnManager");
                if (g == null)
                {
                    g = new GameObject("SpawnManager");
                    instance = g.AddComponent<SpawnManager>();
                }
                else
                {
                    instance = g.GetComponent<SpawnManager>();
                }
            }

            return instance;
        }
    }

    public enum State
    {
        Menu,
        Spawning,
        Tutorial,
        PreviewSpawning
    }

    /// <summary>
    /// Enum values double as indexes into SpawnPoints, so the list must be ordered ZD, ZU, XR, XL
    /// (0 to 3).
    /// </summary>
    public enum TrackType
    {
        ZD,
        ZU,
        XR,
        XL
    }

    /// <summary>
    /// Num only counts the real types, so Random.Range(0, Num) in SetRandomSpawn yields 0 or 1.
    /// </summary>
    public enum SpecialSpawnType
    {
        FourAtOnce,
        DoubleRow,
        Num
    }

    public List<GameObject> SpawnPoints;
    public Dictionary<int, Penguin> FrontRunners = new Dictionary<int, Penguin>();
    /// <summary>
    /// Every pooled object that has ever been spawned here, added once each; it is never shrunk, so
    /// RemoveAllPenguins and BlowUpPenguins reach inactive ones too.
    /// </summary>
    public List<GameObject> penguinsLoaded;
    public GameObject suitToLoad;

    /// <summary>
    /// Incremented before each spawn and used as name and penguinID, so after a reset the first
    /// penguin is number 1.
    /// </summary>
    private int spawnNumber = 0;
    public float SpawnInterval = 3f;
    public float SpawnIntervalPreview = 3f;
    private float spawnCounter = 0;

    public SpecialSpawnType specialSpawnType;

    /// <summary>
    /// Seconds a special wave waits after triggering before anything spawns; ResetSpecial restores
    /// it to 1.
    /// </summary>
    private float delayTillSpecialStart = 1f;
    /// <summary>
    /// Seconds between DoubleRow pairs, restarted at 0.3 after each pair.
    /// </summary>
    private float doubleRowDelay = 0.3f;
    /// <summary>
    /// Pairs left in a DoubleRow wave; three pairs means six penguins.
    /// </summary>
    private int doubleRowCounter = 3;
    private TrackType doubleRowTrackX, doubleRowTrackZ;

    /// <summary>
    /// Most recently spawned penguin on each lane, the back of that lane's line; null when the lane
    /// is empty.
    /// </summary>
    private Penguin pZD, pZU, pXR, pXL;

    public TrackType trackType;
    public State currentState;
    /// <summary>
    /// Set once the special timer goes below zero; while true the normal countdown is paused.
    /// </summary>
    private bool runSpecialSpawn = false;
    private bool beganSpecial = false;
    private SpecialSpawnType currentSpecialSpawn;


    /// <summary>
    /// Menu and Tutorial clear all loaded penguins and lane references; Spawning picks which
    /// special wave comes next. PreviewSpawning changes only the state.
    /// </summary>
    public void SetState(State s)
    {
        currentState = s;

        switch (currentState)
        {
            case State.Tutorial:
                RemoveAllPenguins();
                break;
            case State.Menu:
                RemoveAllPenguins();
                break;
            case State.Spawning:
                SetRandomSpawn();
                break;
            default:
                break;
        }
    }

    private void Awake()
    {
        // Awake overwrites any instance found earlier by the getter, so the scene object wins.
        instance = this;
        penguinsLoaded = new List<GameObject>();
    }

    void Start()
    {
        // Stores, per lane, the normalized screen-space difference between the spawn point's
        // projected position and the point one unit ahead of it, so against its way of walking.
        GameManager.Instance.ZD_Dir = (Camera.main.WorldToScreenPoint(SpawnPoints[(int)TrackType.ZD].transform.position) - Camera.main.WorldToScreenPoint(SpawnPoints[(int)TrackType.ZD].transform.position + SpawnPoints[(int)TrackType.ZD].transform.forward)).normalized;
        GameManager.Instance.ZU_Dir = (Camera.main.WorldToScreenPoint(SpawnPoints[(int)TrackType.ZU].transform.position) - Camera.main.WorldToScreenPoint(SpawnPoints[(int)TrackType.ZU].transform.position + SpawnPoints[(int)TrackType.ZU].transform.forward)).normalized;
        GameManager.Instance.XR_Dir = (Camera.main.WorldToScreenPoint(SpawnPoints[(int)TrackType.XR].transform.position) - Camera.main.WorldToScreenPoint(SpawnPoints[(int)TrackType.XR].transform.position + SpawnPoints[(int)TrackType.XR].transform.forward)).normalized;
        GameManager.Instance.XL_Dir = (Camera.main.WorldToScreenPoint(SpawnPoints[(int)TrackType.XL].transform.position) - Camera.main.WorldToScreenPoint(SpawnPoints[(int)TrackType.XL].transform.position + SpawnPoints[(int)TrackType.XL].transform.forward)).normalized;

        // Starts the first special countdown and picks the first DoubleRow lanes.
        DifficultyManager.Instance.SetSpecialSpawnTime();
        SetDoubleRow();
    }

    /// <summary>
    /// Spawns on a random lane with no penguin ahead and true as the third argument. It neither
    /// sets penguinID nor records the penguin in penguinsLoaded or the lane references.
    /// </summary>
    public void TutorialSpawn()
    {
        GameObject p = ObjectPooler.SharedInstance.GetPooledObject("Player");
        if (p == null)
        {
            return;
        }
        p.SetActive(true);
        // Integer Random.Range excludes the upper bound, so s is 0 to 3.
        int s = UnityEngine.Random.Range(0, 4);
        p.transform.position = SpawnPoints[s].transform.position;
        p.transform.rotation = SpawnPoints[s].transform.rotation;
        p.name = "Penguin" + spawnNumber.ToString();
        TrackType t = (TrackType)s;
        Penguin penguin = p.GetComponent<Penguin>();
        penguin.SetupPenguin(null, t, true);
    }

    void Update()
    {
        switch (currentState)
        {
            case State.Tutorial:
                break;

            case State.PreviewSpawning:
                spawnCounter -= Time.deltaTime;
                if (spawnCounter <= 0)
                {
                    spawnNumber += 1;
                    CreateRandomPenguin();
                    // Here the state is always PreviewSpawning, so the interval is
                    // SpawnIntervalPreview.
                    spawnCounter = currentState == State.PreviewSpawning ? SpawnIntervalPreview : SpawnInterval * DifficultyManager.Instance.GetSpawnDifficulty();
                }
                break;
            case State.Spawning:

                // During a special wave the normal timer does not tick, so regular spawning
                // resumes only after ResetSpecial.
                if (runSpecialSpawn)
                {
                    RunSpecialSpawn();
                    return;
                }

                // The flag takes effect next frame, so a regular spawn can still happen on the
                // frame the timer runs out.
                if(DifficultyManager.Instance.specialSpawnTimer < 0)
                {
                    runSpecialSpawn = true;
                }

                spawnCounter -= Time.deltaTime;
                if (spawnCounter <= 0)
                {
                    spawnNumber += 1;
                    CreateRandomPenguin();
                    // Example: SpawnInterval 3 and a difficulty factor of 0.5 give the next spawn
                    // in 1.5 s.
                    spawnCounter = currentState == State.PreviewSpawning ? SpawnIntervalPreview : SpawnInterval * DifficultyManager.Instance.GetSpawnDifficulty();
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Spawns on a chosen lane; used by the special waves. The caller increments spawnNumber first.
    /// </summary>
    public void CreatePenguinAt(TrackType t)
    {
        GameObject p = ObjectPooler.SharedInstance.GetPooledObject("Player");
        // An exhausted pool skips this spawn silently, but spawnNumber was already incremented.
        if (p == null) { return; }
        p.SetActive(true);
        p.transform.position = SpawnPoints[(int)t].transform.position;
        p.transform.rotation = SpawnPoints[(int)t].transform.rotation;
        p.name = "Penguin" + spawnNumber.ToString();
        Penguin penguin = p.GetComponent<Penguin>();
        penguin.penguinID = spawnNumber;
        SetPenguinOnTrack(penguin, t);

        // Pooled objects come back on later spawns, so the Contains check keeps each one listed
        // once.
        if (!penguinsLoaded.Contains(p))
        {
            penguinsLoaded.Add(p);
        }
    }

    public void CreateRandomPenguin()
    {
        GameObject p = ObjectPooler.SharedInstance.GetPooledObject("Player");
        if (p == null) { return; }
        p.SetActive(true);
        int s = UnityEngine.Random.Range(0, 4);
        p.transform.position = SpawnPoints[s].transform.position;
        p.transform.rotation = SpawnPoints[s].transform.rotation;
        p.name = "Penguin" + spawnNumber.ToString();
        TrackType t = (TrackType)s;
        Penguin penguin = p.GetComponent<Penguin>();
        penguin.penguinID = spawnNumber;
        SetPenguinOnTrack(penguin, t);

        if (!penguinsLoaded.Contains(p))
        {
            penguinsLoaded.Add(p);
        }
    }

    /// <summary>
    /// Links the penguin behind the lane's current last one (its front runner), sets that one's
    /// backRunner, then makes the newcomer the lane's last. An empty lane gets null as front.
    /// </summary>
    public void SetPenguinOnTrack(Penguin pen, TrackType t)
    {
        switch (t)
        {
            case TrackType.XL:
                if (pXL == null)
                {
                    pen.SetupPenguin(null, t, false);
                    pXL = pen;
                }
                else
                {
                    pen.SetupPenguin(pXL, t, false);
                    pXL.backRunner = pen;
                    pXL = pen;
                }
                break;
            case TrackType.XR:
                if (pXR == null)
                {
                    pen.SetupPenguin(null, t, false);
                    pXR = pen;
                }
                else
                {
                    pen.SetupPenguin(pXR, t, false);
                    pXR.backRunner = pen;
                    pXR = pen;
                }
                break;
            case TrackType.ZD:
                if (pZD == null)
                {
                    pen.SetupPenguin(null, t, false);
                    pZD = pen;
                }
                else
                {
                    pen.SetupPenguin(pZD, t, false);
                    pZD.backRunner = pen;
                    pZD = pen;
                }
                break;
            case TrackType.ZU:
                if (pZU == null)
                {
                    pen.SetupPenguin(null, t, false);
                    pZU = pen;
                }
                else
                {
                    pen.SetupPenguin(pZU, t, false);
                    pZU.backRunner = pen;
                    pZU = pen;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears a lane's reference only when the given penguin is still its last, so the next spawn
    /// starts a fresh line. Removing a penguin further ahead leaves the reference unchanged.
    /// </summary>
    public void CheckPenguins(Penguin p)
    {
        switch (p.trackType)
        {
            case TrackType.XL:
                if (p == pXL)
                {
                    pXL = null;
                }
                break;
            case TrackType.XR:
                if (p == pXR)
                {
                    pXR = null;
                }
                break;
            case TrackType.ZD:
                if (p == pZD)
                {
                    pZD = null;
                }
                break;
            case TrackType.ZU:
                if (p == pZU)
                {
                    pZU = null;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Pooled objects stay in penguinsLoaded for reuse; only their state and the lane references
    /// are cleared.
    /// </summary>
    public void RemoveAllPenguins()
    {
        for (int i = 0; i < penguinsLoaded.Count; i++)
        {
            penguinsLoaded[i].SetActive(false);
            penguinsLoaded[i].GetComponent<Penguin>().ClearPenguinData();
        }
        pXL = null;
        pXR = null;
        pZD = null;
        pZU = null;
        spawnNumber = 0;
    }

    /// <summary>
    /// Calls FlyAway on every loaded penguin without touching lane references or the list.
    /// </summary>
    public void BlowUpPenguins()
    {
        for (int i = 0; i < penguinsLoaded.Count; i++)
        {
            penguinsLoaded[i].GetComponent<Penguin>().FlyAway();
        }
    }

    public void SetRandomSpawn()
    {
        int s = UnityEngine.Random.Range(0, (int)SpecialSpawnType.Num);
        currentSpecialSpawn = (SpecialSpawnType)s;
    }

    /// <summary>
    /// Called every frame while runSpecialSpawn is set; counts down the 1 s start delay before
    /// acting.
    /// </summary>
    public void RunSpecialSpawn()
    {
        delayTillSpecialStart -= Time.deltaTime;
        if (delayTillSpecialStart < 0)
        {

            switch (currentSpecialSpawn)
            {
                // All four lanes get one penguin in a single frame, IDs consecutive, then the wave
                // ends at once.
                case SpecialSpawnType.FourAtOnce:
                    spawnNumber += 1;
                    CreatePenguinAt(TrackType.XL);
                    spawnNumber += 1;
                    CreatePenguinAt(TrackType.XR);
                    spawnNumber += 1;
                    CreatePenguinAt(TrackType.ZD);
                    spawnNumber += 1;
                    CreatePenguinAt(TrackType.ZU);
                    ResetSpecial();
                    break;
                case SpecialSpawnType.DoubleRow:
                    // Spawns one penguin on the chosen X lane and one on the chosen Z lane every
                    // 0.3 s. With the counter at 3 that is six penguins over about 0.9 s after the
                    // start delay.
                    doubleRowDelay -= Time.deltaTime;
                    if (doubleRowDelay < 0)
                    {
                        spawnNumber += 1;
                        CreatePenguinAt(doubleRowTrackX);
                        spawnNumber += 1;
                        CreatePenguinAt(doubleRowTrackZ);
                        doubleRowDelay = 0.3f;
                        doubleRowCounter--;
                    }
                    if (doubleRowCounter <= 0)
                    {
                        ResetSpecial();
                    }
                    break;
                case SpecialSpawnType.Num:
                    Debug.LogWarning("should not happen");
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Picks one of XL or XR and one of ZD or ZU, each with even odds.
    /// </summary>
    public void SetDoubleRow()
    {
        doubleRowTrackX = UnityEngine.Random.Range(0, 2) == 0 ? TrackType.XL : TrackType.XR;
        doubleRowTrackZ = UnityEngine.Random.Range(0, 2) == 0 ? TrackType.ZD : TrackType.ZU;
    }

    /// <summary>
    /// Restores the start delay and pair count, picks the next wave type, and starts a new special
    /// countdown. It then clears the flag, restarts the normal interval and chooses new DoubleRow
    /// lanes, so a wave never repeats with stale counters.
    /// </summary>
    public void ResetSpecial()
    {
        delayTillSpecialStart = 1f;
        doubleRowCounter = 3;
        SetRandomSpawn();
        DifficultyManager.Instance.SetSpecialSpawnTime();
        runSpecialSpawn = false;
        spawnCounter = currentState == State.PreviewSpawning ? SpawnIntervalPreview : SpawnInterval * DifficultyManager.Instance.GetSpawnDifficulty();
        SetDoubleRow();
    }
}
