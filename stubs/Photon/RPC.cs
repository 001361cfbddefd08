// Stands in for Photon PUN's client: the [RPC] attribute marking methods a PhotonView may call.
using System;

[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute
{
}
