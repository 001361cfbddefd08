// Stands in for the Photon server: a relay on 127.0.0.1 for the PUN client stand-in (stubs/Photon). Lobby room list,
// rooms with max players, actor numbers, the master client, server time, RPCs to a group or one player, buffered RPCs
// and instantiations for late joiners, destroy events and the owners' transforms. One JSON message a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// Relays JSON lines among TCP clients on the loopback address. A listener thread gives each
/// connection its own thread, which handles every line it reads under a lock on the peer list, so
/// shared state changes on one thread at a time. A peer starts in the lobby with the room list,
/// then joins or creates a room and gets an actor number, the master and the room's buffer. On
/// leave or disconnect the views it owned go, with its buffered RPCs and non-scene instantiations,
/// and the others are told.
/// </summary>
public class PhotonServer
{
    class Peer
    {
        public StreamWriter writer;
        public Room room;
        public int actor;
        public string name = "";
    }

    class Room
    {
        public string name;
        public int max, lastActor;
        public Peer master;
        public List<Peer> peers = new List<Peer>();
        // Buffered instantiations and RPCs, in order, for late joiners.
        public List<Hashtable> buffer = new List<Hashtable>();
        // The views instantiated and not destroyed, by their owner's actor number (0 for scene objects).
        public Dictionary<int, int> views = new Dictionary<int, int>();
    }

    readonly TcpListener listener;
    readonly List<Peer> peers = new List<Peer>();
    readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
    readonly network_serializer serializer = new network_serializer();
    readonly Stopwatch clock = Stopwatch.StartNew();

    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public PhotonServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    public void Start()
    {
        listener.Start();
        new Thread(delegate()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // Stopped.
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
    }

    void Serve(TcpClient client)
    {
        Peer peer = new Peer { writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true } };
        lock (peers)
        {
            peers.Add(peer);
            Send(peer, RoomList());
        }
        try
        {
            StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
                lock (peers)
                    Handle(peer, (Hashtable)serializer.Unserialize(line));
        }
        catch (Exception)
        {
            // The client went away.
        }
        lock (peers)
        {
            Leave(peer);
            peers.Remove(peer);
        }
        client.Close();
    }

    void Handle(Peer peer, Hashtable m)
    {
        Room room = peer.room;
        string op = (string)m["op"];
        // What a client sent for its room before it heard that it left goes nowhere.
        if (room == null && op != "create" && op != "join")
            return;
        switch (op)
        {
            case "create":
            case "join":
                Room wanted;
                rooms.TryGetValue((string)m["room"], out wanted);
                if (op == "create" && wanted == null)
                    rooms[(string)m["room"]] = wanted = new Room { name = (string)m["room"], max = (int)m["max"] };
                else if (op == "create" || wanted == null || wanted.peers.Count >= wanted.max)
                {
                    Send(peer, new Hashtable { { "ev", "joinfail" } });
                    break;
                }
                Join(peer, wanted, (string)m["name"]);
                break;
            case "leave":
                Leave(peer);
                Send(peer, new Hashtable { { "ev", "left" } });
                break;
            case "name":
                peer.name = (string)m["name"];
                Others(peer, new Hashtable { { "ev", "name" }, { "actor", peer.actor }, { "name", peer.name } });
                break;
            case "inst":
                m["ev"] = "inst";
                m["from"] = peer.actor;
                room.buffer.Add(m);
                foreach (int view in (ArrayList)m["views"])
                    room.views[view] = (int)m["owner"];
                Others(peer, m);
                break;
            case "rpc":
                m["ev"] = "rpc";
                m["from"] = peer.actor;
                if (m.ContainsKey("to"))
                {
                    Peer to = room.peers.FirstOrDefault(p => p.actor == (int)m["to"]);
                    if (to != null) Send(to, m);
                }
                else if ((int)m["t"] == (int)PhotonTargets.MasterClient)
                    Send(room.master, m);
                else
                {
                    if ((int)m["t"] == (int)PhotonTargets.AllBuffered || (int)m["t"] == (int)PhotonTargets.OthersBuffered)
                        room.buffer.Add(m);
                    Others(peer, m);
                }
                break;
            case "destroy":
                ArrayList views = (ArrayList)m["views"];
                foreach (int view in views)
                    room.views.Remove(view);
                room.buffer.RemoveAll(b => views.Contains(b["view"]) || b.ContainsKey("views") && ((ArrayList)b["views"]).Cast<object>().Any(views.Contains));
                Others(peer, new Hashtable { { "ev", "destroy" }, { "views", views } });
                break;
            case "removerpcs":
                room.buffer.RemoveAll(b => (string)b["ev"] == "rpc" && (int)b["from"] == peer.actor);
                break;
            case "removeall":
                room.buffer.RemoveAll(b => (int)b["from"] == peer.actor);
                break;
            case "sync":
                m["ev"] = "sync";
                Others(peer, m);
                break;
        }
    }

    void Join(Peer peer, Room room, string name)
    {
        peer.room = room;
        peer.actor = ++room.lastActor;
        peer.name = name;
        room.peers.Add(peer);
        if (room.master == null)
            room.master = peer;
        ArrayList players = new ArrayList(room.peers.Select(p => (object)new Hashtable { { "actor", p.actor }, { "name", p.name } }).ToArray());
        Send(peer, new Hashtable { { "ev", "joined" }, { "room", room.name }, { "max", room.max }, { "actor", peer.actor }, { "master", room.master.actor }, { "players", players }, { "time", Now() } });
        foreach (Hashtable b in room.buffer)
            Send(peer, b);
        Others(peer, new Hashtable { { "ev", "join" }, { "actor", peer.actor }, { "name", name } });
        Lobby();
    }

    /// <summary>A player leaves its room: its objects go, with its buffered messages, and the next player may become master.</summary>
    void Leave(Peer peer)
    {
        Room room = peer.room;
        if (room == null)
            return;
        peer.room = null;
        room.peers.Remove(peer);
        ArrayList views = new ArrayList(room.views.Where(v => v.Value == peer.actor).Select(v => (object)v.Key).ToArray());
        foreach (int view in views)
            room.views.Remove(view);
        room.buffer.RemoveAll(b => (int)b["from"] == peer.actor && ((string)b["ev"] == "rpc" || (int)b["owner"] != 0) || views.Contains(b["view"]));
        if (room.master == peer)
            room.master = room.peers.FirstOrDefault();
        if (room.peers.Count == 0)
            rooms.Remove(room.name);
        foreach (Peer p in room.peers)
        {
            Send(p, new Hashtable { { "ev", "destroy" }, { "views", views } });
            Send(p, new Hashtable { { "ev", "leave" }, { "actor", peer.actor }, { "master", room.master.actor } });
        }
        Lobby();
    }

    void Others(Peer peer, Hashtable m)
    {
        foreach (Peer p in peer.room.peers)
            if (p != peer)
                Send(p, m);
    }

    void Lobby()
    {
        Hashtable list = RoomList();
        foreach (Peer p in peers)
            if (p.room == null)
                Send(p, list);
    }

    Hashtable RoomList()
    {
        ArrayList list = new ArrayList(rooms.Values.Select(r => (object)new Hashtable { { "name", r.name }, { "count", r.peers.Count }, { "max", r.max } }).ToArray());
        return new Hashtable { { "ev", "rooms" }, { "rooms", list }, { "time", Now() } };
    }

    double Now()
    {
        return clock.Elapsed.TotalSeconds;
    }

    void Send(Peer peer, Hashtable m)
    {
        try
        {
            peer.writer.WriteLine(serializer.Serialize(m));
        }
        catch (Exception)
        {
            // Its reader ends and leaves.
        }
    }
}
