// Stand-in for Photon Unity Networking's PhotonView: network identity of a GameObject and its RPCs.
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>Who an RPC goes to.</summary>
public enum PhotonTargets { All, Others, AllBuffered, OthersBuffered }

/// <summary>
/// Network identity of a GameObject. RPC (in a room) runs at once the [PunRPC] method of that name on each
/// script of this GameObject, for every target that includes this client; Others reaches nobody.
/// </summary>
public class PhotonView : MonoBehaviour
{
    [SerializeField] private int mViewID;
    [SerializeField] private int mOwnerId;

    public int viewID { get => mViewID; set => mViewID = value; }
    public int ownerId { get => mOwnerId; set => mOwnerId = value; }

    // A scene view (owner 0) belongs to the master client.
    public bool isMine => ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient);

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (PhotonNetwork.room == null)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" is not executed.");
            return;
        }
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered)
        {
            return;
        }
        object[] args = parameters ?? new object[0];
        object[] withInfo = new object[args.Length + 1];
        args.CopyTo(withInfo, 0);
        withInfo[args.Length] = new PhotonMessageInfo(PhotonNetwork.player, this);
        bool found = false;
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            MethodInfo method = Find(behaviour.GetType(), methodName, args, withInfo);
            if (method != null)
            {
                found = true;
                Run(behaviour, method, method.GetParameters().Length == args.Length ? args : withInfo);
            }
        }
        if (!found)
        {
            Debug.LogError("PhotonView " + viewID + " has no [PunRPC] method \"" + methodName + "\" for " + args.Length + " argument(s).");
        }
    }

    // The most derived [PunRPC] method of that name that takes the arguments, with or without the info.
    private static MethodInfo Find(System.Type type, string methodName, object[] args, object[] withInfo)
    {
        for (; type != null; type = type.BaseType)
        {
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name == methodName && method.IsDefined(typeof(PunRPC), true) && (Fits(method, args) || Fits(method, withInfo)))
                {
                    return method;
                }
            }
        }
        return null;
    }

    private static bool Fits(MethodInfo method, object[] args)
    {
        ParameterInfo[] parameters = method.GetParameters();
        if (parameters.Length != args.Length)
        {
            return false;
        }
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == null ? parameters[i].ParameterType.IsValueType : !parameters[i].ParameterType.IsInstanceOfType(args[i]))
            {
                return false;
            }
        }
        return true;
    }

    private static void Run(MonoBehaviour behaviour, MethodInfo method, object[] args)
    {
        try
        {
            if (method.Invoke(behaviour, args) is IEnumerator routine)
            {
                behaviour.StartCoroutine(routine);
            }
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}
