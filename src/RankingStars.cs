/*
 * Shows the star row for the current rank tier. Only that tier's group is active, stars up to the
 * player's position in the tier are full, and the newest star gets a punch animation.
 */
using UnityEngine;

public class RankingStars : MonoBehaviour
{
    [SerializeField]
    private GameObject[] starsGroup;                  

    [SerializeField]
    private string _fullStarSpriteName = "star_full"; 

    [SerializeField]
    private string _emptyStarSpriteName = "star_empty";

    public void ShowStars(int groupIndex, int diff, int tier, bool isLastRank, bool hasLostStars)
    {
        foreach (var group in starsGroup)
            group.SetActive(false);

        starsGroup[groupIndex].SetActive(true);

        // Position within the current rank, e.g. diff 13 with tier 4 gives 1, so stars 0 and 1 are
        // full. A negative diff (0 stars, diff -1) gives a negative remainder, and the method
        // returns before touching any sprite.
        int starsRealoaded = diff % tier;

        if (starsRealoaded < 0)
            return;

        Transform starsTransform = starsGroup[groupIndex].transform;
        if (!hasLostStars)
            iTween.PunchScale(starsTransform.GetChild(starsRealoaded).gameObject, iTween.Hash(
                   "amount", new Vector3(1.5f, 1.5f, 1.5f),
                   "time", 0.5f,
                   "delay", 0.25f));

        // if is last rank, all stars are full
        if (isLastRank)
        {
            foreach (var star in starsTransform.GetComponentsInChildren<UISprite>())
            {
                star.spriteName = _fullStarSpriteName;
                iTween.PunchScale(star.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.5f);
            }
            return;
        }

        for (int i = 0; i < starsTransform.childCount; i++)
            starsTransform.GetChild(i).GetComponent<UISprite>().spriteName = (i <= starsRealoaded) ? _fullStarSpriteName : _emptyStarSpriteName;
    }
}
