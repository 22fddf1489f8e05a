// Stand-in for the GameSparks SDK's LogEventRequest: runs a server event with attributes.
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    /// <summary>
    /// Names a server event (SetEventKey) and its attributes; the server answers with the event's
    /// scriptData.
    /// </summary>
    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest()
            : base("LogEventRequest", data => new LogEventResponse(data))
        {
        }

        public LogEventRequest SetEventKey(string eventKey)
        {
            return SetKey(eventKey);
        }

        public LogEventRequest SetEventAttribute(string key, string value)
        {
            return Set(key, value);
        }

        public LogEventRequest SetEventAttribute(string key, long value)
        {
            return Set(key, value);
        }

        public LogEventRequest SetEventAttribute(string key, List<int> value)
        {
            return Set(key, value == null ? null : new List<int>(value));
        }
    }
}
