// Stand-in for the Facebook SDK for Unity's FB (Facebook.Unity): init and login of a stand-in user.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>Called when FB.Init has finished.</summary>
    public delegate void InitDelegate();

    /// <summary>Called when Facebook hides or shows the game.</summary>
    public delegate void HideUnityDelegate(bool isUnityShown);

    /// <summary>Receives the result of a Facebook call.</summary>
    public delegate void FacebookDelegate<T>(T result);

    /// <summary>
    /// The SDK's entry point. Init finishes on the next frame; login (after Init) gives the stand-in user
    /// StandInUserId and a token on the next frame.
    /// </summary>
    public static class FB
    {
        public const string StandInUserId = "100000000000001";

        static FB()
        {
            EngineHost.Resetting += () =>
            {
                IsInitialized = false;
                AccessToken.CurrentAccessToken = null;
            };
        }

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            EngineHost.Post(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            if (!IsInitialized)
            {
                throw new InvalidOperationException("Facebook object is not yet loaded.  Did you call FB.Init()?");
            }
            EngineHost.Post(() =>
            {
                AccessToken.CurrentAccessToken = new AccessToken("stand-in-token-" + StandInUserId, StandInUserId);
                callback?.Invoke(new LoginResult(AccessToken.CurrentAccessToken));
            });
        }
    }
}
