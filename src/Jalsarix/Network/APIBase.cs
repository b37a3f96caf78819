using System;
using LitJson;
using UnityEngine;

namespace Jalsarix.Network
{
    /// <summary>
    /// Where a request goes: its HTTP method and its route under NetworkConfig.Domain.
    /// </summary>
    public abstract class APIOperation
    {
        public string method = "GET";

        public abstract string route { get; }
    }

    /// <summary>
    /// The body of a request. The base fields name the client and the moment the input was made;
    /// ToJson sends every public field of the request's own type unless it overrides it.
    /// </summary>
    public class APIInput
    {
        public string client_name;
        public string client_version;
        public long timestamp;

        public APIInput()
        {
            client_name = Client.Config.ClientName;
            client_version = Application.version;
            timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        public virtual string ToJson()
        {
            return JsonMapper.ToJson(this);
        }
    }

    /// <summary>
    /// The answer of a request: the response body as text, which each output parses as it needs.
    /// </summary>
    public class APIOutput
    {
        public string output;
    }
}
