// Stand-in for NGUI's Localization: a key to text table with one column per language.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The localization table: each key maps to its texts, one per language; the first language is the one in use.
/// <see cref="Get"/> gives its text, or the key itself when there is none. The game never loads a table here;
/// a test calls <see cref="Set"/>. The table is emptied by EngineHost.Reset.
/// </summary>
public static class Localization
{
    static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();

    static Localization()
    {
        EngineHost.Resetting += () => mDictionary = new Dictionary<string, string[]>();
    }

    public static Dictionary<string, string[]> dictionary
    {
        get { return mDictionary; }
        set { mDictionary = value ?? new Dictionary<string, string[]>(); }
    }

    public static void Set(string key, string value)
    {
        string[] texts;
        if (!mDictionary.TryGetValue(key, out texts) || texts.Length == 0)
        {
            texts = new string[1];
        }
        texts[0] = value;
        mDictionary[key] = texts;
    }

    public static string Get(string key, bool warnIfMissing = true)
    {
        string[] texts;
        if (key != null && mDictionary.TryGetValue(key, out texts) && texts.Length > 0 && texts[0] != null)
        {
            return texts[0];
        }
        return key;
    }
}
