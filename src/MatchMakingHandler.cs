using UnityEngine;
using UnityEngine.SceneManagement;
using com.zaltelio.standards;

public class MatchMakingHandler : MonoBehaviour
{
    #region Editor variables
    [SerializeField] private UIButton btnEditCard;
    [SerializeField] private UIButton btnEditTeam;
    [SerializeField] private UIButton btnBack;
    #endregion

    #region Init
    private void OnEnable()
    {
        // Freeing memory on both enable and disable keeps assets from the scene left behind out of
        // the matchmaking screen.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    private void OnDisable()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    private void Start()
    {
        EventDelegate.Set(btnEditCard.onClick, () => OnClickEditCard());
        EventDelegate.Set(btnEditTeam.onClick, () => OnClickEditTeam());
        EventDelegate.Set(btnBack.onClick, () => OnClickBack());

        // The first match is required, so navigation stays disabled until FirstPlay is cleared.
        if (LocalGameData.GeneralData.FirstPlay)
        {
            // disable the buttons till the first match ended
            UIUtils.SetButtonChildrenStates(btnBack, false);
            UIUtils.SetButtonChildrenStates(btnEditCard, false);
            UIUtils.SetButtonChildrenStates(btnEditTeam, false);
        }
    }
    #endregion

    // only used for android, back button handling
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !Modals.Instance.isPopupOpen)
        {
            OnClickBack();
        }
    }

    #region Button callbacks
    // callback to switch view for the selection of cards for every hero
    private void OnClickEditCard()
    {
        SceneManager.LoadScene(SceneLoader.sceneDeckScreen);
        // Set after LoadScene so the deck or tavern screen can send the player back to the arena.
        Singleton<SceneHandler>.Instance.CanReturnToArena = true;
    }

    // callback to switch view for the selection of heroes prior to the battle
    private void OnClickEditTeam()
    {
        SceneManager.LoadScene(SceneLoader.sceneTavern);
        Singleton<SceneHandler>.Instance.CanReturnToArena = true;
    }

    // callback to go back to the main panel
    private void OnClickBack()
    {
        // Back does nothing during the first play, which matches the disabled button and also
        // blocks the Escape key.
        if (!LocalGameData.GeneralData.FirstPlay)
        {
            SceneLoader.Load(SceneLoader.sceneMainScreen);
        }
    }
    #endregion
}
