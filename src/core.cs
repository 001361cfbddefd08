using System.Collections;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The start of the game, on the Core object with the other managers: once every Start on Core has run it
/// loads the options and sounds, connects to Photon, signs the player in, then shows the menu.
/// </summary>
public class core : MonoBehaviour
{
    public static network network;
    public static ngui ngui;
    public static photon photon;
    public static options options;
    public static sounds sounds;
    public static excel excel;

    private void Awake()
    {
        // A Core loaded again with the garage is destroyed by persistent; the first one stays in charge.
        if (persistent.thisScript != null && persistent.thisScript.gameObject != gameObject)
        {
            return;
        }
        network = GetComponent<network>();
        ngui = GetComponent<ngui>();
        photon = GetComponent<photon>();
        options = GetComponent<options>();
        sounds = GetComponent<sounds>();
        excel = GetComponent<excel>();
    }

    private IEnumerator Start()
    {
        yield return null;
        options.Load();
        sounds.Load();
        StartCoroutine(photon.Load());
        yield return StartCoroutine(network.Load());
        ngui.DownloadColplete();
        if (parameters.PLAYER_FIRSTGAME)
        {
            ngui.gui.firstGamePanel.Visible = true;
        }
    }

    public static string MD5(string str)
    {
        byte[] hash = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes(str));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
