/*
 * Runs the ranked matchmaking screen on Photon. Update connects once after the scene loads, and
 * JoinRoom starts the ranked search behind a cancellable popup. OnJoinedRoom spawns the local
 * networked player and starts two coroutines that loop while waitingInRoom is true: one rotates
 * the waiting text, the other counts down and starts an AI opponent at zero. MatchFSM events close
 * the screen and show the opponent's name and rank badge. Disconnect tears the search down so it
 * can be restarted.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using com.zaltelio.standards;

public class SimpleMatchMaker : MonoBehaviour
{
    [HideInInspector]
    public bool isTutorialMatch = false; //Attribute to start the IA Tutorial. Code responsibility

    /// <summary>
    /// Seconds left before an AI opponent is used instead of a human one; reset from
    /// timeToFindOponent after each AI start and in Disconnect.
    /// </summary>
    private int timeCount;
    
    private string gameMatchName = "rankedMatch";
    public int timeToFindOponent = 12;

    public TableController controller;

    public bool AutoConnect = true;
    public byte Version = 1;

    public PopupModal popup;
    public GameObject matchmakingPanel;
    public UIButton fightButton;

    /// <summary>
    /// Popup callbacks wired in Start: cancelling the search calls Disconnect, and acknowledging a
    /// connection error loads the main screen.
    /// </summary>
    private System.Action onPopupCanceled;
    private System.Action onConnectionFailed;

    private RankedMatchMaking photonRankedMatchmaking;

    public TableController tableController;
    public GameObject board;

    [SerializeField] private UILabel playerName;
    [SerializeField] private GameObject[] rankings;
    [SerializeField] private UISprite factionIcon;

    /// <summary>
    /// connectInUpdate makes Update attempt the connection only once. waitingInRoom is the loop
    /// condition of both countdown coroutines, so clearing it stops them at their next check.
    /// </summary>
    private bool connectInUpdate = true;
    private bool waitingInRoom = false;

    public AudioClip lookingForMatchSFX;

    void Start()
    {
        switch (LocalGameData.HeroData.ChosenFaction)
        {
            case Faction.BLUE: factionIcon.spriteName = "faction_blue"; break;
            case Faction.GREEN: factionIcon.spriteName = "faction_green"; break;
            case Faction.NEUTRAL: factionIcon.spriteName = "faction_neutral"; break;
            case Faction.PURPLE: factionIcon.spriteName = "faction_purple"; break;
            case Faction.RED: factionIcon.spriteName = "faction_red"; break;
            case Faction.YELLOW: factionIcon.spriteName = "faction_yellow"; break;
            default: Debug.Log("There's something wrong! Faction not found!"); break;
        }
        timeCount = this.timeToFindOponent;
        matchmakingPanel.SetActive(true);
        onPopupCanceled += Disconnect;
        onConnectionFailed += OnConnectionFailed;

        // A MatchFSM must exist in the scene when Start runs, since both subscriptions go through
        // FindObjectOfType.
        FindObjectOfType<MatchFSM>().onPreMatch += CloseMatchMakingScreen;
        FindObjectOfType<MatchFSM>().onStartMatch += ShowOpponentInfos;

        photonRankedMatchmaking = FindObjectOfType<RankedMatchMaking>();

        // Inside the lobby the player can search at once. Otherwise any room is left (except in
        // the tutorial, which keeps its room), and the button stays off until OnConnectedToMaster
        // or OnJoinedLobby enables it.
        if (PhotonNetwork.insideLobby)
        {
            fightButton.isEnabled = true;
        }
        else
        {
            if (!isTutorialMatch)               //Do not leave the room to the TUTORIAL
            {
                PhotonNetwork.LeaveRoom();
                AutoConnect = true;
            }
                
            fightButton.isEnabled = false;
        }
    }

    void CloseMatchMakingScreen()
    {
        board.SetActive(true);
        popup.SetTexts(Localization.Get("matchmaking_found"), Localization.Get("match_cancel"));
        waitingInRoom = false;
        popup.ToggleButton(false);
        // A match was found, so the ranked search stops, and clearing waitingInRoom has already
        // ended both countdowns before the AI timer can fire.
        photonRankedMatchmaking.AbortMatchMaking();
        StartCoroutine(DisableMatchMakerRoutine());
    }
    
    void ShowOpponentInfos()
    {
        GuildPlayer opponent;

        // Whichever table seat is not owned locally holds the opponent.
        if (!tableController.T2Player.isMine)
            opponent = tableController.T2Player;
        else
            opponent = tableController.T1Player;

        playerName.text = opponent.playerName;
        
        foreach (var rank in rankings)
            rank.SetActive(false);

        // Badge choice: a rankingValue of 14 gives (14 + 1) / 5 = 3 by integer division, and
        // values past the last badge fall back to the final one.
        int starRanking = opponent.rankingValue + 1;
        int currentRank = Mathf.FloorToInt(starRanking / 5);

        if (currentRank < rankings.Length)
        {
            rankings[currentRank].SetActive(true);
            rankings[currentRank].GetComponentInChildren<UILabel>().text = opponent.rankingValue.ToString();
        }
        else
        {
            rankings[rankings.Length - 1].SetActive(true);
            rankings[rankings.Length - 1].GetComponentInChildren<UILabel>().text = opponent.rankingValue.ToString();
        }
    }

    IEnumerator DisableMatchMakerRoutine()
    {
        // Realtime waits keep this sequence running at the same pace even if Time.timeScale
        // changes.
        yield return new WaitForSecondsRealtime(1.5f);
        SoundManager.Instance.PlayMusic();

        popup.gameObject.SetActive(false);

        TweenAlpha.Begin(matchmakingPanel, 1f, 0f);

        yield return new WaitForSecondsRealtime(1f);
        matchmakingPanel.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Starts the ranked matchmaking search and shows the waiting popup
    /// </summary>
    public void JoinRoom()
    {

        SoundManager.Instance.PlaySound(this.lookingForMatchSFX, 1f);
        
        this.photonRankedMatchmaking.FindMatch();

        popup.gameObject.SetActive(true);
        popup.Warning(onPopupCanceled, Localization.Get("match_connect"), Localization.Get("match_cancel"));
        popup.ToggleButton(false);
    }

    /// <summary>
    /// This method disconnects the player properly
    /// </summary>
    public void Disconnect()
    {
        Debug.Log("Disconnected");

        popup.gameObject.SetActive(false);
        // Teardown order: cancel the table match, leave the Photon room, stop the ranked search,
        // then destroy every GuildPlayer object so a new search starts without leftover players.
        this.tableController.CancelMatch();
        PhotonNetwork.LeaveRoom();

        fightButton.isEnabled = false;
        this.waitingInRoom = false;
        this.timeCount = this.timeToFindOponent;

        this.photonRankedMatchmaking.AbortMatchMaking();

        GuildPlayer[] players = FindObjectsOfType<GuildPlayer>();

        foreach (GuildPlayer player in players)
        {
            Destroy(player.gameObject);
        }
    }

    public void ReturnToMatchmaking()
    {
        matchmakingPanel.gameObject.SetActive(true);
        // Disconnect runs immediately while the panel fades in over one second; the gameplay scene
        // reloads only when that fade finishes.
        var alpha = TweenAlpha.Begin(matchmakingPanel, 1f, 1f);
        alpha.SetOnFinished(RestartMatchmakingScreen);
        Disconnect();
    }

    void RestartMatchmakingScreen()
    {
        Debug.Log("RELOADING GAMEPLAY SCENE");
        SceneManager.LoadScene(SceneLoader.sceneGameplay);
    }

    /// <summary>
    /// The update variable is used just once in order to connect to photon after the scene is charged
    /// Highly recommended in scene/lobby, using a button to call Disconnect() or with a start button on 
    /// even a popup panel in case the connection delay takes too long
    /// </summary>
    public virtual void Update()
    {
        if (this.connectInUpdate && this.AutoConnect && !PhotonNetwork.connected)
        {
            Debug.Log("Update() was called by Unity. Scene is loaded. Let's connect to the Photon Master Server. Calling: PhotonNetwork.ConnectUsingSettings();");

            this.connectInUpdate = false;
            // The version string is the Version byte plus a suffix, e.g. Version 1 gives 1.BATL;
            // Photon keeps clients with different version strings apart.
            PhotonNetwork.ConnectUsingSettings(this.Version + ".BATL");
            
        }
    }
    
    /// <summary>
    /// From the moment that a client connects to the MasterServer, the Photon methords are called
    /// </summary>
    public virtual void OnConnectedToMaster()
    {
        popup.SetTexts(Localization.Get("matchmaking_found"), Localization.Get("match_cancel"));
        fightButton.isEnabled = true;
    }

    public virtual void OnJoinedLobby()
    {
        popup.SetTexts("Procurando oponente...", Localization.Get("match_cancel"));
        fightButton.isEnabled = true;
    }

    public virtual void OnPhotonRandomJoinFailed()
    {
    }

    /// <summary>
    /// Shows the failure cause when the client could not connect to Photon
    /// </summary>
    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        this.popup.gameObject.SetActive(true);
        this.popup.Warning(onConnectionFailed, cause.ToString(), "Ok");
        this.popup.ToggleButton(true);
    }

    /// <summary>
    /// The client enters a match and the Photon player object is created in the scene
    /// </summary>
    public void OnJoinedRoom()
    {
        // Integer Random.Range excludes its upper bound, so the key is one of matchmaking_1 to
        // matchmaking_8. TextCountDown keeps picking from the same set every three seconds.
        popup.Warning(onPopupCanceled, Localization.Get("matchmaking_" + Random.Range(1, 9)), Localization.Get("match_cancel"));
        this.tableController.gameMode = GameMode.RANKED;
        this.popup.ToggleButton(true);

        // Spawns the local player over the network from the GuildPlayer resource before either
        // countdown starts.
        GameObject _player = PhotonNetwork.Instantiate("GuildPlayer", new Vector3(0f, 0f, 0f), Quaternion.identity, 0);
        _player.GetComponent<GuildPlayer>().OnlinePlayerAllocation(-1);
        waitingInRoom = true;

        StartCoroutine(this.TextCountDown());
        StartCoroutine(this.IACountdown());
    }
    
    public void OnConnectionFailed()
    {
        SceneManager.LoadScene(SceneLoader.sceneMainScreen);
    }

    IEnumerator TextCountDown()
    {
        while (waitingInRoom)
        {
            popup.SetBodyText(Localization.Get("matchmaking_"+Random.Range(1, 9)));
            yield return new WaitForSecondsRealtime(3);
        }
    }

    IEnumerator IACountdown()
    {
        while (waitingInRoom)
        {
            // After timeToFindOponent one-second ticks (12 by default) with no match, the room is
            // closed so no human can join, and an AI opponent is started instead.
            if (timeCount <= 0)
            {
                waitingInRoom = false;

                if(PhotonNetwork.room != null)
                    PhotonNetwork.room.IsOpen = false;
                StartIA();
                timeCount = this.timeToFindOponent;
                
                yield break;
            }

            yield return new WaitForSecondsRealtime(1f);
            timeCount--;
        }
    }
    
    public void StartIA()
    {
        int _ranking = LocalGameData.RankingData.Ranking;
        GameObject enemy = null;

        // Difficulty follows the local player's stored rank: below 10 is easy, 10 to 30 is medium
        // and above 30 is hard, so exactly one prefab loads for any value.
        if (_ranking < 10)
            enemy = Instantiate(Resources.Load("IA_Player_Easy", typeof(GameObject))) as GameObject;
        if (_ranking >= 10 && _ranking <= 30)
            enemy = Instantiate(Resources.Load("IA_Player_Medium", typeof(GameObject))) as GameObject;
        if (_ranking > 30)
            enemy = Instantiate(Resources.Load("IA_Player_Hard", typeof(GameObject))) as GameObject;
        
        // AI opponents, here and in the tutorial path, are placed at the same point far from the
        // origin. Clearing waitingInRoom stops any countdown still running.
        enemy.transform.position = new Vector3(0f, 10000f, 10000f);
        waitingInRoom = false;
    }

    public void StartTutorialIA()
    {
        // The tutorial path skips the search entirely: it sets TRAINING mode, then spawns the
        // local networked player and the tutorial AI directly.
        tableController.gameMode = GameMode.TRAINING;
        popup.ToggleButton(true);

        GameObject _player = PhotonNetwork.Instantiate("GuildPlayer", new Vector3(0f, 0f, 0f), Quaternion.identity, 0);
        _player.GetComponent<GuildPlayer>().OnlinePlayerAllocation(-1);

        Debug.Log("Starting Tutorial IA");
        GameObject enemy = Instantiate(Resources.Load("IA_Player_Tutorial", typeof(GameObject))) as GameObject;
        enemy.transform.position = new Vector3(0f, 10000f, 10000f);
        waitingInRoom = false;
    }
}
