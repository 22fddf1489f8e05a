/*
 * Keeps device-local settings in PlayerPrefs through static properties, each tied to one fixed
 * key, with getters falling back to a default when the key is absent. Private helpers at the
 * bottom store what PlayerPrefs cannot hold directly: booleans as 0/1 ints, dates as
 * invariant-culture tick strings, and int lists as comma-joined strings. Setters write straight
 * through to PlayerPrefs; no property caches a value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Device-local settings kept in PlayerPrefs: every setter saves, every getter reads the saved value
/// or its default. Lists are stored as comma strings, dates as ticks.
/// </summary>
public static class LocalSaveData
{
    /// <summary>
    /// Settings and store, news, forge and reward bookkeeping.
    /// </summary>
    public static class LocalData
    {
        // Four forges, each with a notification id; -1 means none.
        private const int ForgeCount = 4;

        #region Properties

        public static string NewsDescription
        {
            get { return PlayerPrefs.GetString("NewsDescription", ""); }
            set { PlayerPrefs.SetString("NewsDescription", value); }
        }

        public static DateTime NewsDate
        {
            // Reads DateTime.MinValue until a date has been saved under this key.
            get { return GetDate("NewsDate"); }
            set { SetDate("NewsDate", value); }
        }

        public static List<int> NewCardsID
        {
            // Each read builds a new list, so adding to the returned list saves nothing; assign
            // the list back to store it.
            get { return GetInts("NewCardsID").ToList(); }
            set { SetInts("NewCardsID", value); }
        }

        public static int[] ForgeNotificationIDs
        {
            get
            {
                var ids = GetInts("ForgeNotificationIDs");
                // Pads with -1 up to ForgeCount, so a stored "5,7" reads as [5, 7, -1, -1]; a
                // longer stored list is returned whole, because Math.Max keeps the pad count at
                // zero.
                return ids.Concat(Enumerable.Repeat(-1, Math.Max(0, ForgeCount - ids.Length))).ToArray();
            }
            set { SetInts("ForgeNotificationIDs", value); }
        }

        /// <summary>
        /// "English", "Portuguese-BR", "Espanol-ES" or "Russian" (see PopupNews).
        /// </summary>
        public static string ChosenLanguage
        {
            get { return PlayerPrefs.GetString("ChosenLanguage", "English"); }
            set { PlayerPrefs.SetString("ChosenLanguage", value); }
        }

        public static float MusicVolume
        {
            get { return PlayerPrefs.GetFloat("MusicVolume", 1f); }
            set { PlayerPrefs.SetFloat("MusicVolume", value); }
        }

        public static float SfxVolume
        {
            get { return PlayerPrefs.GetFloat("SfxVolume", 1f); }
            set { PlayerPrefs.SetFloat("SfxVolume", value); }
        }

        /// <summary>
        /// Set when a promo pack is rolled, cleared once the store has been opened.
        /// </summary>
        public static bool CanShowPromoAlert
        {
            get { return GetBool("CanShowPromoAlert", false); }
            set { SetBool("CanShowPromoAlert", value); }
        }

        /// <summary>
        /// One-time flag of the win-streak feedback: true until it has been shown.
        /// </summary>
        public static bool CanShowFeedback
        {
            // Defaults to true, so a device that has never saved the flag still shows the
            // feedback.
            get { return GetBool("CanShowFeedback", true); }
            set { SetBool("CanShowFeedback", value); }
        }

        public static DateTime ComboGeneratedTime
        {
            get { return GetDate("ComboGeneratedTime"); }
            set { SetDate("ComboGeneratedTime", value); }
        }

        public static int ComboPack
        {
            get { return PlayerPrefs.GetInt("ComboPack", 0); }
            set { PlayerPrefs.SetInt("ComboPack", value); }
        }

        public static bool IsComboPackAvailable
        {
            get { return GetBool("IsComboPackAvailable", false); }
            set { SetBool("IsComboPackAvailable", value); }
        }

        public static DateTime VideoRewardTime
        {
            get { return GetDate("VideoRewardTime"); }
            set { SetDate("VideoRewardTime", value); }
        }

        #endregion

        public static void ClearNewCards()
        {
            // Saves an empty string, which GetInts reads back as an empty list.
            NewCardsID = new List<int>();
        }
    }

    /// <summary>
    /// Tutorial switches of this device.
    /// </summary>
    public static class TutorialData
    {
        public static bool IsTestTutorialActive
        {
            get { return GetBool("IsTestTutorialActive", false); }
            set { SetBool("IsTestTutorialActive", value); }
        }
    }

    #region Helpers

    private static bool GetBool(string key, bool defaultValue)
    {
        // Any stored int other than 1 reads as false.
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    private static DateTime GetDate(string key)
    {
        long ticks;
        // Parsing with the invariant culture matches SetDate, so the ticks round-trip on any
        // device locale. An empty or unparsable string gives DateTime.MinValue, and the Kind is
        // not stored, so a read date always has DateTimeKind.Unspecified.
        return long.TryParse(PlayerPrefs.GetString(key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks)
            ? new DateTime(ticks) : DateTime.MinValue;
    }

    private static void SetDate(string key, DateTime value)
    {
        PlayerPrefs.SetString(key, value.Ticks.ToString(CultureInfo.InvariantCulture));
    }

    private static int[] GetInts(string key)
    {
        // RemoveEmptyEntries makes a missing key or "" yield an empty array, and skips doubled
        // commas; a non-numeric entry makes int.Parse throw.
        return PlayerPrefs.GetString(key, "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
            .Select(x => int.Parse(x, CultureInfo.InvariantCulture)).ToArray();
    }

    private static void SetInts(string key, IEnumerable<int> values)
    {
        // A null list is saved as an empty string, so it reads back as empty rather than failing.
        PlayerPrefs.SetString(key, string.Join(",", (values ?? Enumerable.Empty<int>()).Select(x => x.ToString(CultureInfo.InvariantCulture))));
    }

    #endregion
}
