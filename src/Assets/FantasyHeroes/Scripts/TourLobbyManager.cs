/*
 * Runs the tournament lobby. FindPlayersTournament gets the player's skill from the server through
 * a GETTOUR log event, then sends a matchmaking request with that skill, and separately fills in
 * the local player's display name. Start registers the message listeners, so it must run before a
 * match can be reported. When a match is found, OnMatchFound names the opponent and loads their
 * dummy, swaps the tournament canvas for the in-game one, starts the real-time session and picks a
 * random background. The player 1 label is the shared state that tells the local player apart from
 * opponents.
 */
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;
using GameSparks.RT;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using TMPro;

namespace Assets.FantasyHeroes.Scripts {
    public class TourLobbyManager : MonoBehaviour {

        public TextMeshPro matchMakingText;

        public TextMeshPro player1Text;
        public TextMeshPro player2Text;

        public GameObject findMatchBttn;
        public GameObject inGameCanvas;
        public GameObject tournamentCanvas;

        public Character myDummy;

        public Character enemyDummy;

        

        public string displayName;
        private RTSessionInfo tempRTSessionInfo;
        public LoadDummy loader;

        public SpriteRenderer inGameBackground;
        public static Sprite level1;
        public static Sprite level2;
        public static Sprite level3;
        public static Sprite level4;
        public static Sprite level5;
        public static Sprite level6;
        public static Sprite level7;
        public static Sprite level8;
        public static Sprite level9;
        public static Sprite level10;
        public static Sprite level11;
        public static Sprite level12;
        public static Sprite level13;
        public static Sprite level14;
        public static Sprite level15;
        /// <summary>
        /// Candidate backgrounds; OnMatchFound picks from whatever this list holds at the moment a
        /// match is found.
        /// </summary>
        public List<Sprite> backgroundArray = new List<Sprite>{level1, level2, level3, level4, level5, level6, level7, level8, level9, level10, level11, level12, level13, level14, level15};

        public void Start() {
            // Assigned rather than added, so this replaces any earlier not-found handler; it only
            // updates the status text.
            MatchNotFoundMessage.Listener = (message) => {
                matchMakingText.text = "No Match Found...";
            };

            MatchFoundMessage.Listener += OnMatchFound;
        }

        /// <summary>
        /// The two requests are sent without waiting for each other, so the matchmaking and
        /// account-name callbacks can arrive in either order.
        /// </summary>
        public void FindPlayersTournament() {
            new GameSparks.Api.Requests.LogEventRequest()
                .SetEventKey("GETTOUR")
                .Send((response) => {
                    if (!response.HasErrors) {
                        Debug.Log("GSM| Attempting Matchmaking...");

                        // The skill comes from the server script's data for the GETTOUR event and
                        // goes straight into the matchmaking request.
                        int skill = response.ScriptData.GetInt("SKILL").Value;

                        new GameSparks.Api.Requests.MatchmakingRequest()
                            .SetMatchShortCode("SINGLE_TOURNAMENTMATCH")
                            .SetSkill(skill)
                            .Send((response2) => {
                                if (response2.HasErrors) {
                                    Debug.LogError("GSM| MatchMaking Error \n" + response2.Errors.JSON);
                                } else {
                                    // The status changes to searching only once the server accepts
                                    // the request; on an error the text is left as it was.
                                    matchMakingText.text = "Searching tournament match...";
                                    Debug.Log(skill);
                                }
                            });
                    } else {
                        Debug.Log("Matchmaking Error...");
                    }
                });

            //Sets the Player 1 name
            new GameSparks.Api.Requests.AccountDetailsRequest().Send((response) => {
                player1Text.text = response.DisplayName;
            });
        }

        /// <summary>
        /// The participant list can include the local player, which is why names are compared
        /// below.
        /// </summary>
        private void OnMatchFound(GameSparks.Api.Messages.MatchFoundMessage _message) {

            Debug.Log("Match Found!...");
            tempRTSessionInfo = new RTSessionInfo(_message);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Match Found...");
            sb.AppendLine("Host URL:" + _message.Host);
            sb.AppendLine("Port:" + _message.Port);
            sb.AppendLine("Access Token:" + _message.AccessToken);
            sb.AppendLine("MatchId:" + _message.MatchId);
            sb.AppendLine("Opponents:" + _message.Participants.Count());
            sb.AppendLine("_________________");
            sb.AppendLine();
            foreach (var player in _message.Participants) {
                sb.AppendLine("Player:" + player.PeerId + " User Name:" + player.DisplayName);

                // A participant counts as the opponent when its display name differs from the
                // player 1 label set by the account details callback. If several participants
                // differ, player2Text keeps the last one's name, and a dummy is loaded for each of
                // them.
                if (player1Text.text != player.DisplayName) {
                    Debug.Log(player1Text.text + " - " + player.DisplayName);
                    player2Text.text = player.DisplayName;
                    loader.LoadEnemyDummy(player.Id);
                }

            }

            tournamentCanvas.SetActive(false);
            inGameCanvas.SetActive(true);

            matchMakingText.text = string.Empty;

            GameSparksManager.Instance().StartNewRTSession(tempRTSessionInfo);

            // Random.Range with int arguments excludes the upper bound, so with 15 entries the
            // index runs from 0 to 14.
            inGameBackground.sprite = backgroundArray[Random.Range(0, backgroundArray.Count)];
        }
    }
}
