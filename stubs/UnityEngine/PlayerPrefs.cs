// Stand-in for Unity's PlayerPrefs (UnityEngine): device settings kept in memory (cleared by EngineHost.Reset).
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>Saved settings: int, float and string values by key, kept in memory.</summary>
public static class PlayerPrefs
{
    static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();

    static T Get<T>(string key, T defaultValue) => sValues.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

    public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
    public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    public static void SetInt(string key, int value) => sValues[key] = value;
    public static void SetFloat(string key, float value) => sValues[key] = value;
    public static void SetString(string key, string value) => sValues[key] = value ?? "";
    public static void DeleteAll() => sValues.Clear();
}
