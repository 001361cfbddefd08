/*
 * On the master client only, a pickup is destroyed over the network when a Player-tagged collider
 * enters it, and the player receives UseRasxod.
 */
using UnityEngine;

public class RasxodComponent : MonoBehaviour
{
    public enum typeRasxod
    { 
        hp,
        guard,
        exp,
        speed
    }

    public typeRasxod currnetEnum;

    void OnTriggerEnter(Collider other)
    {
        if(PhotonNetwork.isMasterClient && other.tag == "Player"){
            PhotonNetwork.Destroy(gameObject);
            other.SendMessage("UseRasxod", currnetEnum, SendMessageOptions.RequireReceiver);
        }
    }
}
