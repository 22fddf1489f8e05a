// Stand-in for the GameSparks SDK's LogEventResponse: the answer to a LogEventRequest.
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
    /// <summary>
    /// The event's answer; its cloud-script output is in ScriptData.
    /// </summary>
    public class LogEventResponse : GSTypedResponse
    {
        public LogEventResponse(GSData response)
            : base(response)
        {
        }
    }
}
