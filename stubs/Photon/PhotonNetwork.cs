// Stand-in for Photon Unity Networking's PhotonNetwork (PUN classic): one machine, no server; rooms hold only this client.
using System.Collections.Generic;
using UnityEngine;

/// <summary>State of the connection to Photon.</summary>
public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting }

/// <summary>Why a connection failed or dropped.</summary>
public enum DisconnectCause { DisconnectByClientTimeout }

/// <summary>
/// PUN's static API on one machine: connecting succeeds and joins the lobby, no random room is ever found,
/// a created room holds this client alone. Answers come on the next frame (EngineHost.Post) as callbacks sent
/// to every live script, as PUN sends them. Test control: SimulateDisconnect (the network drops).
/// </summary>
public static class PhotonNetwork
{
    public static bool autoJoinLobby = true;

    private static int generation;
    private static bool joining;
    private static int lastViewId;
    private static readonly List<GameObject> spawned = new List<GameObject>();

    static PhotonNetwork()
    {
        EngineHost.Resetting += Reset;
        Reset();
    }

    public static ConnectionState connectionState { get; private set; }
    public static bool connected => connectionState == ConnectionState.Connected;
    public static bool insideLobby { get; private set; }
    public static Room room { get; private set; }
    public static PhotonPlayer player { get; private set; }
    public static bool isMasterClient => room != null;
    public static PhotonPlayer[] otherPlayers => new PhotonPlayer[0];

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (connectionState != ConnectionState.Disconnected)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. State: " + connectionState);
            return false;
        }
        connectionState = ConnectionState.Connecting;
        Later(() =>
        {
            connectionState = ConnectionState.Connected;
            ArriveOnMaster();
        });
        return true;
    }

    /// <summary>Test control: the network drops. Sends OnConnectionFail (OnFailedToConnectToPhoton while connecting), then OnDisconnectedFromPhoton.</summary>
    public static void SimulateDisconnect(DisconnectCause cause = DisconnectCause.DisconnectByClientTimeout)
    {
        if (connectionState == ConnectionState.Disconnected)
        {
            return;
        }
        string failure = connected ? "OnConnectionFail" : "OnFailedToConnectToPhoton";
        generation++;
        connectionState = ConnectionState.Disconnected;
        insideLobby = false;
        joining = false;
        room = null;
        CleanUp();
        Later(() =>
        {
            connectionState = ConnectionState.Disconnected;
            Send(failure, cause);
            Send("OnDisconnectedFromPhoton");
        });
    }

    public static bool JoinRandomRoom()
    {
        if (!CanEnterRoom("JoinRandomRoom"))
        {
            return false;
        }
        // 32760 is PUN's NoRandomMatchFound: no other client ever opens a room here.
        Later(() => Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }));
        return true;
    }

    public static bool CreateRoom(string roomName) => CreateRoom(roomName, null, null);

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!CanEnterRoom("CreateRoom"))
        {
            return false;
        }
        joining = true;
        insideLobby = false;
        Later(() =>
        {
            joining = false;
            room = new Room(string.IsNullOrEmpty(roomName) ? System.Guid.NewGuid().ToString() : roomName, roomOptions ?? new RoomOptions());
            player.ID = 1;
            Send("OnCreatedRoom");
            Send("OnJoinedRoom");
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (room == null)
        {
            Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one.");
            return false;
        }
        room = null;
        Later(() =>
        {
            CleanUp();
            Send("OnLeftRoom");
            ArriveOnMaster();
        });
        return true;
    }

    // Alone in its room, this client already is the master client.
    public static bool SetMasterClient(PhotonPlayer masterClientPlayer) => room != null && masterClientPlayer == player;

    /// <summary>Loads the prefab from Resources, instantiates it with PhotonViews owned here and sends it OnPhotonInstantiate.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
        if (room == null || prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + (room == null ? ". Client should be in a room." : ". It is not in Resources."));
            return null;
        }
        GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
        PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0)
        {
            views = new[] { go.AddComponent<PhotonView>() };
        }
        foreach (PhotonView view in views)
        {
            view.viewID = player.ID * 1000 + ++lastViewId;
            view.ownerId = player.ID;
        }
        spawned.Add(go);
        go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(player, views[0]), SendMessageOptions.DontRequireReceiver);
        return go;
    }

    private static void Send(string name, object arg = null)
    {
        HashSet<GameObject> sent = new HashSet<GameObject>();
        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (behaviour != null && sent.Add(behaviour.gameObject))
            {
                behaviour.gameObject.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // With autoJoinLobby (the default) PUN joins the lobby and sends OnJoinedLobby only.
    private static void ArriveOnMaster()
    {
        insideLobby = autoJoinLobby;
        Send(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
    }

    private static bool CanEnterRoom(string operation)
    {
        if (!connected || room != null || joining)
        {
            Debug.LogError(operation + " failed. Client is not on the Master Server. State: " + connectionState);
            return false;
        }
        return true;
    }

    private static void Later(System.Action action)
    {
        int current = generation;
        EngineHost.Post(() =>
        {
            if (current == generation)
            {
                action();
            }
        });
    }

    // Leaving a room destroys what this client instantiated there, as PUN does.
    private static void CleanUp()
    {
        foreach (GameObject go in spawned)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
        }
        spawned.Clear();
        player.ID = -1;
    }

    private static void Reset()
    {
        generation++;
        connectionState = ConnectionState.Disconnected;
        autoJoinLobby = true;
        insideLobby = false;
        joining = false;
        room = null;
        lastViewId = 0;
        spawned.Clear();
        player = new PhotonPlayer(-1);
    }
}
