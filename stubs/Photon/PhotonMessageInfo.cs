// Stands in for Photon PUN's client: what an RPC method learns about the call (its sender).
public class PhotonMessageInfo
{
	public PhotonPlayer sender;
}
