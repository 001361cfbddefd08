using System.Security.Cryptography;
using System.Text;
using UnityEngine;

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
        network = GetComponent<network>();
        ngui = GetComponent<ngui>();
        photon = GetComponent<photon>();
        options = GetComponent<options>();
        sounds = GetComponent<sounds>();
        excel = GetComponent<excel>();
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
