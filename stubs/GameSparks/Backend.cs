// Stand-in for the GameSparks backend (the game's cloud code) and its real-time server, which
// can't be had here: it listens in this process at the settings' URL, checks the connection's
// HMAC, and answers the game's requests and events from a small in-memory store of players.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using GameSparks.Core;
using GameSparks.Platforms;
using GameSparks.RT;
using UnityEngine;

namespace GameSparks.Backend
{
    public class GameSparksBackend
    {
        class Player
        {
            public string Id, UserName, Password, DisplayName;
            /// <summary>
            /// Currency 1 gold, 2 rank points, 3 stars, 4 to 6 arena 1 to 3 tickets.
            /// </summary>
            public long[] Currency = new long[7];
            public int? Created;
            public int Wins, Losses, RatioWins, RatioLosses, Bet;
            public long BonusTimer;
            public Dictionary<string, string> Look;
            public string[] Chests = new string[4], ChestTimes = new string[4];
            public string Tournament, TournamentStatus;
            public int TournamentStreak;
            public BotMatch Bot;
        }

        class BotMatch
        {
            public int Bet, MyLives = 3, BotLives = 3;
        }

        class Connection
        {
            public GameSparksWebSocket Socket;
            public string Nonce;
            public bool Ready;
            public Player Player;
        }

        class Waiting
        {
            public Player Player;
            public string ShortCode, AccessToken;
            public long Skill;
            public int Port;
        }

        class Refused : Exception
        {
            public readonly JsonObject Error;

            public Refused(string key, string value)
            {
                Error = new JsonObject { [key] = value };
            }
        }

        static readonly string[] LookKeys = { "HEAD", "HAIR", "HAIRCOLOR", "EYEBROWS", "EYEBROWSCOLOR", "EYES", "EYESCOLOR", "MOUTH", "BEARD", "BEARDCOLOR", "BODY", "BODYCOLOR", "HELMET", "ARMOR", "BACK" };
        static readonly string[] Moves = { "Rock", "Paper", "Scissors" };

        readonly List<Player> players = new List<Player>();
        readonly List<Waiting> queue = new List<Waiting>();
        readonly List<Action> messages = new List<Action>();
        /// <summary>
        /// Matched players of the queue, whose device is not here, for JoinRoom.
        /// </summary>
        readonly Dictionary<Player, Waiting> waitingDevices = new Dictionary<Player, Waiting>();
        int nextPort = 7901;
        string secret;

        /// <summary>
        /// Where the bot's moves come from.
        /// </summary>
        public System.Random Random = new System.Random();

        /// <summary>
        /// What the other devices joined by JoinRoom received, one line a packet.
        /// </summary>
        public readonly List<string> Received = new List<string>();

        public void Listen(string url, string secret)
        {
            this.secret = secret;
            GameSparksWebSocket.Listen(url, Accept);
        }

        #region Setup
        public void AddPlayer(string userName, string password, string displayName)
        {
            players.Add(new Player { Id = "P" + (players.Count + 1), UserName = userName, Password = password, DisplayName = displayName });
        }

        public void SetCurrencies(string userName, long gold, long rankPoints, long stars, long arena1Tickets, long arena2Tickets, long arena3Tickets)
        {
            Find(userName).Currency = new long[] { 0, gold, rankPoints, stars, arena1Tickets, arena2Tickets, arena3Tickets };
        }

        /// <summary>
        /// A chest in slot 0 to 3; time null while locked, "0" when ready.
        /// </summary>
        public void SetChest(string userName, int slot, string type, string time)
        {
            Find(userName).Chests[slot] = type;
            Find(userName).ChestTimes[slot] = time;
        }

        public void SetBonusTimer(string userName, double minutesFromNow)
        {
            Find(userName).BonusTimer = DateTimeOffset.UtcNow.AddMinutes(minutesFromNow).ToUnixTimeMilliseconds();
        }

        public void SetTournament(string userName, string tournament, int streak, string status)
        {
            Player player = Find(userName);
            player.Tournament = tournament;
            player.TournamentStreak = streak;
            player.TournamentStatus = status;
        }

        /// <summary>
        /// Gives a player the hero another has made, so that there are rivals to meet.
        /// </summary>
        public void CopyHero(string fromUserName, string toUserName)
        {
            Find(toUserName).Look = new Dictionary<string, string>(Find(fromUserName).Look);
            Find(toUserName).Created = 1;
        }

        /// <summary>
        /// Puts a player with no device here in the matchmaking queue.
        /// </summary>
        public void QueueForMatch(string userName, string shortCode, long skill)
        {
            queue.Add(new Waiting { Player = Find(userName), ShortCode = shortCode, Skill = skill });
        }

        /// <summary>
        /// Joins a queued player to the room of its match as the other device; what it receives
        /// goes to Received.
        /// </summary>
        public void JoinRoom(string userName)
        {
            Waiting match = waitingDevices[Find(userName)];
            RealTimeServer.Join(GameSparksSettings.RealTimeHost, match.Port, match.AccessToken, (packet) =>
            {
                string line = userName + " received op " + packet.OpCode + " from peer " + packet.Sender + ": " + string.Join(", ", packet.Data.values.OrderBy(v => v.Key).Select(v => v.Key + "=" + v.Value));
                Received.Add(line);
                Debug.Log(line);
            });
        }
        #endregion

        Player Find(string userName)
        {
            return players.First(p => p.UserName == userName);
        }

        Action<string> Accept(GameSparksWebSocket socket)
        {
            Connection connection = new Connection { Socket = socket, Nonce = Guid.NewGuid().ToString() };
            socket.Receive(new JsonObject { ["@class"] = ".AuthenticatedConnectResponse", ["nonce"] = connection.Nonce }.ToJsonString());
            return (text) => Receive(connection, JsonNode.Parse(text).AsObject());
        }

        void Receive(Connection connection, JsonObject request)
        {
            string type = request["@class"].ToString();
            if (type == ".AuthenticatedConnectRequest")
            {
                connection.Ready = request["hmac"]?.ToString() == GameSparksUtil.MakeHmac(connection.Nonce, secret);
                if (!connection.Ready)
                {
                    connection.Socket.Receive(new JsonObject { ["@class"] = ".AuthenticatedConnectResponse", ["error"] = new JsonObject { ["hmac"] = "INVALID" } }.ToJsonString());
                    connection.Socket.Close();
                    return;
                }
                connection.Socket.Receive(new JsonObject { ["@class"] = ".AuthenticatedConnectResponse", ["sessionId"] = Guid.NewGuid().ToString() }.ToJsonString());
                return;
            }
            if (!connection.Ready)
            {
                return;
            }
            JsonObject response = new JsonObject { ["@class"] = type.Replace("Request", "Response"), ["requestId"] = request["requestId"]?.ToString() };
            try
            {
                Answer(connection, request, response);
            }
            catch (Refused refused)
            {
                response["error"] = refused.Error;
            }
            connection.Socket.Receive(response.ToJsonString());
            messages.ForEach(send => send());
            messages.Clear();
        }

        void Answer(Connection connection, JsonObject request, JsonObject response)
        {
            GSData data = new GSData(request);
            string type = request["@class"].ToString();
            if (type == ".AuthenticationRequest")
            {
                Player found = players.FirstOrDefault(p => p.UserName == data.GetString("userName") && p.Password == data.GetString("password"));
                if (found == null)
                {
                    throw new Refused("DETAILS", "UNRECOGNISED");
                }
                // The answer carries only the user id and display name; a GameSparks
                // AuthenticationResponse also carries fields such as authToken and newPlayer,
                // which this stub leaves out.
                connection.Player = found;
                response["userId"] = found.Id;
                response["displayName"] = found.DisplayName;
                return;
            }
            Player player = connection.Player ?? throw new Refused("authentication", "NOTAUTHORIZED");
            if (type == ".AccountDetailsRequest")
            {
                response["displayName"] = player.DisplayName;
                response["userId"] = player.Id;
                for (int i = 1; i <= 6; i++)
                {
                    response["currency" + i] = player.Currency[i];
                }
            }
            else if (type == ".MatchmakingRequest")
            {
                Matchmaking(connection, data.GetString("matchShortCode"), data.GetLong("skill") ?? 0);
            }
            else if (type == ".LeaderboardDataRequest")
            {
                if (data.GetString("leaderboardShortCode") != "RATIO_LEADERBOARD")
                {
                    throw new Refused("leaderboardShortCode", "INVALID");
                }
                var ranked = players.Where(p => p.RatioWins + p.RatioLosses > 0).OrderByDescending(p => (double)p.RatioWins / (p.RatioWins + p.RatioLosses)).Take((int)(data.GetLong("entryCount") ?? 100));
                response["data"] = new JsonArray(ranked.Select((p, i) => (JsonNode)new JsonObject { ["rank"] = i + 1, ["userName"] = p.DisplayName, ["userId"] = p.Id, ["RATIO"] = (double)p.RatioWins / (p.RatioWins + p.RatioLosses) }).ToArray());
            }
            else
            {
                JsonObject scriptData = new JsonObject();
                Event(player, data.GetString("eventKey"), data, scriptData);
                response["scriptData"] = scriptData;
            }
        }

        void Event(Player player, string eventKey, GSData data, JsonObject scriptData)
        {
            switch (eventKey)
            {
                case "LOAD_PLAYER":
                    if (player.Created != null)
                    {
                        scriptData["CREATED"] = player.Created;
                    }
                    scriptData["WINS"] = player.Wins;
                    scriptData["LOSSES"] = player.Losses;
                    scriptData["BONUSSKULLIESTIMER"] = player.BonusTimer;
                    break;
                case "SET_CREATED":
                    player.Created = 0;
                    break;
                case "CREATE_CHARACTER":
                    player.Look = LookKeys.ToDictionary(key => key, key => data.GetString(key) ?? throw new Refused(key, "REQUIRED"));
                    player.Created = 1;
                    break;
                case "LOAD_DUMMY":
                    SendLook(player, scriptData);
                    break;
                case "LOAD_ENEMY":
                case "GETHEADS":
                    SendLook(players.FirstOrDefault(p => p.Id == data.GetString("ID")) ?? throw new Refused("ID", "UNKNOWN"), scriptData);
                    break;
                case "GET_CHESTS":
                    for (int i = 0; i < 4; i++)
                    {
                        if (player.Chests[i] != null)
                        {
                            scriptData["CHEST" + i] = player.Chests[i];
                        }
                        if (player.ChestTimes[i] != null)
                        {
                            scriptData["CHESTTIME" + i] = player.ChestTimes[i];
                        }
                    }
                    break;
                case "SAVEBET":
                    player.Bet = data.GetInt("BET") ?? 0;
                    scriptData["GOLD"] = player.Currency[1];
                    break;
                case "START_BOT":
                    int bet = data.GetInt("BET") ?? 0;
                    if (player.Currency[1] >= bet)
                    {
                        player.Bot = new BotMatch { Bet = bet };
                    }
                    scriptData["GOLD"] = player.Currency[1];
                    scriptData["DISPLAYNAME"] = player.DisplayName;
                    break;
                case "BOT_MOVE":
                    BotMove(player, data.GetInt("MOVE") ?? 0, scriptData);
                    break;
                case "STARTTOUR":
                    int ticket = data.GetInt("TICKET") ?? 0;
                    if (ticket < 1 || ticket > 3 || player.Currency[3 + ticket] < 1)
                    {
                        throw new Refused("TICKET", "NONE");
                    }
                    player.Currency[3 + ticket] -= 1;
                    SetTournament(player.UserName, "TOUR" + ticket, 0, "UNFINISHED");
                    scriptData["TOURNAMENT"] = player.Tournament;
                    break;
                case "GETTOUR":
                    if (player.Tournament != null)
                    {
                        scriptData["TOURNAMENT"] = player.Tournament;
                        scriptData["TOURNAMENTSTREAK"] = player.TournamentStreak;
                        scriptData["TOURNAMENTSTATUS"] = player.TournamentStatus;
                        // Players meet in the same arena at the same streak.
                        scriptData["SKILL"] = int.Parse(player.Tournament.Substring(4)) * 100 + player.TournamentStreak;
                    }
                    break;
                case "FINISH_TOUR":
                    SetTournament(player.UserName, null, 0, null);
                    break;
                case "GETTOURIDS":
                    int head = 1;
                    foreach (Player rival in players.Where(p => p != player && p.Look != null).Take(12))
                    {
                        scriptData["HEAD" + head++] = rival.Id;
                    }
                    break;
                case "SUBMIT_RATIO":
                    player.RatioWins += int.Parse(data.GetString("WIN") ?? "0");
                    player.RatioLosses += int.Parse(data.GetString("LOSE") ?? "0");
                    break;
                default:
                    throw new Refused("eventKey", "UNKNOWN");
            }
        }

        static void SendLook(Player player, JsonObject scriptData)
        {
            if (player.Look == null)
            {
                throw new Refused("LOOK", "NONE");
            }
            foreach (KeyValuePair<string, string> part in player.Look)
            {
                scriptData[part.Key] = part.Value;
            }
        }

        /// <summary>
        /// Rock beats scissors, scissors paper, paper rock; a match ends when a side has no lives,
        /// and the bet then goes to or from the gold.
        /// </summary>
        void BotMove(Player player, int move, JsonObject scriptData)
        {
            BotMatch match = player.Bot;
            if (match == null || move < 1 || move > 3)
            {
                throw new Refused("MOVE", "NO_MATCH");
            }
            int botMove = Random.Next(1, 4);
            int outcome = (move - botMove + 3) % 3;
            if (outcome == 1)
            {
                match.BotLives -= 1;
            }
            else if (outcome == 2)
            {
                match.MyLives -= 1;
            }
            scriptData["STATUS"] = outcome == 1 ? "You win!" : outcome == 2 ? "You lose!" : "Draw!";
            scriptData["MYMOVE"] = Moves[move - 1];
            scriptData["BOTMOVE"] = Moves[botMove - 1];
            scriptData["ENDMATCHDATA"] = match.BotLives == 0 ? "Win" : match.MyLives == 0 ? "Lose" : "Play";
            if (match.BotLives == 0 || match.MyLives == 0)
            {
                scriptData["OLDGOLD"] = player.Currency[1];
                scriptData["GOLDGAIN"] = match.Bet;
                player.Currency[1] += match.BotLives == 0 ? match.Bet : -match.Bet;
                scriptData["TOTALGOLD"] = player.Currency[1];
                if (match.BotLives == 0)
                {
                    player.Wins += 1;
                }
                else
                {
                    player.Losses += 1;
                }
                player.Bot = null;
            }
        }

        /// <summary>
        /// Pairs the player with one waiting with the same code and skill, or says none is found.
        /// </summary>
        void Matchmaking(Connection connection, string shortCode, long skill)
        {
            Player player = connection.Player;
            // The rival must have the same short code and exactly the same skill. A player with no
            // rival waiting gets a MatchNotFoundMessage at once and is never added to the queue.
            // GameSparks instead keeps the player in matchmaking for the match's configured time
            // and widening skill thresholds, and only then reports no match.
            Waiting other = queue.FirstOrDefault(w => w.Player != player && w.ShortCode == shortCode && w.Skill == skill);
            if (other == null)
            {
                messages.Add(() => connection.Socket.Receive(new JsonObject { ["@class"] = ".MatchNotFoundMessage" }.ToJsonString()));
                return;
            }
            queue.Remove(other);
            other.Port = nextPort++;
            other.AccessToken = Guid.NewGuid().ToString();
            waitingDevices[other.Player] = other;
            string accessToken = Guid.NewGuid().ToString();
            RealTimeServer.Open(GameSparksSettings.RealTimeHost, other.Port, new Dictionary<string, int> { [other.AccessToken] = 1, [accessToken] = 2 });
            string message = new JsonObject
            {
                ["@class"] = ".MatchFoundMessage",
                ["host"] = GameSparksSettings.RealTimeHost,
                ["port"] = other.Port,
                ["accessToken"] = accessToken,
                ["matchId"] = Guid.NewGuid().ToString(),
                ["participants"] = new JsonArray(new[] { other.Player, player }.Select((p, i) => (JsonNode)new JsonObject { ["id"] = p.Id, ["displayName"] = p.DisplayName, ["peerId"] = i + 1 }).ToArray())
            }.ToJsonString();
            messages.Add(() => connection.Socket.Receive(message));
        }
    }

    /// <summary>
    /// Stand-in for the real-time server: rooms at a host and port, whose peers join with their
    /// access token; what one sends reaches the others.
    /// </summary>
    public static class RealTimeServer
    {
        class Room
        {
            public Dictionary<string, int> Tokens;
            public readonly Dictionary<int, Action<RTPacket>> Peers = new Dictionary<int, Action<RTPacket>>();
        }

        static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

        public static void Open(string host, int port, Dictionary<string, int> tokens)
        {
            rooms[host + ":" + port] = new Room { Tokens = tokens };
        }

        /// <summary>
        /// The peer id of the token's holder, or null where the room or the token is unknown.
        /// </summary>
        public static int? Join(string host, int port, string accessToken, Action<RTPacket> onPacket)
        {
            if (!rooms.TryGetValue(host + ":" + port, out Room room) || !room.Tokens.TryGetValue(accessToken, out int peerId))
            {
                return null;
            }
            room.Peers[peerId] = onPacket;
            return peerId;
        }

        public static void Send(string host, int port, int sender, int opCode, RTData data)
        {
            foreach (KeyValuePair<int, Action<RTPacket>> peer in rooms[host + ":" + port].Peers.Where(p => p.Key != sender).ToList())
            {
                RTData copy = RTData.Get();
                foreach (KeyValuePair<uint, object> value in data.values)
                {
                    copy.values[value.Key] = value.Value;
                }
                peer.Value(new RTPacket { OpCode = opCode, Sender = sender, Data = copy });
            }
        }
    }
}
