using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Tutorial state machine: parts made of steps. A step runs in the scene that is open: it calls a
/// handler method, or points the hand at the position a handler method returns and waits for the
/// click the handler turns into the next Step.
/// </summary>
public class TutorialController : TutorialElement
{
    #region Variables

    [SerializeField] private int currentTutorialPart;
    [SerializeField] private GameObject hand;

    public int CurrentTutorialPart { get { return currentTutorialPart; } }

    private int currentStep;
    private Action[][] parts;

    // The guide kept for the session; each trip through Loading builds a copy that removes itself.
    private static TutorialController kept;

    private TutorialMainScreenHandler Main { get { return FindObjectOfType<TutorialMainScreenHandler>(); } }
    private TutorialCaravanHandler Caravan { get { return FindObjectOfType<TutorialCaravanHandler>(); } }
    private TutorialBlacksmithHandler Blacksmith { get { return FindObjectOfType<TutorialBlacksmithHandler>(); } }
    private TutorialTavernHandler Tavern { get { return FindObjectOfType<TutorialTavernHandler>(); } }

    #endregion

    #region Init

    private void Awake()
    {
        if (kept != null)
        {
            Destroy(gameObject);
            return;
        }
        kept = this;
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;

        parts = new Action[][]
        {
            // First access: the main screen's animation, whose popup steps on.
            new Action[]
            {
                () => Main.StartCoroutine(Main.FirstAccessAnim()),
            },
            // Caravan, blacksmith and tavern, each reached from the main screen, then the arena. On a
            // return visit Init first locks every building again, as the scene was reloaded.
            new Action[]
            {
                () => PointBuilding(SceneLoader.sceneCaravan),
                // The caravan handler locks every slot once this step returns, so the first slot is
                // opened at the end of the frame.
                () => { Caravan.ChooseCaravan(0); StartCoroutine(AtEndOfFrame(() => Point(Caravan.CaravanHeroPos(0)))); },
                () => Point(Caravan.CaravanHireButtonPos()),
                () => Point(Caravan.CaravanHeroPos(1)),
                () => Point(Caravan.CaravanHeroPos(2)),
                () => Point(Caravan.CaravanHireButtonPos()),
                () => Point(Caravan.ActivateBackButton()),
                () => { Main.Init(); PointBuilding(SceneLoader.sceneBlacksmith); },
                () => Point(Blacksmith.ForgeButtonPos()),
                () => Point(Blacksmith.Booster2Pos()),
                () => Point(Blacksmith.FinishNowPos()),
                () => { hand.SetActive(false); Blacksmith.GiveFirstCards(); },
                () => Point(Blacksmith.ActivateBackButton()),
                () => { Main.Init(); PointBuilding(SceneLoader.sceneTavern); },
                () => Point(Tavern.SurfacePos(0)),
                () => hand.SetActive(false),
                () => { Main.Init(); Main.PrePositionForArena(); },
                () => PointBuilding(SceneLoader.sceneGameplay),
            },
            // End of the guide, reached from the arena button.
            new Action[]
            {
                Finish,
            },
        };
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    #endregion

    #region Core Methods

    /// <summary>
    /// Runs the next step; past the last step of a part it goes on with the next part.
    /// </summary>
    public void Step()
    {
        if (currentStep == parts[currentTutorialPart].Length)
        {
            currentTutorialPart++;
            currentStep = 0;
        }
        parts[currentTutorialPart][currentStep++]();
    }

    /// <summary>
    /// Leaves the current part and runs the first step of the next one.
    /// </summary>
    public void ChangeTutorialPart()
    {
        currentTutorialPart++;
        currentStep = 0;
        Step();
    }

    // The first visit of the main screen starts the guide; later visits step from the handler's Start.
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (LocalGameData.GeneralData.FirstPlay && currentTutorialPart == 0 && scene.name == SceneLoader.sceneMainScreen)
        {
            Step();
        }
    }

    private void Point(Vector3 position)
    {
        hand.SetActive(true);
        hand.transform.position = position;
    }

    // Points at the main-screen building whose button opens the scene.
    private void PointBuilding(string sceneName)
    {
        Point(Main.ShowBuilding(Array.IndexOf(FindObjectOfType<MainScreenManager>().model.SceneNames, sceneName)));
    }

    private IEnumerator AtEndOfFrame(Action action)
    {
        yield return new WaitForEndOfFrame();
        action();
    }

    private void Finish()
    {
        hand.SetActive(false);
        Main.OpenLogin();
        AnalyticsController.Instance.TrackTutorial();
        // The backend has no request that clears first play, so it is cleared for this session only.
        LocalGameData.GeneralData.FirstPlay = false;
        // The test-tutorial option replays the guide from the first access.
        currentTutorialPart = 0;
        currentStep = 0;
    }

    #endregion
}
