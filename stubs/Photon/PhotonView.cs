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
	/// Runs an RPC on this object's components: every [RPC] method of that name. A last parameter of type
	/// PhotonMessageInfo takes the call's info; the arguments sent take the others, converted to their types as they
	/// arrive from the wire (a player by its actor number). A method returning IEnumerator is started as a coroutine.
	/// </summary>
	internal void ExecuteRpc(string methodName, PhotonPlayer sender, object[] parameters)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour c in GetComponents<UnityEngine.MonoBehaviour>())
			for (Type t = c.GetType(); t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || !m.IsDefined(typeof(RPC), false)) continue;
					ParameterInfo[] ps = m.GetParameters();
					bool withInfo = ps.Length > 0 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
					if (ps.Length - (withInfo ? 1 : 0) != parameters.Length) continue;
					object[] args = new object[ps.Length];
					for (int i = 0; i < parameters.Length; i++)
					{
						Type type = ps[i].ParameterType;
						object a = parameters[i];
						args[i] = a == null || type.IsInstanceOfType(a) ? a : type == typeof(PhotonPlayer) ? PhotonNetwork.Find(a) : type.IsEnum ? Enum.ToObject(type, a) : Convert.ChangeType(a, type);
					}
					if (withInfo) args[ps.Length - 1] = new PhotonMessageInfo { sender = sender };
					found = true;
					object result = m.Invoke(c, args);
					if (result is IEnumerator) c.StartCoroutine((IEnumerator)result);
				}
		if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" that takes " + parameters.Length + " argument(s)");
	}
}
