using System;
using UnityEngine;

/// <summary>
/// Facebook login linked to the backend account.
/// </summary>
public class GameSparksConnectionHandler : MonoBehaviour
{
    /// <summary>
    /// Raised when the Facebook login has succeeded.
    /// </summary>
    public event Action OnFacebookConnected;

    public void ConnectWithFacebook()
    {
    }
}
