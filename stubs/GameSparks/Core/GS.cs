// Stand-in for the GameSparks SDK's GS: the connection and session state of the client.
using UnityEngine;

namespace GameSparks.Core
{
    /// <summary>
    /// Session flags. Authenticated turns true when an authentication request is answered; Available is
    /// true unless Disconnect was called. EngineHost.Reset logs out and reconnects.
    /// </summary>
    public static class GS
    {
        static GS()
        {
            EngineHost.Resetting += () =>
            {
                Authenticated = false;
                Available = true;
            };
        }

        public static bool Authenticated { get; internal set; }

        public static bool Available { get; private set; } = true;

        /// <summary>Logs the player out: later requests need a new authentication.</summary>
        public static void Reset()
        {
            Authenticated = false;
        }

        /// <summary>Drops the connection: requests sent while disconnected answer with an error.</summary>
        public static void Disconnect()
        {
            Available = false;
        }
    }
}
