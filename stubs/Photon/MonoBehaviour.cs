// Stands in for Photon PUN's client: Photon.MonoBehaviour, a MonoBehaviour that reaches its PhotonView.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}
