// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt, ObscuredBool and ObscuredPrefs:
// plain values (no encryption), prefs kept through PlayerPrefs (bool as 0/1).
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        [SerializeField] int value;

        public static implicit operator ObscuredInt(int v) => new ObscuredInt { value = v };
        public static implicit operator int(ObscuredInt o) => o.value;
        public override string ToString() => value.ToString();
    }

    [Serializable]
    public struct ObscuredBool
    {
        [SerializeField] bool value;

        public static implicit operator ObscuredBool(bool v) => new ObscuredBool { value = v };
        public static implicit operator bool(ObscuredBool o) => o.value;
        public override string ToString() => value.ToString();
    }

    /// <summary>
    /// ObscuredPrefs here has only int, bool and string members plus HasKey and Save, while the
    /// toolkit's class also offers floats, other types and DeleteKey.
    /// </summary>
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
        public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);
        public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);
        public static bool GetBool(string key, bool defaultValue = false) => PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        public static void SetString(string key, string value) => PlayerPrefs.SetString(key, value);
        public static string GetString(string key, string defaultValue = "") => PlayerPrefs.GetString(key, defaultValue);
        public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
        public static void Save() => PlayerPrefs.Save();
    }
}
