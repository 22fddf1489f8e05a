using System;
using System.Collections.Generic;
using Facebook.Unity;
using GameSparks.Api.Requests;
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

    /// <summary>
    /// Logs in to Facebook, then connects the backend account with the Facebook token.
    /// </summary>
    public void ConnectWithFacebook()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, OnFacebookLogin);
    }

    private void OnFacebookLogin(ILoginResult result)
    {
        new FacebookConnectRequest().SetAccessToken(result.AccessToken.TokenString).Send((response) =>
        {
            if (!response.HasErrors)
            {
                LocalGameData.GeneralData.SetFBUserID(result.AccessToken.UserId);
                if (OnFacebookConnected != null)
                {
                    OnFacebookConnected();
                }
            }
        });
    }
}
