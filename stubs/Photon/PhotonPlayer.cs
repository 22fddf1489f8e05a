// Stand-in for Photon Unity Networking's PhotonPlayer: a client in a room.
/// <summary>A player; only the local one exists here. ID is -1 outside a room, 1 inside.</summary>
public class PhotonPlayer
{
    public object TagObject;

    public PhotonPlayer(int actorID)
    {
        ID = actorID;
        NickName = "";
    }

    public int ID { get; internal set; }
    public string NickName { get; set; }
    public bool IsLocal => this == PhotonNetwork.player;
    public bool IsMasterClient => PhotonNetwork.masterClient == this;
}
