/*
 * Builds the quests popup. After one frame, so that the scroll view's panel has its size, it works
 * out a shared item width, fills the daily grid with unfinished missions and the fixed grid with
 * the next unearned achievement of six series, then repositions the table at the next frame and
 * again half a second later. Daily progress is stored as a 0 to 1 fraction and scaled to a whole
 * count; achievement progress comes from a player counter chosen by the series prefix.
 */
using System.Collections;
using System.Linq;
using com.zaltelio.standards;
using static Game.Backend.DataModels.AchievementsData;
using static Game.Backend.DataModels.GeneralData;
using UnityEngine;

public class PopupQuests : MonoBehaviour, IClosable
{
    [SerializeField] private GameObject _questPrefab;
    [SerializeField] private UIScrollView _scrollView;
    [SerializeField] private UITable _table;
    [SerializeField] private UIGrid _gridDaily;
    [SerializeField] private UIGrid _gridFixed;

    private int _itemsWidth;

    private void OnEnable()
    {
        _table.Reposition();
    }

    private IEnumerator Start()
    {
        _scrollView.ResetPosition();

        // The panel width is read only after this frame; for example, a panel 526 wide gives items
        // 500 wide.
        yield return new WaitForEndOfFrame();

        _itemsWidth = Mathf.FloorToInt(_scrollView.panel.width - 26f);

        PopulateDailyQuests(_gridDaily);
        // Items are appended to the fixed grid in this order; each prefix matches by StartsWith,
        // so any achievement code beginning with it belongs to that series.
        PopulateFixedQuests(_gridFixed, "win");
        PopulateFixedQuests(_gridFixed, "battle");
        PopulateFixedQuests(_gridFixed, "forge");
        PopulateFixedQuests(_gridFixed, "hire");
        PopulateFixedQuests(_gridFixed, "reach_level");
        PopulateFixedQuests(_gridFixed, "unlock_forge");

        yield return new WaitForEndOfFrame();

        // The table is repositioned once the items exist and again after half a second, when the
        // grids have settled their sizes.
        _table.Reposition();
        yield return new WaitForSeconds(0.5f);
        _table.repositionNow = true;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)
            && !LocalGameData.GeneralData.FirstPlay)
        {
            ClosePopup();
        }
    }

    public void ClosePopup()
    {
        Modals.ClosePopup(gameObject);
    }

    private void PopulateDailyQuests(UIGrid grid)
    {
        var missions = LocalGameData.GeneralData.Missions;

        // With no missions, the daily grid is not set up either.
        if (missions == null) return;

        for (int i = 0; i < missions.Length; i++)
        {
            // Missions at progress 1 or more count as done and are not listed.
            if(missions[i].Progress < 1)
            {
                var maxProgress = GetMaxProgress(missions[i].Type);
                // For example, Progress 0.67 on battle3 gives floor(0.67 × 3) = 2, shown as 2/3;
                // an unmapped type gets a maximum of 0 and a progress of 0.
                var intProgress = Mathf.FloorToInt(missions[i].Progress * maxProgress);

                CreateQuestItem(grid, missions[i].Type, intProgress, maxProgress, missions[i].Parameter,
                    missions[i].Gold, missions[i].Diamond, missions[i].HeroExp, true);
            }
        }
        
        SetupGrid(grid);
    }

    private void PopulateFixedQuests(UIGrid grid, string shortCode)
    {
        var achievements = LocalGameData.AchievementsData.Achievements
            .Where(x => x.ShortCode.StartsWith(shortCode)).ToArray();
        
        for (int i = 0; i < achievements.Length; i++)
        {
            // The first non completed achievements from a series.
            if (!achievements[i].HasEarned)
            {
                // Progress is the series-wide counter from GetCurrentProgress, not a value stored
                // on the achievement.
                CreateQuestItem(grid, achievements[i].AchievementName, GetCurrentProgress(shortCode), 
                    achievements[i].MaxProgress, 0, achievements[i].Gold, achievements[i].Diamond, 
                    achievements[i].HeroExp, false, i, achievements.Length);
                break;
            }
        }
        
        SetupGrid(grid);
    }

    private void CreateQuestItem(UIGrid grid, string desc, float progress, int maxProgress, int parameter, int gold, int
        diamond, int heroExp, bool isDailyMission, int currentSeries  = 0, int totalSeries= 0)
    {
        var questItem = NGUITools.AddChild(grid.gameObject, _questPrefab).GetComponent<QuestItem>();
        questItem.GetComponent<UIWidget>().width = _itemsWidth;
        questItem.Init(desc, progress, maxProgress, parameter, LocalGameData.CurrencyData.GetCalculatedBonus(gold), LocalGameData.CurrencyData.GetCalculatedBonus(diamond), 
            LocalGameData.CurrencyData.GetCalculatedBonus(heroExp), isDailyMission, currentSeries, totalSeries);
    }

    private void SetupGrid(UIGrid grid)
    {
        // Cell height follows the width; for example, 500 / 2.3 = 217.39 floors to 217. It is
        // recomputed after every series added to the same grid.
        grid.cellHeight = Mathf.FloorToInt(_itemsWidth / 2.3f);
        grid.Reposition();
    }
    
    private int GetMaxProgress(string s)
    {
        switch (s)
        {
            case "completeRewards":
                return LocalGameData.GeneralData.RewardsResources.Length;
            case "battle3":
            case "battle3faction":
            case "useHero3":
                return 3;
            case "battle5":
            case "battle5faction":
            case "useHero5":
                return 5;
            default:
                return 0;
        }
    }

    private int GetCurrentProgress(string s)
    {
        switch (s)
        {
            case "forge":
                return LocalGameData.BlacksmithData.ForgeCount;

            case "hire":
                // Does not account for base heroes.
                return LocalGameData.HeroData.AllHeroes.Length - 6;

            case "reach_level":
                return LocalGameData.RankingData.Ranking;

            case "unlock_forge":
                // The count of unlocked forges is reduced by one; for example, 3 unlocked gives 2.
                return LocalGameData.BlacksmithData.ForgeList.Count(x => x.IsUnlocked) - 1;

            case "win":
                return LocalGameData.RankingData.MatchesWon;

            case "battle":
                return LocalGameData.RankingData.PlayerBattles;

            default:
                return 0;
        }
    }
}
