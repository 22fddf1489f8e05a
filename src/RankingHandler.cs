/*
 * Turns the player's saved star count into a rank from 1 to 50 and displays it. OnEnable reads the
 * stars, and SetRank picks a tier from cumulative thresholds. CalculateRank then derives the rank,
 * unlocks rank achievements, submits the rank as a score and activates one badge object. It also
 * passes the position within the tier to a RankingStars component on the same object, when one is
 * present. The thresholds are built once and reused on later enables.
 */
using UnityEngine;
using com.zaltelio.standards;

public class RankingHandler : MonoBehaviour {
    [SerializeField] private GameObject[] ranks;
    [SerializeField] private UILabel rankLabel;

    int stars;
    int rank;
    private int[] starsThreshold;
    bool hasLostStars = false;

    private void OnEnable()
    {     
        // The stored rank is overwritten, because every branch of SetRank ends in CalculateRank,
        // which recomputes rank from stars.
        rank = LocalGameData.RankingData.Ranking;
        stars = LocalGameData.RankingData.Stars;

        if (starsThreshold == null)
            InitArray();

        SetRank();
    }

    void InitArray()
    {
        // starting stars per tier
        starsThreshold = new int[5];
        starsThreshold[0] = 27;             // rank 1 - 9
        starsThreshold[1] = starsThreshold[0] + 40;    // rank 10 - 19
        starsThreshold[2] = starsThreshold[1] + 50;    // rank 20 - 29
        starsThreshold[3] = starsThreshold[2] + 60;    // rank 30 - 39
        starsThreshold[4] = starsThreshold[3] + 70;    // rank 40 - 50

    }

    void SetRank()
    {
        // ensures highest star value
        if (stars > starsThreshold[4])
            stars = starsThreshold[4] + 1;

        if (stars <= starsThreshold[0])                     // tier rooky
            CalculateRank(1, 0, 3, 0);
        else if (stars <= starsThreshold[1])                // tier yellow
            CalculateRank(10, starsThreshold[0], 4, 1);
        else if (stars <= starsThreshold[2])                // tier red
            CalculateRank(20, starsThreshold[1], 5, 2);
        else if (stars <= starsThreshold[3])                // tier green
            CalculateRank(30, starsThreshold[2], 6, 3);
        else if (stars <= starsThreshold[4])                // tier purple
            CalculateRank(40, starsThreshold[3], 7, 4);
        else                                                // tier blue
            CalculateRank(50, starsThreshold[4], 7, 4);
    }

    void CalculateRank(int startRank, int previousThreshold, int starsTier, int starsGroup)
    {
        // diff is the zero-based star index inside the tier, and integer division by starsTier
        // gives the ranks gained. For example, 40 stars fall in the second tier: diff = 40 - 28 =
        // 12, 12 / 4 = 3, rank 13. With 0 stars diff is -1, which divides to 0 and gives rank 1.
        var diff = stars - (previousThreshold + 1);

        rank = startRank + Mathf.CeilToInt(diff / starsTier);

        // Achievements
        if (rank >= 50)
            GamePlatform.UnlockAchievement(BatlURL.achievementRank50);
        else if (rank >= 40)
            GamePlatform.UnlockAchievement(BatlURL.achievementRank40);
        else if (rank >= 30)
            GamePlatform.UnlockAchievement(BatlURL.achievementRank30);
        else if (rank >= 20)
            GamePlatform.UnlockAchievement(BatlURL.achievementRank20);
        else if (rank >= 10)
            GamePlatform.UnlockAchievement(BatlURL.achievementRank10);

        GamePlatform.SubmitScore("LEADERBOARD_ID_PLACEHOLDER", rank);

        foreach (var gObj in ranks)
            gObj.SetActive(false);

        int lastBadgeIndex = 9; // sets limit as bolt 5
        // Each badge covers five ranks by integer division: rank 13 shows badge 2, while ranks 45
        // to 50 all land on badge 9, which also counts as the last rank for the stars display.
        int badgeIndex = Mathf.Clamp(Mathf.CeilToInt(rank / 5), 0 ,lastBadgeIndex);

        ranks[badgeIndex].SetActive(true);
        rankLabel.text = rank.ToString();

        RankingStars rankingstars = gameObject.GetComponent<RankingStars>();
        if (rankingstars)
            rankingstars.ShowStars(starsGroup, diff, starsTier, badgeIndex >= lastBadgeIndex, hasLostStars);
    }

    void DeactivateGameObject()
    {
        gameObject.SetActive(false);
    }
}
