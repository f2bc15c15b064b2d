/*
 * Keeps the suit catalogue as a scene singleton. It holds which suits are unlocked, locked and
 * enabled for play, and maps each suit to a store product ID and back. Start loads the unlock and
 * enable flags from ObscuredPrefs, using keys named after each enum value, plus "e" for the enable
 * flag. It then marks ProcessProducts as initialised and replays purchases that arrived earlier.
 * UnlockType saves the flag, enables the suit, updates the lists and refreshes the store UI and
 * the displayed penguin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;

public class PenguinSuit : MonoBehaviour
{
    public static PenguinSuit instance = null;

    /// <summary>
    /// The getter first looks for a scene object named "PenguinSuit". If none exists it creates
    /// one, and that new component's Start then loads the saved state.
    /// </summary>
    public static PenguinSuit Instance
    {
        get
        {
            if (instance == null)
            {
                // find
                GameObject go = GameObject.Find("PenguinSuit");
                if (go == null)
                {
                    go = new GameObject("PenguinSuit");
                    instance = go.AddComponent<PenguinSuit>();
                }
                else
                {
                    instance = go.GetComponent<PenguinSuit>();
                }
            }
            return instance;
        }
    }

    public enum Type
    {
        Normal,
        Tux,
        Banana,
        Bee,
        Burger,
        King,
        Koala,
        Fries,
        Panda,
        Pig,
        Polar,
        Rainbow,
        Robot,
        Santa,
        Science,
        Unicorn,
        Wizard,
        Accountant,
        Taco,
        /// <summary>
        /// None is a sentinel returned by GetRandomLockedSuit when nothing is locked.
        /// </summary>
        None,
    }

    public Type currentSelectedType;
    public List<Type> unlockedSuits;
    public List<Type> lockedSuits;
    public List<Type> enabledSuits;
    public Type currentType = Type.Normal;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Normal, None and any unlisted value return an empty string.
    /// </summary>
    public string GetProductID(Type type)
    {
        switch (type)
        {
            case Type.Normal: return string.Empty;
            case Type.Tux: return "com.dralavia.wobble.tux";
            case Type.Banana: return "com.dralavia.wobble.banana";
            case Type.Bee: return "com.dralavia.wobble.bee";
            case Type.Burger: return "com.dralavia.wobble.burger";
            case Type.King: return "com.dralavia.wobble.king";
            case Type.Koala: return "com.dralavia.wobble.koala";
            case Type.Fries: return "com.dralavia.wobble.fries";
            case Type.Panda: return "com.dralavia.wobble.panda";
            case Type.Pig: return "com.dralavia.wobble.pig";
            case Type.Polar: return "com.dralavia.wobble.polar";
            case Type.Rainbow: return "com.dralavia.wobble.rainbow";
            case Type.Robot: return "com.dralavia.wobble.robot";
            case Type.Santa: return "com.dralavia.wobble.santa";
            case Type.Science: return "com.dralavia.wobble.science";
            case Type.Unicorn: return "com.dralavia.wobble.unicorn";
            case Type.Wizard: return "com.dralavia.wobble.wizard";
            case Type.Accountant: return "com.dralavia.wobble.accountant";
            case Type.Taco: return "com.dralavia.wobble.taco";
            default: return string.Empty;
        }
    }

    /// <summary>
    /// This is the reverse of GetProductID. Any unrecognised ID, including an empty one, maps to
    /// Normal.
    /// </summary>
    public Type ConvertToType(string pID)
    {
        switch (pID) 
        {
            case "com.dralavia.wobble.tux": return Type.Tux;
            case "com.dralavia.wobble.banana": return Type.Banana;
            case "com.dralavia.wobble.bee": return Type.Bee;
            case "com.dralavia.wobble.burger": return Type.Burger;
            case "com.dralavia.wobble.king": return Type.King;
            case "com.dralavia.wobble.koala": return Type.Koala;
            case "com.dralavia.wobble.fries": return Type.Fries;
            case "com.dralavia.wobble.panda": return Type.Panda;
            case "com.dralavia.wobble.pig": return Type.Pig;
            case "com.dralavia.wobble.polar": return Type.Polar;
            case "com.dralavia.wobble.rainbow": return Type.Rainbow;
            case "com.dralavia.wobble.robot": return Type.Robot;
            case "com.dralavia.wobble.santa": return Type.Santa;
            case "com.dralavia.wobble.science": return Type.Science;
            case "com.dralavia.wobble.unicorn": return Type.Unicorn;
            case "com.dralavia.wobble.wizard": return Type.Wizard;
            case "com.dralavia.wobble.accountant": return Type.Accountant;
            case "com.dralavia.wobble.taco": return Type.Taco;
            default: return Type.Normal;
        }
    }

    void Start ()
    {
        unlockedSuits = new List<Type>();
        enabledSuits = new List<Type>();

        // Writing 1 here stores an unlock flag for the default suit on a first run.
        if (GameManager.Instance.IsFirstTimePlaying())
        {
            ObscuredPrefs.SetInt(Type.Normal.ToString(), 1);
        }

        // This loop covers every enum value, including None. Except for Normal, a missing key
        // reads as 0 and the suit is treated as locked.
        foreach (Type type in System.Enum.GetValues(typeof(Type)))
        {
            int savedUnlock = -1;
            if (type == Type.Normal)
            {
                // Normal defaults to 1 and is added to unlockedSuits before the saved value is
                // checked.
                savedUnlock = ObscuredPrefs.GetInt(type.ToString(), 1);
                unlockedSuits.Add(type);
            }
            else
            {
                savedUnlock = ObscuredPrefs.GetInt(type.ToString(), 0);
            }

            if (savedUnlock == 0)
            {
                lockedSuits.Add(type);
            }
            else
            {
                unlockedSuits.Add(type);
            }
        }

        //Are they enabled (for play)
        foreach (Type type in System.Enum.GetValues(typeof(Type)))
        {
            // A missing enable key reads as 0, so a suit is enabled only where 1 was saved.
            int savedEnable = ObscuredPrefs.GetInt(type.ToString() + "e", 0);

            if (savedEnable == 1)
            {
                enabledSuits.Add(type);
            }
        }

        // GameInit must be set before the replay: from then on, ProcessProducts unlocks new
        // purchases directly instead of queueing them.
        ProcessProducts.Instance.GameInit = true;
        ProcessProducts.Instance.LoadBoughtProducts();
    }

    public bool IsEnabledType(Type t)
    {
        return enabledSuits.Contains(t);
    }

    public void EnableType(Type t)
    {
        if (enabledSuits.Contains(t) == false)
        {
            enabledSuits.Add(t);
        }

        ObscuredPrefs.SetInt(t.ToString() + "e", 1);
    }

    public void DisableType(Type t)
    {
        enabledSuits.Remove(t);

        ObscuredPrefs.SetInt(t.ToString() + "e", 0);
    }

    /// <summary>
    /// This returns true if the suit was already unlocked and false if it was newly unlocked. The
    /// saved flag and the store UI update happen in both cases. Only a new unlock enables the suit,
    /// moves it out of lockedSuits and refreshes the displayed penguin.
    /// </summary>
    public bool UnlockType(Type t)
    {
        ObscuredPrefs.SetInt(t.ToString(), 1);

            GameUI.Instance.UpdateIAP();

        if (unlockedSuits.Contains(t))
        {
            return true;
        }

        EnableType(t);
        unlockedSuits.Add(t);
        lockedSuits.Remove(t);

                GameUI.Instance.camItemHandle.UpdateCurrentDisplayPenguin();

        return false;
    }

    public bool IsUnlocked(Type t)
    {
        if (unlockedSuits.Contains(t))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// If no suit is enabled, this falls back to Normal.
    /// </summary>
    public Type GetRandomUnlockedSuit()
    {
        if (enabledSuits.Count == 0)
        {
            return PenguinSuit.Type.Normal;
        }

        int random = Random.Range(0, enabledSuits.Count);
        return enabledSuits[random];
    }

    /// <summary>
    /// If every suit is unlocked, this returns None, which callers must handle as "nothing left".
    /// </summary>
    public Type GetRandomLockedSuit()
    {
        if (lockedSuits.Count == 0)
        {
            return PenguinSuit.Type.None;
        }

        int random = Random.Range(0, lockedSuits.Count);
        return lockedSuits[random];
    }

}
