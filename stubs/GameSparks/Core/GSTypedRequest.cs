// Stand-in for the GameSparks SDK's GSTypedRequest: the common base of the request builders.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameSparks.Core
{
    /// <summary>
    /// Collects the request's fields; Send hands them to the GameSparksServer stand-in, which logs the
    /// request at once and answers on the next frame, as a network would.
    /// </summary>
    public abstract class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse
    {
        readonly string kind;
        readonly Func<GSData, TResponse> makeResponse;
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        string eventKey;
        bool durable;

        protected GSTypedRequest(string kind, Func<GSData, TResponse> makeResponse)
        {
            this.kind = kind;
            this.makeResponse = makeResponse;
        }

        protected TRequest Set(string key, object value)
        {
            fields[key] = value;
            return (TRequest)this;
        }

        protected TRequest SetKey(string key)
        {
            eventKey = key;
            return (TRequest)this;
        }

        public TRequest SetDurable(bool durable)
        {
            this.durable = durable;
            return (TRequest)this;
        }

        public void Send(Action<TResponse> callback)
        {
            GameSparksServer.SentRequest request = GameSparksServer.Receive(kind, eventKey, fields, durable);
            EngineHost.Post(() =>
            {
                GSData answer = GameSparksServer.Answer(request);
                answer.BaseData["@class"] = "." + typeof(TResponse).Name;
                if (callback != null)
                {
                    callback(makeResponse(answer));
                }
            });
        }
    }
}
