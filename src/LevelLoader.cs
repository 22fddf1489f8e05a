using System;
using System.Collections;
using Facebook.Unity;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of the Loading scene: connects Photon and Facebook, starts the ads, signs the device in to
/// GameSparks, loads every section of the player's data and only then opens the scene SceneLoader
/// asked for.
/// </summary>
public class LevelLoader : MonoBehaviour
{
    #region Fields

    // Backend answers still awaited; an answer with errors is never counted, so loading stays here.
    private int pendingAnswers;

    #endregion

    #region Main Methods

    private IEnumerator Start()
    {
        if (!PhotonNetwork.connected)
        {
            PhotonNetwork.ConnectUsingSettings(Application.version);
        }
        if (!FB.IsInitialized)
        {
            FB.Init();
        }
        // Starts the ads once a session, so a rewarded video is fetched before a screen asks for it.
        AdsController.Init();
        // The player's data is loaded once a session, when the device signs in; later trips through
        // Loading keep what the screens have changed since (the first-play state among it).
        if (!GS.Authenticated)
        {
            pendingAnswers++;
            new DeviceAuthenticationRequest().Send((response) =>
            {
                if (!response.HasErrors)
                {
                    LocalGameData.GeneralData.SetUserID(response.UserId);
                    LocalGameData.PersonalData.PlayerName = response.DisplayName;
                    OnAnswer();
                }
            });
            yield return new WaitUntil(() => pendingAnswers == 0);
            yield return StartCoroutine(LoadPlayerData());
        }

        // The test tutorial option replays the first play once.
        if (LocalSaveData.TutorialData.IsTestTutorialActive)
        {
            LocalGameData.GeneralData.FirstPlay = true;
            LocalSaveData.TutorialData.IsTestTutorialActive = false;
        }

        string scene = SceneLoader.levelLoaderScene;
        if (string.IsNullOrEmpty(scene) || scene == SceneLoader.sceneLoading)
        {
            scene = SceneLoader.sceneMainScreen;
        }
        SceneManager.LoadScene(scene);
    }

    #endregion

    #region Core Methods

    /// <summary>
    /// Loads every section of LocalGameData and waits for all the answers.
    /// </summary>
    private IEnumerator LoadPlayerData()
    {
        // Heroes, achievements and virtual goods give no signal: each answer replaces their array.
        var heroes = LocalGameData.HeroData.AllHeroes;
        var achievements = LocalGameData.AchievementsData.Achievements;
        var virtualGoods = LocalGameData.VirtualGoodsData.VirtualGoods;
        pendingAnswers = 7;
        LocalGameData.CurrencyData.OnChangeMoney += OnBalanceLoaded;
        LocalGameData.MetaData.Refresh(OnAnswer);
        LocalGameData.GeneralData.Refresh(OnAnswer);
        LocalGameData.CurrencyData.Refresh();
        RequestPlayerData("deck", LocalGameData.DeckData.FromGSData);
        LocalGameData.HeroData.Refresh();
        LocalGameData.CaravanData.Refresh(OnAnswer);
        LocalGameData.BlacksmithData.Refresh(OnAnswer);
        RequestPlayerData("ranking", LocalGameData.RankingData.FromGSData);
        LocalGameData.AchievementsData.Refresh();
        LocalGameData.VirtualGoodsData.Refresh();
        yield return new WaitUntil(() => pendingAnswers == 0
            && LocalGameData.HeroData.AllHeroes != heroes
            && LocalGameData.AchievementsData.Achievements != achievements
            && LocalGameData.VirtualGoodsData.VirtualGoods != virtualGoods);
    }

    /// <summary>
    /// Loads a section that has no Refresh of its own (deck, ranking) into its model.
    /// </summary>
    private void RequestPlayerData(string address, Action<string, GSData> fromGSData)
    {
        new LogEventRequest()
            .SetEventKey("REQUEST_PLAYER_DATA")
            .SetEventAttribute("adress", address)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    fromGSData("data", response.ScriptData);
                    OnAnswer();
                }
            });
    }

    private void OnBalanceLoaded(int gold, int diamond, int heroExp, int playerLevel, int playerExp)
    {
        LocalGameData.CurrencyData.OnChangeMoney -= OnBalanceLoaded;
        OnAnswer();
    }

    private void OnAnswer()
    {
        pendingAnswers--;
    }

    #endregion
}
