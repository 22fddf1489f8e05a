using UnityEngine;
using System.Collections;
using Photon;
using System.Linq;
using System;

// class to handle a player's heroes
public class GuildPlayer : Photon.MonoBehaviour
{

    #region PUBLIC VARIABLES

    // local native identifier for the player
    public string UserID;

    // all of the player selectd heroes for the match
    public Hero[] heroList;

    // check if the player is allocated on slot 0
    public bool isMaster;

    // check if the player is human
    public bool IsHuman = true;
    public string playerName = "playername";

    #endregion

    
    private int testIndex;

    private bool IsLocal;

    // bool to check if the player is only local
    public bool isMine;

    // player faction for the match
    public Faction faction;

    // int rappresenting the photon player ID
    public int PhotonID;

    // TableController component to select from the scene
    private TableController tableController;

    // rank of the player in the cups tournament
    public int rankingValue;

    // IAModel component to select from the scene
    private IAModel iaModel;


    #region INIT
    // setup the connection with the scene table controller
    private void Awake()
    {

        tableController = FindObjectOfType<TableController>();
    }

    // setup a player when it's an IA in single match
    public void SetupAsIA(IAModel model)
    {
        // The AI always takes Photon id 2, and the room is closed so no other human can join a
        // single-player match.
        PhotonID = 2;
        IsHuman = false;
        isMine = false;
        iaModel = model;
        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.room.IsOpen = false;
        }
        tableController.IAOpponent = true;
    }

    #endregion


    // called on every instance creation of this class
    private void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        isMine = photonView.isMine;
        // Only the owning client sets the master and tags its player object.
        if (photonView.isMine == false)
        {
            return;
        }
        // The first player in an empty room makes itself master client.
        if (PhotonNetwork.otherPlayers.Length == 0)
        {
            PhotonNetwork.SetMasterClient(info.sender);
        }
        info.sender.TagObject = gameObject;
    }


    // instantiate the player with its parameters
    public void OnlinePlayerAllocation(int tableSlot = -1)
    {
        string UserId = LocalGameData.GeneralData.UserID;
        if (!IsHuman)
        {
            UserId = "IA Player";
            // The AI name and configuration are chosen at random here. The local player's ranking
            // is sent with it, so the AI shows the same ranking.
            photonView.RPC("AllocatePlayer", PhotonTargets.AllBuffered, tableSlot, iaModel.playerName[UnityEngine.Random.Range(0, iaModel.playerName.Length)], iaModel.configuration[iaModel.randomConfiguration].faction, UserId, LocalGameData.RankingData.Ranking);
        }
        else
        {
            // AllBuffered replays the allocation to clients who join later, so both table slots
            // exist everywhere.
            photonView.RPC("AllocatePlayer", PhotonTargets.AllBuffered, tableSlot, LocalGameData.PersonalData.PlayerName, LocalGameData.HeroData.ChosenFaction, UserId, LocalGameData.RankingData.Ranking);
        }
    }

    // RPC that registers the player on the table
    [PunRPC]
    protected void AllocatePlayer(int tableSlot, string playerName, Faction faction, string userID, int ranking)
    {
        this.playerName = playerName;
        this.faction = faction;

        tableController.AddPlayer(this, tableSlot);
        UserID = userID;
        rankingValue = ranking;
    }

    // setup player faction on match on different modes
    public void SetHeroList(Hero[] overrideList = null)
    {
        if (overrideList != null)
        {
            heroList = overrideList;
            return;
        }

        if (IsHuman)
        {
            // Hero ids are copied into new Hero objects that hold only the id, taken from the
            // selected indexes into AllHeroes.
            heroList = LocalGameData.HeroData.SelectedIndexes.Select(x => new Hero { HeroID = LocalGameData.HeroData.AllHeroes[x].HeroID }).ToArray();
        }
        else
        {
            heroList = FindObjectOfType<IAModel>().heroTeam.ToArray();
        }
    }

    // close the room and mark which table player is the master
    protected void SetAsServer()
    {
        if (tableController == null)
        {
            tableController = FindObjectOfType<TableController>();
        }
        if (PhotonNetwork.room != null)
        {
            PhotonNetwork.room.IsOpen = false;
        }
        tableController.T1Player.gameObject.name = "Master Player";
        tableController.T2Player.gameObject.name = "Slave Player";

        tableController.T1Player.isMaster = true;
        tableController.T2Player.isMaster = false;
    }

    // set the heroes on all clients, or locally for the IA
    public void SetHeroes()
    {
        if (IsHuman)
        {
            photonView.RPC("RpcSetHeroes", PhotonTargets.All);
        }
        else
        {
            RpcSetHeroes();
        }
    }

    [PunRPC]
    public void RpcSetHeroes()
    {
        SetAsServer();
        // An override list already set with SetHeroList is kept; only an empty list is rebuilt
        // from defaults.
        if (heroList.Length <= 0)
        {
            SetHeroList();
        }
        InstantiateHeroes();
    }

    // instance the selected heroes on the initially empty GameObject
    public void InstantiateHeroes()
    {
        // Each client spawns only its own heroes, and the AI's heroes are spawned locally;
        // networked copies come from PhotonNetwork.Instantiate.
        if (isMine || (IsHuman == false))
        {
            for (int i = 0; i < heroList.Length; i++)
            {
                var go = PhotonNetwork.room != null ? PhotonNetwork.Instantiate("HeroView", new Vector3(0, 0, 0), Quaternion.identity, 0) : Instantiate(Resources.Load("HeroView", typeof(GameObject))) as GameObject;
                HeroModel model = go.GetComponent<HeroModel>();
                HeroController view = go.GetComponent<HeroController>();
                model.heroID = heroList[i].HeroID;
                model.SlotID = i;
                if (IsHuman == false)
                {
                    model.Level = iaModel.IAHeroLevel;
                }

                StartCoroutine(SetModels(model, view, i));

            }
        }
    }

    // Coroutine used to Instance the 3D character views temporary frosen during its initialization
    IEnumerator SetModels(HeroModel model, HeroController view, int i)
    {
        model.isHuman = this.IsHuman;
        // The short wait lets the instantiated view finish its setup before it is put in a slot
        // and given its model.
        yield return new WaitForSeconds(.2f);
        view.SetHeroToSlot(i, true);
        model.SetHeroModel(heroList[i].HeroID, this.IsHuman);
        view.HeroAppearence();
        model.slot.UpdateLifeBar();
    }
}
