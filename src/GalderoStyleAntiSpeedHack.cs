/*
 * Detects speed hacking by timing a heartbeat. Each owned photon view sends the "Anti" RPC to all
 * clients every two seconds. Every copy of the object measures the gap between arrivals, and if
 * too many gaps come in short, it tells the sender to run ASH_Kick. The static Kick is also called
 * from IntMd5.
 */
using UnityEngine;
using System.Collections;

public class GalderoStyleAntiSpeedHack : Photon.MonoBehaviour
{
	public int errors_count = 0;
    /// <summary>
    /// Holds the instance whose photon view is owned locally; copies owned by other players never
    /// set it.
    /// </summary>
    public static GalderoStyleAntiSpeedHack I;

    void Start()
    {
        if (photonView.isMine) 
        {
            I = this; 
        }
        StartCoroutine("AntiSpeedHackCor");
    }

    /// <summary>
    /// The heartbeat period in seconds; Anti uses 0.75 of it, or 1.5 seconds, as the shortest gap
    /// it accepts.
    /// </summary>
    float time_step = 2;
    IEnumerator AntiSpeedHackCor()
    {
        while (true)
        {
            yield return new WaitForSeconds(time_step);

            if (photonView.isMine)
            {
                bool reliable = false;
				PhotonNetwork.RPC(photonView, "Anti", PhotonTargets.All, new object[0]);
                
            }
        }
    }

    /// <summary>
    /// A value below -90 marks that no heartbeat has arrived yet.
    /// </summary>
    float last_anti_time = -100;
    float last_error_time = -200;

    bool can_send_kick_rpc = true;
    
    [RPC]
    public void Anti(PhotonMessageInfo info)
    {
        float cur_time = Time.time;
        float dif = Mathf.Abs(cur_time - last_anti_time);

        // The first heartbeat only records its time, because there is no earlier arrival to
        // measure from.
        if (last_anti_time < -90)
        {
            last_anti_time = cur_time;
            return;
        }
        
        if (dif < time_step * 0.75f)
        {
            if (photonView.isMine)
            {
                Debug.LogError("owner ash error " + cur_time);
                Debug.Log("owner ash " + info.sender.name + ": " + cur_time + " last: " + last_anti_time+ "dif: " + dif);
            }
            else
            {
                Debug.LogError("proxy ash error " + cur_time);
            }
            // Only early arrivals within 2 seconds of the previous one are counted. For example,
            // arrivals at 10, 11 and 12 give one count at 12, because the early arrival at 11 only
            // sets last_error_time. errors_count is never reset.
            if (Mathf.Abs(Time.time - last_error_time) < 2)
                errors_count++;
            last_error_time = Time.time;
        }

		if (errors_count > 3 && can_send_kick_rpc)
        {
            // Cleared first, so each copy sends at most one kick request.
            can_send_kick_rpc = false;
            photonView.RPC("ASH_Kick", info.sender);
        }

        last_anti_time = cur_time;
    }

    [RPC]
    public void ASH_Kick()
    {
		Debug.LogError("SpeedHack detected! Time.time: " + Time.time);
		Kick();
    }

	/// <summary>
	/// Frees the cursor, leaves the Photon room and reloads the current scene.
	/// </summary>
	public static void Kick()
	{
		Screen.lockCursor = false;
		Screen.showCursor = true;
		
		PhotonNetwork.LeaveRoom();
		
		Application.LoadLevel(Application.loadedLevelName);
	}
}
