using UnityEngine;

/// <summary>
/// Ranked opponent search: joins a random Photon room, or creates one for two when none is found.
/// </summary>
public class RankedMatchMaking : MonoBehaviour
{
    #region Variables

    private bool searching;

    #endregion

    #region Public Methods

    public void FindMatch()
    {
        searching = true;
        PhotonNetwork.JoinRandomRoom();
    }

    /// <summary>
    /// Stops the search: a random join that fails afterwards creates no room.
    /// </summary>
    public void AbortMatchMaking()
    {
        searching = false;
    }

    #endregion

    #region Photon Callbacks

    private void OnPhotonRandomJoinFailed()
    {
        if (searching)
        {
            searching = false;
            PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = 2 }, TypedLobby.Default);
        }
    }

    #endregion
}
