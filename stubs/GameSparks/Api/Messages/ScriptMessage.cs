// Stand-in for the GameSparks SDK's ScriptMessage: a message a cloud script sends to the player.
using System;
using GameSparks.Core;

namespace GameSparks.Api.Messages
{
    /// <summary>
    /// Pushed by the server (GameSparksServer.PushScriptMessage) to the static Listener; ExtCode names
    /// the kind of message and Data carries its content.
    /// </summary>
    public class ScriptMessage
    {
        public static Action<ScriptMessage> Listener;

        public ScriptMessage(GSData data)
        {
            BaseData = data ?? new GSData();
        }

        public GSData BaseData { get; private set; }

        public string ExtCode
        {
            get { return BaseData.GetString("extCode"); }
        }

        public GSData Data
        {
            get { return BaseData.GetGSData("data"); }
        }
    }
}
