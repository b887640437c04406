// Replacement for the GameSparks SDK's API classes (GameSparks.Api), which no registry serves: the
// requests the scripts send, their responses and the matchmaking messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
    public class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse, new()
    {
        protected readonly JsonObject request = new JsonObject();

        protected GSTypedRequest(string type)
        {
            request["@class"] = type;
        }

        protected TRequest Set(string key, JsonNode value)
        {
            request[key] = value;
            return (TRequest)this;
        }

        /// <summary>
        /// Sends the request; the callback gets its answer in a later frame.
        /// </summary>
        public void Send(Action<TResponse> callback)
        {
            GS.Send(request, (answer) => callback(new TResponse { BaseData = answer }));
        }
    }

    public class LogEventRequest : GSTypedRequest<LogEventRequest, LogEventResponse>
    {
        public LogEventRequest() : base(".LogEventRequest")
        {
        }

        public LogEventRequest SetEventKey(string eventKey)
        {
            return Set("eventKey", eventKey);
        }

        public LogEventRequest SetEventAttribute(string key, string value)
        {
            return Set(key, value);
        }

        public LogEventRequest SetEventAttribute(string key, long value)
        {
            return Set(key, value);
        }
    }

    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest() : base(".AuthenticationRequest")
        {
        }

        public AuthenticationRequest SetUserName(string userName)
        {
            return Set("userName", userName);
        }

        public AuthenticationRequest SetPassword(string password)
        {
            return Set("password", password);
        }
    }

    public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
    {
        public AccountDetailsRequest() : base(".AccountDetailsRequest")
        {
        }
    }

    public class MatchmakingRequest : GSTypedRequest<MatchmakingRequest, MatchmakingResponse>
    {
        public MatchmakingRequest() : base(".MatchmakingRequest")
        {
        }

        public MatchmakingRequest SetMatchShortCode(string matchShortCode)
        {
            return Set("matchShortCode", matchShortCode);
        }

        public MatchmakingRequest SetSkill(long skill)
        {
            return Set("skill", skill);
        }
    }

    public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
    {
        public LeaderboardDataRequest() : base(".LeaderboardDataRequest")
        {
        }

        public LeaderboardDataRequest SetLeaderboardShortCode(string leaderboardShortCode)
        {
            return Set("leaderboardShortCode", leaderboardShortCode);
        }

        public LeaderboardDataRequest SetEntryCount(long entryCount)
        {
            return Set("entryCount", entryCount);
        }
    }
}

namespace GameSparks.Api.Responses
{
    public class GSTypedResponse
    {
        public JsonObject BaseData;

        public bool HasErrors
        {
            get { return BaseData["error"] != null; }
        }

        public GSData Errors
        {
            get { return HasErrors ? new GSData(BaseData["error"].AsObject()) : null; }
        }

        public GSData ScriptData
        {
            get { return new GSData(BaseData["scriptData"] as JsonObject); }
        }

        protected long? Number(string key)
        {
            return new GSData(BaseData).GetLong(key);
        }
    }

    public class LogEventResponse : GSTypedResponse
    {
    }

    public class AuthenticationResponse : GSTypedResponse
    {
    }

    public class MatchmakingResponse : GSTypedResponse
    {
    }

    public class AccountDetailsResponse : GSTypedResponse
    {
        public string DisplayName
        {
            get { return BaseData["displayName"]?.ToString(); }
        }

        public long? Currency1 { get { return Number("currency1"); } }
        public long? Currency2 { get { return Number("currency2"); } }
        public long? Currency3 { get { return Number("currency3"); } }
        public long? Currency4 { get { return Number("currency4"); } }
        public long? Currency5 { get { return Number("currency5"); } }
        public long? Currency6 { get { return Number("currency6"); } }
    }

    public class LeaderboardDataResponse : GSTypedResponse
    {
        public class _LeaderboardData
        {
            /// <summary>
            /// The entry as the backend keeps it, its own fields (such as RATIO) included.
            /// </summary>
            public JsonObject JSONData;

            public long? Rank
            {
                get { return new GSData(JSONData).GetLong("rank"); }
            }

            public string UserName
            {
                get { return JSONData["userName"]?.ToString(); }
            }
        }

        public IEnumerable<_LeaderboardData> Data
        {
            get { return BaseData["data"].AsArray().Select(entry => new _LeaderboardData { JSONData = entry.AsObject() }); }
        }
    }
}

namespace GameSparks.Api.Messages
{
    public class MatchFoundMessage
    {
        public class _Participant
        {
            public string Id;
            public string DisplayName;
            public int? PeerId;
        }

        /// <summary>
        /// Called with each match found for this player.
        /// </summary>
        public static Action<MatchFoundMessage> Listener;

        public readonly string Host;
        public readonly int? Port;
        public readonly string AccessToken;
        public readonly string MatchId;
        public readonly IEnumerable<_Participant> Participants;

        public MatchFoundMessage(JsonObject message)
        {
            GSData data = new GSData(message);
            Host = data.GetString("host");
            Port = data.GetInt("port");
            AccessToken = data.GetString("accessToken");
            MatchId = data.GetString("matchId");
            Participants = message["participants"].AsArray().Select(p => new GSData(p.AsObject())).Select(p => new _Participant { Id = p.GetString("id"), DisplayName = p.GetString("displayName"), PeerId = p.GetInt("peerId") }).ToList();
        }
    }

    public class MatchNotFoundMessage
    {
        /// <summary>
        /// Called when matchmaking found nobody for this player.
        /// </summary>
        public static Action<MatchNotFoundMessage> Listener;
    }
}
