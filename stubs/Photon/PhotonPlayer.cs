// Stand-in for Photon Unity Networking's PhotonPlayer: a client in a room.
/// <summary>A player; only the local one exists here. ID is -1 outside a room, 1 inside.</summary>
public class PhotonPlayer
{
    public object TagObject;

    public PhotonPlayer(int actorID)
    {
        ID = actorID;
    }

    public int ID { get; internal set; }
}
