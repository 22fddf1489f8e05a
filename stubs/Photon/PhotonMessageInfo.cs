// Stand-in for Photon Unity Networking's PhotonMessageInfo: who sent an RPC or instantiation, and when.
/// <summary>Sender, time and view of an RPC or OnPhotonInstantiate.</summary>
public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer player, double timestamp, PhotonView view)
    {
        sender = player;
        this.timestamp = timestamp;
        photonView = view;
    }
}
