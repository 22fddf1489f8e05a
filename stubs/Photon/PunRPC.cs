// Stand-in for Photon Unity Networking's PunRPC attribute: marks a method that PhotonView.RPC may call.
using System;

/// <summary>Marks a method as callable through PhotonView.RPC.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}
