/*
 * Loads hero and card prefabs from the Resources folders "Heroes" and "Cards" on first request.
 * Each loaded prefab is keyed by the ID on its component, and later calls return the same
 * dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.zaltelio.standards;

public class CachedResources : Singleton<CachedResources>
{
    #region Main Fields

    /// <summary>
    /// The returned dictionaries are these fields themselves, so a change made by a caller is seen
    /// by every later caller.
    /// </summary>
    private Dictionary<int, HeroStats> mCachedHeroStatsList = new Dictionary<int, HeroStats>();
    private Dictionary<int, CardModel> mCachedCardsList = new Dictionary<int, CardModel>();

    #endregion

    #region Public Methods

    public static Dictionary<int, HeroStats> GetCachedHeroes()
    {
        return Instance.GetHeroes();
    }

    public static Dictionary<int, CardModel> GetCachedCards()
    {
        return Instance.GetCards();
    }

    #endregion

    #region Core Methods

    private Dictionary<int, HeroStats> GetHeroes()
    {
        // Loading is triggered only by an empty cache; a folder that yields nothing is loaded
        // again on the next call.
        if (mCachedHeroStatsList.Count <= 0)
        {
            // Sorting by name length and then by name puts "Hero9" before "Hero10".
            List<GameObject> resources = Resources.LoadAll("Heroes", typeof(GameObject)).Cast<GameObject>().OrderBy(x => x.name.Length).ThenBy(x => x.name).ToList();

            for (int i = 0; i < resources.Count; i++)
            {
                HeroStats temp = resources[i].GetComponent<HeroStats>();
                // Every hero prefab must carry a HeroStats with a unique heroID; Add throws on a
                // repeated key.
                mCachedHeroStatsList.Add(temp.heroID, temp);
            }
        }

        return mCachedHeroStatsList;
    }

    private Dictionary<int, CardModel> GetCards()
    {
        if (mCachedCardsList.Count <= 0)
        {
            var resources = Resources.LoadAll("Cards", typeof(GameObject)).Cast<GameObject>().OrderBy(x => x.name.Length).ThenBy(x => x.name).ToList();

            for (int i = 0; i < resources.Count; i++)
            {
                var result = resources[i].GetComponent<CardModel>();

                // Prefabs without a CardModel are skipped, and on a repeated CardID the first in
                // sort order is kept.
                if (result != null && !mCachedCardsList.ContainsKey(result.CardID))
                {
                    mCachedCardsList.Add(result.CardID, result);
                }
            }
        }

        return mCachedCardsList;
    }

    #endregion
}
