// Stand-in for the GameSparks SDK's GS: the connection and session state of the client.
using UnityEngine;

namespace GameSparks.Core
{
    /// <summary>
    /// Session state. Authenticated turns true when an authentication request is answered; EngineHost.Reset
    /// logs out.
    /// </summary>
    public static class GS
    {
        static GS()
        {
            EngineHost.Resetting += () => Authenticated = false;
        }

        public static bool Authenticated { get; internal set; }
    }
}
