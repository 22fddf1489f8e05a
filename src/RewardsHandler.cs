using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameSparks.Core;
using com.zaltelio.standards;

// class for the management of the win rewards point
public class RewardsHandler : MonoBehaviour
{

    #region EDITOR VARIABLES

    [SerializeField] private GameObject[] rewards;
    [SerializeField] private UILabel[] rewardsLabels;
    [SerializeField] private UILabel rewardTime;
    [SerializeField] private UILabel nameLabel;

    #endregion
    

    // flag to check if the controller already called the refresh
    private bool hasRefreshed;

    // name of the sprite that show the reward is available
    [SerializeField]
    private string _contractCompleteSpriteName = "folha arrancada";

    // each slot's sprite name and widget colours as the scene set them, put back on every rebuild
    private string[] _slotSpriteNames;
    private readonly Dictionary<UIWidget, Color> _slotColors = new Dictionary<UIWidget, Color>();

    #region INIT

    private void OnEnable()
    {
        // Started by name on each activation, so that OnDisable can stop it and a reactivated
        // screen keeps its timer and daily refresh going.
        StartCoroutine("WaitUpdateTime");
    }

    private void OnDisable()
    {
        StopCoroutine("WaitUpdateTime");
    }

    private void Start()
    {
        CheckRewards();
        nameLabel.text = LocalGameData.PersonalData.PlayerName;

        // check the gold achievements threshold
        if (LocalGameData.CurrencyData.Gold >= 1000)
        {
            GamePlatform.UnlockAchievement("ACHIEVEMENT_ID_GOLD_1000");
        }
        if (LocalGameData.CurrencyData.Gold >= 3000)
        {
            GamePlatform.UnlockAchievement("ACHIEVEMENT_ID_GOLD_3000");
        }
        if (LocalGameData.CurrencyData.Gold >= 5000)
        {
            GamePlatform.UnlockAchievement("ACHIEVEMENT_ID_GOLD_5000");
        }
    }

    #endregion

    // periodic refresh required to check the daily refresh time
    IEnumerator WaitUpdateTime()
    {
        while (true)
        {
            UpdateTime();
            yield return new WaitForSeconds(15f);
        }
    }

    // setup the rewards list
    private void CheckRewards()
    {
        // The track has a fixed size of 8, so rewards, rewardsLabels and RewardsResources need at
        // least 8 entries.
        if (_slotSpriteNames == null)
        {
            _slotSpriteNames = rewards.Select(x => x.GetComponent<UISprite>().spriteName).ToArray();
            foreach (var item in rewards.SelectMany(x => x.GetComponentsInChildren<UIWidget>(true)))
            {
                _slotColors[item] = item.color;
            }
        }
        for (int i = 0; i < 8; i++)
        {
            // A refresh can change the win count, so the slot first goes back to how the scene set
            // it.
            rewards[i].GetComponent<UISprite>().spriteName = _slotSpriteNames[i];
            for (int index = 0; index < rewards[i].transform.childCount; index++)
            {
                rewards[i].transform.GetChild(index).gameObject.SetActive(true);
            }
            foreach (var item in rewards[i].GetComponentsInChildren<UIWidget>(true))
            {
                item.color = _slotColors[item];
            }
            // assing the value in the correct currency (diamon for id: 3,5,7)
            rewardsLabels[i].text = ((i == 3) || (i == 5) || (i == 7)) ? LocalGameData.CurrencyData.GetCalculatedBonus(LocalGameData.GeneralData.RewardsResources[i].Diamond).ToString() : LocalGameData.CurrencyData.GetCalculatedBonus(LocalGameData.GeneralData.RewardsResources[i].Gold).ToString();
            // Slots below RewardsWin are claimed, the slot equal to it is the next one and keeps
            // its colours, and later slots are greyed.
            if ( i < LocalGameData.GeneralData.RewardsWin )
            {
                //"checked" rewards
                rewards[i].GetComponent<UISprite>().spriteName = _contractCompleteSpriteName;
                Transform childs = rewards[i].transform;
                for ( int index = 0 ; index < childs.childCount ; index ++)
                {
                    childs.GetChild(index).gameObject.SetActive(false);
                }
                // Only the newest claimed slot uses the one-time feedback flag; reaching slot 7
                // means all 8 wins and unlocks the streak achievement.
                if (i == LocalGameData.GeneralData.RewardsWin - 1 && LocalSaveData.LocalData.CanShowFeedback)
                {
                    LocalSaveData.LocalData.CanShowFeedback = false;

                    // check the win streak achievement threshold
                    if (i == 7)
                    {
                        GamePlatform.UnlockAchievement("ACHIEVEMENT_ID_WIN_STREAK");
                    }
                }
            }
            else
            if(i > LocalGameData.GeneralData.RewardsWin )
            {
                //"to yet reach" rewards, colorize them grey
                foreach (var item in rewards[i].GetComponentsInChildren<UISprite>())
                {
                    item.color = Color.grey;
                }
                rewards[i].GetComponentInChildren<UILabel>().color = Color.grey;
            }
        }
    }

    // setup the rewards timer
    private void UpdateTime()
    {
        // Time left = last reward time + refresh interval − now; both times must be UTC for the
        // difference to be right.
        var remainingTime = LocalGameData.GeneralData.RewardsTime + LocalGameData.MetaData.BattleRewardsRefreshInterval - DateTime.UtcNow;

        if (remainingTime.TotalSeconds <= 0)
        {
            // Stops a refresh request being sent every 15 s while one is still pending; OnRefresh
            // clears the flag.
            if (!hasRefreshed)
            {
                hasRefreshed = true;
                LocalGameData.GeneralData.Refresh(OnRefresh);
            }
        }
        else
        {
            int minutes = remainingTime.Minutes;
            // A partial last minute is shown as 1, so 0h 0m 40s shows 00:01 rather than 00:00. Days
            // are not shown, so the interval is assumed to be under 24 h.
            if (remainingTime.Hours == 0 && remainingTime.Minutes == 0) minutes = 1;
            rewardTime.text = string.Format("{0:00}:{1:00}", remainingTime.Hours, minutes);
        }
    }

    // rebuild the rewards list once the data is refreshed
    private void OnRefresh()
    {
        hasRefreshed = false;
        CheckRewards();
    }
}
