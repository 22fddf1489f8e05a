using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Game.Backend.DataModels.AchievementsData;
using static Game.Backend.DataModels.GeneralData;
using UnityEngine;

/// <summary>
/// Popup that shows a single just-completed quest, daily mission or series achievement, and hides
/// itself once every shown item has been clicked away.
/// </summary>
public class PopupAchievements : MonoBehaviour
{
    [SerializeField] private GameObject _questPrefab;
    [SerializeField] private UIWidget _containerWidget;
    [SerializeField] private UIGrid _grid;

    /// <summary>
    /// Shows the popup based on the short code of the sent quest.
    /// </summary>
    /// <param name="shortCode"></param>
    /// <param name="isDailyMission"></param>
    public void ShowPopup(string shortCode, bool isDailyMission)
    {
        // Check if it is a daily mission.
        if (isDailyMission)
        {
            // First throws if no mission has this type, so the short code must match a mission
            // currently held in LocalGameData.
            var m = LocalGameData.GeneralData.Missions.First(x => x.Type.Equals(shortCode));
            // Progress and max are both the max value, so the item always renders as complete with
            // a full bar.
            var intMP = GetMaxProgress(m.Type);
            
            // Daily missions have no series, so the star arguments keep their default of zero.
            StartCoroutine(CreateQuestItem(m.Type, intMP, intMP,
                m.Parameter, m.Gold, m.Diamond, m.HeroExp, true));
            return;
        }
        
        // Keep only the start of the short code so we get all achievements in the same series.
        var abbreviatedShortCode = shortCode.Remove(3);
        // Get all achievements in the same series.
        var achievements = LocalGameData.AchievementsData.Achievements
            .Where(x => x.ShortCode.StartsWith(abbreviatedShortCode)).ToArray();
        
        for (var i = 0; i < achievements.Length; i++)
        {
            // The index within the filtered series drives the star count, so the array order must
            // be the series order.
            if (!achievements[i].ShortCode.Equals(shortCode)) continue;

            StartCoroutine(CreateQuestItem(achievements[i].AchievementName,
                achievements[i].MaxProgress, achievements[i].MaxProgress, 0,
                achievements[i].Gold, achievements[i].Diamond, achievements[i].HeroExp, false, i, achievements.Length));
            break;
        }
    }
    
    /// <summary>
    /// Creates a quest item with all its necessary data.
    /// </summary>
    /// <param name="desc"></param>
    /// <param name="progress"></param>
    /// <param name="maxProgress"></param>
    /// <param name="parameter"></param>
    /// <param name="gold"></param>
    /// <param name="diamond"></param>
    /// <param name="heroExp"></param>
    /// <param name="isDailyMission"></param>
    /// <param name="currentSeries"></param>
    /// <param name="totalSeries"></param>
    /// <returns></returns>
    private IEnumerator CreateQuestItem(string desc, float progress, int maxProgress,  int parameter, int gold, int
        diamond, int heroExp, bool isDailyMission, int currentSeries  = 0, int totalSeries= 0)
    {
        // Staggers items by 0.1s per existing child, e.g. a third item waits 0.2s, so simultaneous
        // completions appear one after another.
        yield return new WaitForSeconds(0.1f * _grid.GetChildList().Count);
        
        var questItem = NGUITools.AddChild(_grid.gameObject, _questPrefab).GetComponent<QuestItem>();
        // Leaves a 50 unit margin inside the container width.
        questItem.GetComponent<UIWidget>().width = _containerWidget.width - 50;
        questItem.Init(desc, progress, maxProgress, parameter, LocalGameData.CurrencyData.GetCalculatedBonus(gold), LocalGameData.CurrencyData.GetCalculatedBonus(diamond), 
            LocalGameData.CurrencyData.GetCalculatedBonus(heroExp), isDailyMission, currentSeries, totalSeries, true);
        questItem.onClick = HideQuest;
        _grid.Reposition();
    }
    
    /// <summary>
    /// Gets the maximum progress for the daily missions. 
    /// </summary>
    /// <param name="s"></param>
    /// <returns></returns>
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
    
    /// <summary>
    /// Hides the quest when it is clicked.
    /// </summary>
    /// <param name="go"></param>
    private void HideQuest(GameObject go)
    {
        go.SetActive(false);

        // Repositioning before RemoveChild still lays out without the hidden item, because the
        // grid skips inactive children.
        _grid.Reposition();
        _grid.RemoveChild(go.transform);
        
        // if all quests are finished.
        if (_grid.GetChildList().Count <= 0)
        {
            Modals.ClosePopup(gameObject);
        }
    }
}
