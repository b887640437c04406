// Replacement for the GameSparks SDK's core (GameSparks.Core), which no registry serves: the
// settings, the connection that carries requests as JSON and hands answers and messages on in the
// frame loop, GSData and the HMAC helper.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using GameSparks.Api.Messages;
using GameSparks.Platforms;
using UnityEngine;

namespace GameSparks.Core
{
    public static class GameSparksSettings
    {
        /// <summary>
        /// Where the backend listens: this machine.
        /// </summary>
        public static string ServiceUrl = "ws://localhost:7900/gamesparks";
        public static string RealTimeHost = "localhost";
        public static string ApiSecret = "rps-dev-secret";
        /// <summary>
        /// Milliseconds a request waits for its answer before it fails.
        /// </summary>
        public static int RequestTimeout = 15000;
    }

    public static class GameSparksUtil
    {
        /// <summary>
        /// HMAC-SHA256 of the text with the secret, in base64.
        /// </summary>
        public static string MakeHmac(string stringToHmac, string secret)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secret)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(stringToHmac)));
            }
        }
    }

    public class GSData
    {
        readonly JsonObject data;

        public GSData(JsonObject data)
        {
            this.data = data ?? new JsonObject();
        }

        public string JSON
        {
            get { return data.ToJsonString(); }
        }

        public double? GetNumber(string key)
        {
            return data[key] is JsonValue value && value.TryGetValue(out double number) ? number : (double?)null;
        }

        public int? GetInt(string key)
        {
            return (int?)GetNumber(key);
        }

        public long? GetLong(string key)
        {
            return (long?)GetNumber(key);
        }

        public string GetString(string key)
        {
            return data[key]?.ToString();
        }
    }

    /// <summary>
    /// The connection: opened by the platform when it starts, answers come back in a later frame.
    /// </summary>
    public static class GS
    {
        class Pending
        {
            public Action<JsonObject> Answer;
            public DateTime Sent;
        }

        internal static PlatformBase Platform;
        static IGameSparksWebSocket socket;
        static bool connected;
        static int nextRequestId;
        static readonly Queue<string> received = new Queue<string>();
        static readonly List<JsonObject> unsent = new List<JsonObject>();
        static readonly Dictionary<string, Pending> pending = new Dictionary<string, Pending>();

        internal static void Initialise(PlatformBase platform)
        {
            Platform = platform;
            connected = false;
            received.Clear();
            unsent.Clear();
            pending.Clear();
            platform.GetTimer().Initialize(1000, FailLateRequests);
            socket = platform.GetSocket(GameSparksSettings.ServiceUrl, received.Enqueue, () => connected = false, () => Debug.Log("GS| Socket open"), (error) => Debug.LogError("GS| " + error));
            socket.Open();
        }

        internal static void Send(JsonObject request, Action<JsonObject> answer)
        {
            string requestId = (++nextRequestId).ToString();
            request["requestId"] = requestId;
            pending[requestId] = new Pending { Answer = answer, Sent = DateTime.UtcNow };
            if (connected)
            {
                socket.Send(request.ToJsonString());
            }
            else
            {
                unsent.Add(request);
            }
        }

        /// <summary>
        /// Hands on what has arrived, from the platform's Update; what a callback causes to arrive
        /// waits for the next frame.
        /// </summary>
        internal static void Update()
        {
            for (int count = received.Count; count > 0; count--)
            {
                Handle(JsonNode.Parse(received.Dequeue()).AsObject());
            }
        }

        static void Handle(JsonObject message)
        {
            string type = message["@class"]?.ToString();
            if (type == ".AuthenticatedConnectResponse" && message["nonce"] != null)
            {
                socket.Send(new JsonObject { ["@class"] = ".AuthenticatedConnectRequest", ["hmac"] = Platform.MakeHmac(message["nonce"].ToString(), GameSparksSettings.ApiSecret) }.ToJsonString());
            }
            else if (type == ".AuthenticatedConnectResponse" && message["sessionId"] != null)
            {
                connected = true;
                unsent.ForEach(request => socket.Send(request.ToJsonString()));
                unsent.Clear();
            }
            else if (type == ".MatchFoundMessage")
            {
                MatchFoundMessage.Listener?.Invoke(new MatchFoundMessage(message));
            }
            else if (type == ".MatchNotFoundMessage")
            {
                MatchNotFoundMessage.Listener?.Invoke(new MatchNotFoundMessage());
            }
            else if (message["requestId"] != null && pending.Remove(message["requestId"].ToString(), out Pending request))
            {
                request.Answer(message);
            }
            else
            {
                Debug.LogError("GS| Unexpected message " + message.ToJsonString());
            }
        }

        static void FailLateRequests()
        {
            DateTime late = DateTime.UtcNow.AddMilliseconds(-GameSparksSettings.RequestTimeout);
            foreach (string requestId in pending.Where(p => p.Value.Sent <= late).Select(p => p.Key).ToList())
            {
                Pending request = pending[requestId];
                pending.Remove(requestId);
                unsent.RemoveAll(r => r["requestId"].ToString() == requestId);
                request.Answer(new JsonObject { ["error"] = new JsonObject { ["error"] = "timeout" } });
            }
        }
    }
}
