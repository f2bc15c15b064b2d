// Stand-in for Anti-Cheat Toolkit's ObscuredInt, ObscuredFloat, ObscuredBool, ObscuredString and ObscuredPrefs (stub; plain values, nothing encrypted; not the toolkit's code).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        /// <summary>
        /// The value is kept as a plain int, so changes made to it in memory go unnoticed in this
        /// stub, whereas the toolkit keeps it encrypted and can report such changes.
        /// </summary>
        [SerializeField] int value;
        ObscuredInt(int v) { value = v; }
        public static implicit operator ObscuredInt(int v) => new ObscuredInt(v);
        public static implicit operator int(ObscuredInt v) => v.value;
        public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt(v.value + 1);
        public static ObscuredInt operator --(ObscuredInt v) => new ObscuredInt(v.value - 1);
        public static bool operator ==(ObscuredInt a, ObscuredInt b) => a.value == b.value;
        public static bool operator !=(ObscuredInt a, ObscuredInt b) => a.value != b.value;
        public int GetDecrypted() => value;
        public bool Equals(ObscuredInt other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredInt o ? Equals(o) : obj is int i && i == value;
        public override int GetHashCode() => value.GetHashCode();
        public int CompareTo(ObscuredInt other) => value.CompareTo(other.value);
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>, IComparable<ObscuredFloat>
    {
        [SerializeField] float value;
        ObscuredFloat(float v) { value = v; }
        public static implicit operator ObscuredFloat(float v) => new ObscuredFloat(v);
        public static implicit operator float(ObscuredFloat v) => v.value;
        public static ObscuredFloat operator ++(ObscuredFloat v) => new ObscuredFloat(v.value + 1);
        public static ObscuredFloat operator --(ObscuredFloat v) => new ObscuredFloat(v.value - 1);
        public static bool operator ==(ObscuredFloat a, ObscuredFloat b) => a.value == b.value;
        public static bool operator !=(ObscuredFloat a, ObscuredFloat b) => a.value != b.value;
        public float GetDecrypted() => value;
        public bool Equals(ObscuredFloat other) => value.Equals(other.value);
        public override bool Equals(object obj) => obj is ObscuredFloat o ? Equals(o) : obj is float f && f.Equals(value);
        public override int GetHashCode() => value.GetHashCode();
        public int CompareTo(ObscuredFloat other) => value.CompareTo(other.value);
        public override string ToString() => value.ToString();
        public string ToString(string format) => value.ToString(format);
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        [SerializeField] bool value;
        ObscuredBool(bool v) { value = v; }
        public static implicit operator ObscuredBool(bool v) => new ObscuredBool(v);
        public static implicit operator bool(ObscuredBool v) => v.value;
        public static bool operator ==(ObscuredBool a, ObscuredBool b) => a.value == b.value;
        public static bool operator !=(ObscuredBool a, ObscuredBool b) => a.value != b.value;
        public bool GetDecrypted() => value;
        public bool Equals(ObscuredBool other) => value == other.value;
        public override bool Equals(object obj) => obj is ObscuredBool o ? Equals(o) : obj is bool b && b == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        [SerializeField] string value = "";
        public ObscuredString() { }
        ObscuredString(string v) { value = v; }
        public static implicit operator ObscuredString(string v) => v == null ? null : new ObscuredString(v);
        public static implicit operator string(ObscuredString v) => v?.value;
        public int Length => value.Length;
        public string GetDecrypted() => value;
        public bool Equals(ObscuredString other) => other is object && other.value == value;
        public override bool Equals(object obj) => obj is ObscuredString o ? Equals(o) : obj is string s && s == value;
        public override int GetHashCode() => value.GetHashCode();
        public override string ToString() => value;
    }

    // Keeps its values in PlayerPrefs under the same keys (plain, not encrypted).
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);
        public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
        public static float GetFloat(string key, float defaultValue = 0) => PlayerPrefs.GetFloat(key, defaultValue);
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);
        /// <summary>
        /// A bool is saved as the plain int 1 or 0 under its key, so PlayerPrefs.GetInt on that key
        /// reads it back; the toolkit's ObscuredPrefs stores its own encrypted form instead.
        /// </summary>
        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
        public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(key);
        public static void DeleteAll() => PlayerPrefs.DeleteAll();
        public static void Save() => PlayerPrefs.Save();
    }
}
