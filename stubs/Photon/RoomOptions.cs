// Stand-in for Photon Unity Networking's RoomOptions: settings of a room to create.
/// <summary>Options for PhotonNetwork.CreateRoom.</summary>
public class RoomOptions
{
    public bool IsOpen = true;
    public bool IsVisible = true;
    public byte MaxPlayers;
}
