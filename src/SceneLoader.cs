/*
 * Routes every scene change through the Loading scene. Load stores the requested target in
 * levelLoaderScene, then switches to Loading.
 */
using UnityEngine;
using com.zaltelio.standards;
using UnityEngine.SceneManagement;

public class SceneLoader : Singleton<SceneLoader>
{
    #region Fields

    public static string levelLoaderScene;

    public static readonly string sceneBlacksmith = "Blacksmith";
    public static readonly string sceneCaravan = "Caravan";
    public static readonly string sceneDeckScreen = "DeckScreen";
    public static readonly string sceneGameplay = "Gameplay";
    public static readonly string sceneGameplayTutorial = "GameplayTutorial";
    public static readonly string sceneLoading = "Loading";
    public static readonly string sceneMainScreen = "MainScreen";
    public static readonly string sceneTavern = "Tavern";

    #endregion

    #region Core Methods

    public static void Load(string sceneName)
    {
        // Loading as a target becomes MainScreen, so Loading never targets itself.
        if (sceneName == sceneLoading)
            sceneName = sceneMainScreen;

        levelLoaderScene = sceneName;
        Instance.LoadLevel();
    }

    private void LoadLevel()
    {
        // When Loading is already active it is not reloaded; only the target changes.
        if (SceneManager.GetActiveScene() != SceneManager.GetSceneByName(sceneLoading))
            SceneManager.LoadScene(sceneLoading);
    }

    #endregion
}
