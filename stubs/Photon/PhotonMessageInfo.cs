// Stand-in for Photon Unity Networking's PhotonMessageInfo: who sent an RPC or instantiation.
/// <summary>Sender and view of an RPC or OnPhotonInstantiate.</summary>
public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer player, PhotonView view)
    {
        sender = player;
        photonView = view;
    }
}
