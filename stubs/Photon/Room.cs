// Stands in for Photon PUN's client: the room this client is in.
public class Room : RoomInfo
{
}
