/*
 * Runs the matchmaking lobby through GameSparks. A FindPlayers method sends the bet as a SAVEBET
 * event, and only when the returned GOLD is at least the bet does it request a SINGLE_MATCH match.
 * At the same time it fetches the local display name into player1Text. When GameSparks later
 * raises MatchFoundMessage, OnMatchFound picks the opponent by comparing participant names with
 * player1Text, loads that enemy's dummy, switches to the in-game canvas, starts the real-time
 * session and picks a random background. Start must run first so the found and not-found listeners
 * are registered.
 */
using GameSparks.Core;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

namespace Assets.FantasyHeroes.Scripts
{
    public class LobbyManager : MonoBehaviour
    {
        //Texts
        public TextMeshPro matchMakingText;
        public TextMeshPro player1Text;
        public TextMeshPro player2Text;
        //GameObjects
        public GameObject findMatchBttn;
        public GameObject mainMenuCanvas;
        public GameObject inGameCanvas;
        public Character myDummy;
        public Character enemyDummy;

        public string displayName;

        /// <summary>
        /// Built from the MatchFoundMessage in OnMatchFound and passed to GameSparksManager to open
        /// the real-time session.
        /// </summary>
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
        /// Holds the fifteen static level sprites in order, as they are when this field is
        /// initialised; OnMatchFound draws one entry at random as the in-game background.
        /// </summary>
        public List<Sprite> backgroundArray = new List<Sprite>
        {
            level1,
            level2,
            level3,
            level4,
            level5,
            level6,
            level7,
            level8,
            level9,
            level10,
            level11,
            level12,
            level13,
            level14,
            level15
        };

        public void Start()
        {
            // Registered in Start, so match results only reach this lobby after the component has
            // started.
            MatchNotFoundMessage.Listener = (message) =>
            {
                matchMakingText.text = "No Match Found...";
            };

            MatchFoundMessage.Listener += OnMatchFound;
        }

        /// <summary>
        /// Normal difficulty. It follows the same flow as FindPlayersHard and FindPlayersExpert and
        /// differs only in the skill passed to the matchmaking request: 0 here, 1 and 2 there.
        /// </summary>
        public void FindPlayersNormal(int bet)
        {
            new LogEventRequest()
                .SetEventKey("SAVEBET")
                .SetEventAttribute("BET", bet)
                .Send((response) => 
            {
                if (!response.HasErrors)
                {
                    // The SAVEBET response carries the player's GOLD. If it is below the bet, for
                    // example 40 gold against a 50 bet, no matchmaking request is sent and no
                    // message is shown.
                    if(response.ScriptData.GetInt("GOLD").Value >= bet)
                    {
                        Debug.Log("GSM| Attempting Matchmaking...");

                        new MatchmakingRequest()
                            .SetMatchShortCode("SINGLE_MATCH")
                            .SetSkill(0)
                            .Send((response2) => 
                        {
                            if (response2.HasErrors)
                            {
                                Debug.LogError("GSM| MatchMaking Error \n" + response2.Errors.JSON);
                            }
                            else
                            {
                                // Only the searching text is set here; the match itself arrives
                                // later through MatchFoundMessage.
                                matchMakingText.text = "Searching " + bet + " bet match...";
                            }
                        });
                    }
                }
                else
                {
                    Debug.Log("Matchmaking Error...");
                }
            });

            // Sent alongside the bet event, not after it. OnMatchFound relies on player1Text
            // already holding this name to tell the local player from the opponent.
            new AccountDetailsRequest().Send((response) =>
            {
                player1Text.text = response.DisplayName;
            });
        }

        /// <summary>
        /// Same flow as FindPlayersNormal, with skill 1.
        /// </summary>
        public void FindPlayersHard(int bet)
        {
            new LogEventRequest()
                .SetEventKey("SAVEBET")
                .SetEventAttribute("BET", bet)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        if (response.ScriptData.GetInt("GOLD").Value >= bet)
                        {
                            Debug.Log("GSM| Attempting Matchmaking...");

                            new MatchmakingRequest()
                                .SetMatchShortCode("SINGLE_MATCH")
                                .SetSkill(1)
                                .Send((response2) =>
                                {
                                    if (response2.HasErrors)
                                    {
                                        Debug.LogError("GSM| MatchMaking Error \n" + response2.Errors.JSON);
                                    }
                                    else
                                    {
                                        matchMakingText.text = "Searching " + bet + " bet match...";
                                    }
                                });
                        }
                    }
                    else
                    {
                        Debug.Log("Matchmaking Error...");
                    }
                });

            new AccountDetailsRequest().Send((response) =>
            {
                player1Text.text = response.DisplayName;
            });
        }

        /// <summary>
        /// Same flow as FindPlayersNormal, with skill 2.
        /// </summary>
        public void FindPlayersExpert(int bet)
        {
            new LogEventRequest()
                .SetEventKey("SAVEBET")
                .SetEventAttribute("BET", bet)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        if (response.ScriptData.GetInt("GOLD").Value >= bet)
                        {
                            Debug.Log("GSM| Attempting Matchmaking...");

                            new MatchmakingRequest()
                                .SetMatchShortCode("SINGLE_MATCH")
                                .SetSkill(2)
                                .Send((response2) =>
                                {
                                    if (response2.HasErrors)
                                    {
                                        Debug.LogError("GSM| MatchMaking Error \n" + response2.Errors.JSON);
                                    }
                                    else
                                    {
                                        matchMakingText.text = "Searching " + bet + " bet match...";
                                    }
                                });
                        }
                    }
                    else
                    {
                        Debug.Log("Matchmaking Error...");
                    }
                });

            new AccountDetailsRequest().Send((response) =>
            {
                player1Text.text = response.DisplayName;
            });
        }

        /// <summary>
        /// Registered with MatchFoundMessage in Start and runs once the matchmaker has paired
        /// players for a request sent by a FindPlayers method.
        /// </summary>
        private void OnMatchFound(MatchFoundMessage _message)
        {
            Debug.Log("Match Found!...");

            tempRTSessionInfo = new RTSessionInfo(_message);

            StringBuilder builderMessage = new StringBuilder();
            builderMessage.AppendLine("Match Found...");
            builderMessage.AppendLine("Host URL:" + _message.Host);
            builderMessage.AppendLine("Port:" + _message.Port);
            builderMessage.AppendLine("Access Token:" + _message.AccessToken);
            builderMessage.AppendLine("MatchId:" + _message.MatchId);
            builderMessage.AppendLine("Opponents:" + _message.Participants.Count());
            builderMessage.AppendLine("_________________");
            builderMessage.AppendLine();
            // Every participant whose display name differs from player1Text is treated as the
            // opponent. With participants A and B and player1Text set to A, only B is written to
            // player2Text, and LoadEnemyDummy receives B's Id.
            foreach (MatchFoundMessage._Participant item in _message.Participants)
            {
                builderMessage.AppendLine("Player:" + item.PeerId + " User Name:" + item.DisplayName);
                if (player1Text.text != item.DisplayName)
                {
                    Debug.Log(player1Text.text + " - " + item.DisplayName);
                    player2Text.text = item.DisplayName;
                    loader.LoadEnemyDummy(item.Id);
                }
            }

            // The menu-to-game canvas switch happens before the session starts, so the game view
            // is already active.
            mainMenuCanvas.SetActive(false);
            inGameCanvas.SetActive(true);
            matchMakingText.text = "Player vs Player";

            // Uses the session info captured at the top of this method.
            GameSparksManager.Instance().StartNewRTSession(tempRTSessionInfo);
            // Random.Range with int arguments excludes the maximum, so with 15 entries the index
            // runs from 0 to 14.
            inGameBackground.sprite = backgroundArray [Random.Range(0, backgroundArray.Count)];
        }
    }
}
