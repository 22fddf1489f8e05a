// Stand-in for Photon Unity Networking's Photon.MonoBehaviour: a MonoBehaviour that reaches its PhotonView.
namespace Photon
{
    /// <summary>MonoBehaviour with the photonView of its GameObject.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
