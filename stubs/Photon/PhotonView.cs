// Stands in for Photon PUN's client: PhotonView, the networked identity of a GameObject.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;
	public int ownerId; // actor number of the owner; 0 for a scene object, which the master client controls
	public Component observed;
	public ViewSynchronization synchronization;
	public OnSerializeTransform onSerializeTransformOption;
	public OnSerializeRigidBody onSerializeRigidBodyOption;

	public PhotonPlayer owner { get { return PhotonNetwork.players.Find(p => p.ID == ownerId); } }

	public bool isMine { get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, targetPlayer, parameters);
	}

	/// <summary>
	/// Runs an arrived RPC on this object's components: every [RPC] method of that name. A last parameter of type
	/// PhotonMessageInfo takes the call's info and the others take the first arguments sent (any more are dropped);
	/// a method returning IEnumerator is started as a coroutine of its component.
	/// </summary>
	internal void ExecuteRpc(string methodName, PhotonPlayer sender, object[] parameters)
	{
		foreach (UnityEngine.MonoBehaviour c in GetComponents<UnityEngine.MonoBehaviour>())
			for (Type t = c.GetType(); t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || !m.IsDefined(typeof(RPC), false)) continue;
					ParameterInfo[] ps = m.GetParameters();
					object[] args = parameters;
					if (ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo))
					{
						args = new object[ps.Length];
						Array.Copy(parameters, args, Math.Min(parameters.Length, ps.Length - 1));
						args[ps.Length - 1] = new PhotonMessageInfo { sender = sender };
					}
					object result = m.Invoke(c, args);
					if (result is IEnumerator) c.StartCoroutine((IEnumerator)result);
				}
	}
}
