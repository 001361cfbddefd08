// Stands in for Photon PUN's client: a room as the lobby lists it.
public class RoomInfo
{
	public string name { get; internal set; }
	public int playerCount { get; internal set; }
	public int maxPlayers { get; internal set; }
}
