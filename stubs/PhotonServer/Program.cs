// Stands in for the Photon server: starts it on the port that settings.txt beside the program names.
using System;
using System.IO;
using System.Threading;

public static class Program
{
    static void Main()
    {
        int port = 5055;
        foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.txt")))
        {
            string[] pair = line.Split(new[] { '=' }, 2);
            if (pair.Length == 2 && pair[0].Trim() == "port")
                port = int.Parse(pair[1].Trim());
        }
        PhotonServer server = new PhotonServer(port);
        server.Start();
        Console.WriteLine("Photon server on 127.0.0.1:" + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }
}
