// Stand-in for NGUI's Localization: a key to text table with one column per language.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The localization table: each key maps to its texts, one per language in the order of
/// <see cref="knownLanguages"/>. <see cref="Get"/> gives the text in the current language, or the key itself
/// when there is none. The game never loads a table here; a test or the example calls <see cref="Load"/>
/// (or <see cref="Set"/>). The table is emptied by EngineHost.Reset.
/// </summary>
public static class Localization
{
    static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
    static string[] mLanguages = new string[0];
    static int mLanguageIndex = 0;

    static Localization()
    {
        EngineHost.Resetting += () =>
        {
            mDictionary = new Dictionary<string, string[]>();
            mLanguages = new string[0];
            mLanguageIndex = 0;
        };
    }

    public static Dictionary<string, string[]> dictionary
    {
        get { return mDictionary; }
        set { mDictionary = value ?? new Dictionary<string, string[]>(); }
    }

    public static string[] knownLanguages
    {
        get { return mLanguages; }
    }

    public static string language
    {
        get { return mLanguageIndex < mLanguages.Length ? mLanguages[mLanguageIndex] : null; }
        set
        {
            int i = Array.IndexOf(mLanguages, value);
            if (i >= 0)
            {
                mLanguageIndex = i;
            }
        }
    }

    /// <summary>
    /// Loads a table. A "KEY" row, if any, names the languages (as the header of NGUI's CSV does); the first
    /// language becomes current.
    /// </summary>
    public static void Load(Dictionary<string, string[]> table)
    {
        mDictionary = new Dictionary<string, string[]>(table);
        string[] names;
        mLanguages = mDictionary.Remove("KEY", out names) ? names : new string[0];
        mLanguageIndex = 0;
    }

    public static void Set(string key, string value)
    {
        string[] texts;
        mDictionary.TryGetValue(key, out texts);
        texts = texts ?? new string[0];
        if (texts.Length <= mLanguageIndex)
        {
            Array.Resize(ref texts, Math.Max(mLanguages.Length, mLanguageIndex + 1));
        }
        texts[mLanguageIndex] = value;
        mDictionary[key] = texts;
    }

    public static string Get(string key, bool warnIfMissing = true)
    {
        string[] texts;
        if (key != null && mDictionary.TryGetValue(key, out texts) && mLanguageIndex < texts.Length
            && texts[mLanguageIndex] != null)
        {
            return texts[mLanguageIndex];
        }
        return key;
    }

    public static bool Exists(string key)
    {
        return key != null && mDictionary.ContainsKey(key);
    }
}
