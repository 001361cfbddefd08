/*
 * Acts as a second player in the tests: a TCP client on the local port of Client.photonServer that
 * sends and receives one serialized Hashtable per line through network_serializer. A background
 * thread appends each incoming message to received under a lock, and Wait runs the game's frames
 * through Client.Until until a matching message shows up. Join must come before Tank, because the
 * tank's view id is built from the actor number that Join stores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>A second player for the tests: speaks the Photon server stand-in's protocol, one JSON message a line.</summary>
public class PhotonPeer : IDisposable
{
	static readonly network_serializer serializer = new network_serializer();
	readonly TcpClient socket;
	readonly StreamWriter writer;
	readonly List<Hashtable> received = new List<Hashtable>();
	public int actor;

	public PhotonPeer()
	{
		socket = new TcpClient("127.0.0.1", Client.photonServer.Port);
		// UTF8Encoding(false) writes no byte-order mark, and AutoFlush sends each line at once.
		writer = new StreamWriter(socket.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
		var reader = new StreamReader(socket.GetStream(), Encoding.UTF8);
		new Thread(delegate()
		{
			try
			{
				string line;
				// ReadLine returns null when the connection closes; the exception raised once
				// Dispose closes the socket also ends the thread, silently.
				while ((line = reader.ReadLine()) != null)
				{
					var m = (Hashtable)serializer.Unserialize(line);
					lock (received) received.Add(m);
				}
			}
			catch (Exception) { }
		}) { IsBackground = true }.Start();
	}

	/// <summary>
	/// The arguments alternate key and value, so an odd count throws when reading pairs[i + 1].
	/// </summary>
	public void Send(params object[] pairs)
	{
		var m = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2) m[pairs[i]] = pairs[i + 1];
		writer.WriteLine(serializer.Serialize(m));
	}

	/// <summary>Runs the game's frames until a message of that kind (and matching) has arrived; gives the latest.</summary>
	public Hashtable Wait(string ev, Func<Hashtable, bool> match = null)
	{
		Hashtable found = null;
		Assert.True(Client.Until(() =>
		{
			// Received messages are never cleared, so older matches stay visible; LastOrDefault
			// returns the newest one.
			lock (received) found = received.LastOrDefault(m => (string)m["ev"] == ev && (match == null || match(m)));
			return found != null;
		}), "peer got " + ev);
		return found;
	}

	/// <summary>
	/// Unlike Wait, Got and All run no frames and see only what has arrived so far.
	/// </summary>
	public bool Got(string ev, Func<Hashtable, bool> match)
	{
		return All(ev, match).Length > 0;
	}

	public Hashtable[] All(string ev, Func<Hashtable, bool> match)
	{
		lock (received) return received.Where(m => (string)m["ev"] == ev && match(m)).ToArray();
	}

	public void Join(string room)
	{
		Send("op", "join", "room", room, "name", "Пётр");
		actor = (int)Wait("joined")["actor"];
	}

	/// <summary>The peer's own tank, instantiated and given its parameters as the game does; gives its view id.</summary>
	public int Tank(Vector3 at)
	{
		// The id is the actor number times 100000, plus 1: actor 2 gives 200001.
		int view = actor * 100000 + 1;
		Send("op", "inst", "prefab", "Tank2", "p", new ArrayList { (double)at.x, (double)at.y, (double)at.z }, "r", new ArrayList { 0.0, 0.0, 0.0, 1.0 },
			"owner", actor, "views", new ArrayList { view });
		// SetParam is buffered for all players, so clients that join later also receive it.
		Send("op", "rpc", "view", view, "m", "SetParam", "a", new ArrayList { "1300", "150", "1100", "200", "130", "1.8" }, "t", (int)PhotonTargets.AllBuffered);
		return view;
	}

	public void Move(int view, Vector3 to)
	{
		Send("op", "sync", "view", view, "p", new ArrayList { (double)to.x, (double)to.y, (double)to.z }, "r", new ArrayList { 0.0, 0.0, 0.0, 1.0 });
	}

	public void Dispose()
	{
		socket.Close();
	}
}
