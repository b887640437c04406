/*
 * Drives a tournament ladder screen from GameSparks events. startTournament and getTournament ask
 * the server which tier is active and pass control to one of three setup methods; getTournament
 * falls back to setupInterface when no tier is named. Each setup method replaces the selection
 * window with the ladder, picks chest sprites for the tier, turns on the player's progress heads
 * and shows either the search button or the claim-reward button. Every setup then calls
 * fillEnemyHeads, which fetches up to twelve opponent ids and starts one loadHead request per id.
 * Each loadHead reply dresses one enemyHeads slot from SpriteCollection and shows the matching
 * enemyHeadies object; all screen changes that follow a request happen inside its Send callback.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.FantasyHeroes.Scripts
{
    /// <summary>
    /// The public arrays are used by position. chest needs at least seven images and chestsprite
    /// six sprites. enemyHeads and enemyHeadies share a slot index i from 0 to 11.
    /// </summary>
    public class TournamentData : MonoBehaviour
    {
        /// <summary>
        /// Set by Awake. It stays null until some TournamentData has woken, and a later Awake
        /// replaces it.
        /// </summary>
        private static TournamentData instance;

        public Image[] chest;
        /// <summary>
        /// Tier art chosen by index in the setup methods: beginner uses 0 and 1, hard uses 1 to 3,
        /// and expert uses 3 to 5.
        /// </summary>
        public Sprite[] chestsprite;
        /// <summary>
        /// Opponent heads filled by loadHead. Slot 0 takes HEAD1 from the GETTOURIDS reply, slot 11
        /// takes HEAD12, and each slot is paired with enemyHeadies at the same index.
        /// </summary>
        public Character[] enemyHeads;
        /// <summary>
        /// Player progress markers. The setup methods switch on a leading run of these according to
        /// the streak, and finishTournament resets them so only the first stays on.
        /// </summary>
        public GameObject[] myHeads;
        public GameObject[] enemyHeadies;
        public GameObject interfaceWindow;
        public GameObject chestDecor;

        public GameObject tournamentLadder;

        /// <summary>
        /// The setup methods always set searchBttn and claimRewardBttn to opposite states.
        /// </summary>
        public GameObject searchBttn;
        public GameObject claimRewardBttn;

        public SpriteCollection SpriteCollection;


        /// <summary>
        /// Returns whichever instance last ran Awake, or null if none has.
        /// </summary>
        public static TournamentData Instance()
        {
            return instance;
        }

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Sends the ticket with STARTTOUR and draws the tier named in the reply with streak 0 and
        /// an UNFINISHED status; neither value is read from the reply. A TOURNAMENT value other
        /// than TOUR1, TOUR2 or TOUR3 leaves the screen unchanged.
        /// </summary>
        public void startTournament (int ticket)
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("STARTTOUR")
                .SetEventAttribute("TICKET", ticket)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        if (response.ScriptData.GetString("TOURNAMENT") == "TOUR1")
                        {
                            setupBeginner(0, "UNFINISHED");
                        }
                        else if (response.ScriptData.GetString("TOURNAMENT") == "TOUR2")
                        {
                            setupHard(0, "UNFINISHED");
                        }
                        else if (response.ScriptData.GetString("TOURNAMENT") == "TOUR3")
                        {
                            setupExpert(0, "UNFINISHED");
                        }
                    }
                    else
                    {
                        Debug.Log("Start Tournament Error...");
                    }
                });
        }

        /// <summary>
        /// Tells the server the run is over with FINISH_TOUR, then asks getTournament to redraw
        /// from the server's state and resets the heads.
        /// </summary>
        public void finishTournament()
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("FINISH_TOUR")
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        getTournament();

                        // Hides every opponent head and every player head, then turns the first
                        // player head back on. This is the same head layout setupBeginner shows
                        // for streak 0.
                        for (int i = 0; i < enemyHeadies.Length; i++)
                        {
                            enemyHeadies[i].SetActive(false);
                        }

                        for (int i = 0; i < myHeads.Length; i++)
                        {
                            myHeads[i].SetActive(false);
                        }

                        myHeads[0].SetActive(true);
                    }
                    else
                    {
                        Debug.Log("Finish Tournament Error...");
                    }
                });
        }

        /// <summary>
        /// Fetches the current tier, streak and status with GETTOUR and passes them to the matching
        /// setup method. Any other TOURNAMENT value, including a missing one, shows the selection
        /// window through setupInterface.
        /// </summary>
        public void getTournament ()
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("GETTOUR")
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        if (response.ScriptData.GetString("TOURNAMENT") == "TOUR1")
                        {
                            // GetInt(...).Value is read directly, so every reply that names a tier
                            // must also carry TOURNAMENTSTREAK.
                            setupBeginner(response.ScriptData.GetInt("TOURNAMENTSTREAK").Value, response.ScriptData.GetString("TOURNAMENTSTATUS"));
                        }
                        else if (response.ScriptData.GetString("TOURNAMENT") == "TOUR2")
                        {
                            setupHard(response.ScriptData.GetInt("TOURNAMENTSTREAK").Value, response.ScriptData.GetString("TOURNAMENTSTATUS"));
                        }
                        else if (response.ScriptData.GetString("TOURNAMENT") == "TOUR3")
                        {
                            setupExpert(response.ScriptData.GetInt("TOURNAMENTSTREAK").Value, response.ScriptData.GetString("TOURNAMENTSTATUS"));
                        }
                        else
                        {
                            setupInterface();
                        }
                    }
                    else
                    {
                        Debug.Log("Get Tournament error...");
                    }
                });
        }

        /// <summary>
        /// Writes only chests 4 to 6, so chests 0 to 3 keep whatever sprite they already had.
        /// </summary>
        public void setupBeginner (int streak, string status)
        {
            interfaceWindow.SetActive(false);
            chestDecor.SetActive(false);
            tournamentLadder.SetActive(true);

            chest[4].sprite = chestsprite[0];
            chest[5].sprite = chestsprite[0];
            chest[6].sprite = chestsprite[1];

            // Turns on streak+1 heads. Streak 0 shows myHeads[0], and streak 2 shows heads 0 to 2,
            // so myHeads needs at least streak+1 entries. Heads that are already on are never
            // turned off here.
            for (int i = 0; i < streak+1; i++)
            {
                myHeads[i].SetActive(true);
            }

            fillEnemyHeads();

            // Only the exact string UNFINISHED shows the search button. Any other status,
            // including null, shows the claim-reward button instead.
            if (status == "UNFINISHED")
            {
                claimRewardBttn.SetActive(false);
                searchBttn.SetActive(true);
            }
            else
            {
                claimRewardBttn.SetActive(true);
                searchBttn.SetActive(false);
            }
        }

        /// <summary>
        /// Sets all seven chests: sprite 1 for chests 0 to 3, sprite 2 for chests 4 and 5, and
        /// sprite 3 for chest 6.
        /// </summary>
        public void setupHard(int streak, string status)
        {
            interfaceWindow.SetActive(false);
            chestDecor.SetActive(false);
            tournamentLadder.SetActive(true);

            chest[0].sprite = chestsprite[1];
            chest[1].sprite = chestsprite[1];
            chest[2].sprite = chestsprite[1];
            chest[3].sprite = chestsprite[1];
            chest[4].sprite = chestsprite[2];
            chest[5].sprite = chestsprite[2];
            chest[6].sprite = chestsprite[3];

            // Turns on exactly streak heads, unlike setupBeginner. Streak 0 shows none, and streak
            // 2 shows myHeads[0] and myHeads[1].
            for (int i = 0; i < streak; i++)
            {
                myHeads[i].SetActive(true);
            }

            fillEnemyHeads();

            if (status == "UNFINISHED")
            {
                claimRewardBttn.SetActive(false);
                searchBttn.SetActive(true);
            }
            else
            {
                claimRewardBttn.SetActive(true);
                searchBttn.SetActive(false);
            }
        }

        /// <summary>
        /// Gives chests 0 to 3 sprite 3, chests 4 and 5 sprite 4, and chest 6 sprite 5. Heads and
        /// buttons follow the same rules as setupHard.
        /// </summary>
        public void setupExpert(int streak, string status)
        {
            interfaceWindow.SetActive(false);
            chestDecor.SetActive(false);
            tournamentLadder.SetActive(true);

            chest[0].sprite = chestsprite[3];
            chest[1].sprite = chestsprite[3];
            chest[2].sprite = chestsprite[3];
            chest[3].sprite = chestsprite[3];
            chest[4].sprite = chestsprite[4];
            chest[5].sprite = chestsprite[4];
            chest[6].sprite = chestsprite[5];

            for (int i = 0; i < streak; i++)
            {
                myHeads[i].SetActive(true);
            }

            fillEnemyHeads();

            if (status == "UNFINISHED")
            {
                claimRewardBttn.SetActive(false);
                searchBttn.SetActive(true);
            }
            else
            {
                claimRewardBttn.SetActive(true);
                searchBttn.SetActive(false);
            }

        }

        /// <summary>
        /// Shows the selection window and chest decoration and hides the ladder, reversing the
        /// first three steps of each setup method.
        /// </summary>
        public void setupInterface()
        {
            interfaceWindow.SetActive(true);
            chestDecor.SetActive(true);
            tournamentLadder.SetActive(false);
        }

        /// <summary>
        /// Requests the opponent ids with GETTOURIDS. For each key HEAD1 to HEAD12 present in the
        /// reply, it starts a separate loadHead request for slot n-1. Missing keys are skipped, and
        /// those slots keep their earlier look and visibility. Each loadHead reply writes only its
        /// own slot.
        /// </summary>
        public void fillEnemyHeads()
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("GETTOURIDS")
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        for (int i = 0; i < 12; i++)
                        {
                            if (response.ScriptData.GetString("HEAD" + (i+1).ToString()) != null)
                            {
                                loadHead(response.ScriptData.GetString("HEAD" + (i+1).ToString()).ToString(), i);
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("Load tour id's error...");
                    }
                });
        }

        /// <summary>
        /// Builds the opponent head in slot i from the GETHEADS reply for the given id. It matches
        /// each part name against the matching SpriteCollection list, then parses five RGBA color
        /// strings onto the renderers.
        /// </summary>
        public void loadHead (string id, int i)
        {
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("GETHEADS")
                .SetEventAttribute("ID", id)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        // count holds the index of the entry being compared, and each list's
                        // search starts it at 0. A part whose name isn't found keeps its previous
                        // sprite.
                        int count = 0;
                        // Each part key (HEAD, HAIR, EYEBROWS, EYES, MOUTH, BEARD and HELMET) must
                        // be present in the reply, because its value is converted with ToString.
                        foreach (SpriteGroupEntry sprite in SpriteCollection.Head)
                        {
                            if (sprite.Name == response.ScriptData.GetString("HEAD").ToString())
                            {
                                enemyHeads[i].Head = SpriteCollection.Head[count].Sprite;
                                count = 0;
                                break;
                            }
                            count += 1;
                        }
                        count = 0;
                        // The index found in Hair is reused in HairShort whenever HELMET is
                        // anything but Empty. HairShort must therefore list its sprites in the
                        // same order as Hair and be at least as long.
                        foreach (SpriteGroupEntry sprite in SpriteCollection.Hair)
                        {
                            if (sprite.Name == response.ScriptData.GetString("HAIR").ToString())
                            {
                                if (response.ScriptData.GetString("HELMET").ToString() != "Empty")
                                {
                                    enemyHeads[i].Hair = SpriteCollection.HairShort[count].Sprite;
                                }
                                else
                                {
                                    enemyHeads[i].Hair = SpriteCollection.Hair[count].Sprite;
                                }
                                count = 0;
                                break;
                            }
                            count += 1;
                        }
                        count = 0;
                        foreach (SpriteGroupEntry sprite in SpriteCollection.Eyebrows)
                        {
                            if (sprite.Name == response.ScriptData.GetString("EYEBROWS").ToString())
                            {
                                enemyHeads[i].Eyebrows = SpriteCollection.Eyebrows[count].Sprite;
                                count = 0;
                                break;
                            }
                            count += 1;
                        }
                        count = 0;
                        foreach (SpriteGroupEntry sprite in SpriteCollection.Eyes)
                        {
                            if (sprite.Name == response.ScriptData.GetString("EYES").ToString())
                            {
                                enemyHeads[i].Eyes = SpriteCollection.Eyes[count].Sprite;
                                count = 0;
                                break;
                            }
                            count += 1;
                        }
                        count = 0;
                        foreach (SpriteGroupEntry sprite in SpriteCollection.Mouth)
                        {
                            if (sprite.Name == response.ScriptData.GetString("MOUTH").ToString())
                            {
                                enemyHeads[i].Mouth = SpriteCollection.Mouth[count].Sprite;
                                count = 0;
                                break;
                            }
                            count += 1;
                        }
                        count = 0;
                        foreach (SpriteGroupEntry sprite in SpriteCollection.Beard)
                        {
                            if (sprite.Name == response.ScriptData.GetString("BEARD").ToString())
                            {
                                enemyHeads[i].Beard = SpriteCollection.Beard[count].Sprite;
                                count = 0;
                                break;
                            }
                            count += 1;
                        }
                        count = 0;
                        // The helmet is matched by name like the other parts. Its value has
                        // already decided which hair list is used above.
                        foreach (SpriteGroupEntry sprite in SpriteCollection.Helmet)
                        {
                            if (sprite.Name == response.ScriptData.GetString("HELMET").ToString())
                            {
                                enemyHeads[i].Helmet = SpriteCollection.Helmet[count].Sprite;
                                count = 0;
                                break;
                            }
                            count += 1;
                        }

                        // Colors arrive as text like "RGBA(1.000, 0.500, 0.000, 1.000)". Stripping
                        // the wrapper and splitting on commas gives Color(1, 0.5, 0, 1).
                        // float.Parse accepts the leading spaces and reads the dot that
                        // Color.ToString() writes whatever the device's culture, and all four
                        // parts are required.
                        string hairColor = response.ScriptData.GetString("HAIRCOLOR").ToString();
                        var replaceHairColor = hairColor.Replace("RGBA(", string.Empty);
                        var replaceHairColors = replaceHairColor.Replace(")", string.Empty);
                        string[] hairColorValues = replaceHairColors.Split(',');
                        enemyHeads[i].HairRenderer.color = new Color(float.Parse(hairColorValues[0], CultureInfo.InvariantCulture), float.Parse(hairColorValues[1], CultureInfo.InvariantCulture), float.Parse(hairColorValues[2], CultureInfo.InvariantCulture), float.Parse(hairColorValues[3], CultureInfo.InvariantCulture));

                        string eyebrowsColor = response.ScriptData.GetString("EYEBROWSCOLOR").ToString();
                        var replaceEyebrowsColor = eyebrowsColor.Replace("RGBA(", string.Empty);
                        var replaceEyebrowsColors = replaceEyebrowsColor.Replace(")", string.Empty);
                        string[] eyebrowsColorValues = replaceEyebrowsColors.Split(',');
                        enemyHeads[i].EyebrowsRenderer.color = new Color(float.Parse(eyebrowsColorValues[0], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[1], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[2], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[3], CultureInfo.InvariantCulture));

                        string eyesColor = response.ScriptData.GetString("EYESCOLOR").ToString();
                        var replaceEyesColor = eyesColor.Replace("RGBA(", string.Empty);
                        var replaceEyesColors = replaceEyesColor.Replace(")", string.Empty);
                        string[] eyesColorValues = replaceEyesColors.Split(',');
                        enemyHeads[i].EyesRenderer.color = new Color(float.Parse(eyesColorValues[0], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[1], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[2], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[3], CultureInfo.InvariantCulture));

                        string beardColor = response.ScriptData.GetString("BEARDCOLOR").ToString();
                        var replaceBeardColor = beardColor.Replace("RGBA(", string.Empty);
                        var replaceBeardColors = replaceBeardColor.Replace(")", string.Empty);
                        string[] beardColorValues = replaceBeardColors.Split(',');
                        enemyHeads[i].BeardRenderer.color = new Color(float.Parse(beardColorValues[0], CultureInfo.InvariantCulture), float.Parse(beardColorValues[1], CultureInfo.InvariantCulture), float.Parse(beardColorValues[2], CultureInfo.InvariantCulture), float.Parse(beardColorValues[3], CultureInfo.InvariantCulture));

                        // BODYCOLOR is parsed once into bodyColorValues and tints both the head
                        // and the ears.
                        string bodyColor = response.ScriptData.GetString("BODYCOLOR").ToString();
                        var replaceBodyColor = bodyColor.Replace("RGBA(", string.Empty);
                        var replaceBodyColors = replaceBodyColor.Replace(")", string.Empty);
                        string[] bodyColorValues = replaceBodyColors.Split(',');
                        enemyHeads[i].HeadRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        enemyHeads[i].EarsRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));

                        // Runs after every sprite and color for the slot is assigned, and before
                        // the slot's enemyHeadies object is shown.
                        enemyHeads[i].Initialize();
                        enemyHeadies[i].SetActive(true);
                    }
                    else
                    {
                        Debug.Log("Load Heads error...");
                    }
                });
        }
    }
}
