// Stands in for Photon PUN's client: a player in the game, known by its actor number.
public class PhotonPlayer
{
	public int ID { get; internal set; }
	public string name { get; internal set; }
}
