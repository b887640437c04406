/*
 * Starts a match against the bot. StartGame logs a START_BOT event with the bet. When the reply
 * reports at least that much gold, it swaps the menu canvas for the game canvas and dresses the
 * enemy dummy with random sprites and colors. It then shows the player's display name against a
 * fixed bot name and picks a random backdrop from a list built from the fifteen static level
 * sprites. An error reply only logs a message.
 */
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Responses;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using TMPro;
using UnityEngine.UI;

namespace Assets.FantasyHeroes.Scripts
{
    public class StartBotGame : MonoBehaviour
    {

        public SpriteCollection SpriteCollection;
        public GameObject mainMenuCanvas;
        public GameObject inGameCanvas;
        public TextMeshPro player1Text;
        public TextMeshPro player2Text;
        public Character enemyDummy;
        public SpriteRenderer inGameBackground;

        /// <summary>
        /// Unity does not serialize static fields, so these sprites cannot be assigned in the
        /// Inspector on this component.
        /// </summary>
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
        /// The initializer copies the values the static fields hold when the instance is created.
        /// Assigning a static later does not change the entries of this list.
        /// </summary>
        public List<Sprite> backgroundArray = new List<Sprite>{level1,level2,level3, level4,
                                level5,level6,level7, level8,
                                level9,level10,level11, level12,
                                level13,level14,level15 };

        /// <summary>
        /// The bet is sent to the server as the BET attribute. The reply's GOLD value then decides
        /// whether the game screen opens at all.
        /// </summary>
        public void StartGame(int bet)
        {
            new LogEventRequest()
            .SetEventKey("START_BOT")
            .SetEventAttribute("BET", bet)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    // If GOLD is below the bet, the whole setup is skipped without any message and
                    // the menu stays in place. GetInt(...).Value throws when GOLD is missing from
                    // the reply.
                    if (response.ScriptData.GetInt("GOLD").Value >= bet)
                    {
                        mainMenuCanvas.SetActive(false);
                        inGameCanvas.SetActive(true);

                        //Character
                        enemyDummy.Head = this.SpriteCollection.Head[UnityEngine.Random.Range(0, 3)].Sprite;
                        // Integer Random.Range excludes its upper bound, so each part index runs
                        // from 0 to one below the given number; for example, Eyes uses 0 to 34.
                        // Each collection must hold at least that many entries.
                        enemyDummy.Eyebrows = this.SpriteCollection.Eyebrows[UnityEngine.Random.Range(0, 23)].Sprite;
                        enemyDummy.Eyes = this.SpriteCollection.Eyes[UnityEngine.Random.Range(0, 35)].Sprite;
                        enemyDummy.Mouth = this.SpriteCollection.Mouth[UnityEngine.Random.Range(0, 32)].Sprite;
                        enemyDummy.Beard = this.SpriteCollection.Beard[UnityEngine.Random.Range(0, 2)].Sprite;

                        // One index, 0 or 1, is shared by all ten body parts, so every limb,
                        // pelvis and torso sprite comes from the same position in its list.
                        int bodySkin = UnityEngine.Random.Range(0, 2);
                        enemyDummy.BodyArmL = this.SpriteCollection.BodyArmL[bodySkin].Sprite;
                        enemyDummy.BodyArmR = this.SpriteCollection.BodyArmR[bodySkin].Sprite;
                        enemyDummy.BodyForearmL = this.SpriteCollection.BodyForearmL[bodySkin].Sprite;
                        enemyDummy.BodyForearmR = this.SpriteCollection.BodyForearmR[bodySkin].Sprite;
                        enemyDummy.BodyHandL = this.SpriteCollection.BodyHandL[bodySkin].Sprite;
                        enemyDummy.BodyHandR = this.SpriteCollection.BodyHandR[bodySkin].Sprite;
                        enemyDummy.BodyLeg = this.SpriteCollection.BodyLeg[bodySkin].Sprite;
                        enemyDummy.BodyPelvis = this.SpriteCollection.BodyPelvis[bodySkin].Sprite;
                        enemyDummy.BodyShin = this.SpriteCollection.BodyShin[bodySkin].Sprite;
                        enemyDummy.BodyTorso = this.SpriteCollection.BodyTorso[bodySkin].Sprite;
                        enemyDummy.Helmet = this.SpriteCollection.Helmet[UnityEngine.Random.Range(0, 74)].Sprite;

                        // A single index from 0 to 79 selects the same position in each of the ten
                        // armor lists.
                        int armorSkin = UnityEngine.Random.Range(0, 80);
                        enemyDummy.ArmorArmL = this.SpriteCollection.ArmorArmL[armorSkin].Sprite;
                        enemyDummy.ArmorArmR = this.SpriteCollection.ArmorArmR[armorSkin].Sprite;
                        enemyDummy.ArmorForearmL = this.SpriteCollection.ArmorForearmL[armorSkin].Sprite;
                        enemyDummy.ArmorForearmR = this.SpriteCollection.ArmorForearmR[armorSkin].Sprite;
                        enemyDummy.ArmorHandL = this.SpriteCollection.ArmorHandL[armorSkin].Sprite;
                        enemyDummy.ArmorHandR = this.SpriteCollection.ArmorHandR[armorSkin].Sprite;
                        enemyDummy.ArmorLeg = this.SpriteCollection.ArmorLeg[armorSkin].Sprite;
                        enemyDummy.ArmorPelvis = this.SpriteCollection.ArmorPelvis[armorSkin].Sprite;
                        enemyDummy.ArmorShin = this.SpriteCollection.ArmorShin[armorSkin].Sprite;
                        enemyDummy.ArmorTorso = this.SpriteCollection.ArmorTorso[armorSkin].Sprite;

                        enemyDummy.Back = this.SpriteCollection.Back[UnityEngine.Random.Range(0, 5)].Sprite;

                        // Hair, eyebrows and beard share one random opaque color, while the eyes
                        // get a separate one.
                        Color hairEyebrowsColor = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
                        enemyDummy.HairRenderer.color = hairEyebrowsColor;
                        enemyDummy.EyebrowsRenderer.color = hairEyebrowsColor;
                        enemyDummy.EyesRenderer.color = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
                        enemyDummy.BeardRenderer.color = hairEyebrowsColor;

                        // One random skin color covers every body renderer, including head and
                        // ears. The limb renderer arrays are indexed at 0 and 1, so each needs two
                        // entries.
                        Color bodyColor = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), 1f);
                        enemyDummy.BodyArmLRenderer.color = bodyColor;
                        enemyDummy.BodyArmRRenderers[0].color = bodyColor;
                        enemyDummy.BodyArmRRenderers[1].color = bodyColor;
                        enemyDummy.BodyForearmLRenderers[0].color = bodyColor;
                        enemyDummy.BodyForearmLRenderers[1].color = bodyColor;
                        enemyDummy.BodyForearmRRenderers[0].color = bodyColor;
                        enemyDummy.BodyForearmRRenderers[1].color = bodyColor;
                        enemyDummy.BodyHandLRenderers[0].color = bodyColor;
                        enemyDummy.BodyHandLRenderers[1].color = bodyColor;
                        enemyDummy.BodyHandRRenderers[0].color = bodyColor;
                        enemyDummy.BodyHandRRenderers[1].color = bodyColor;
                        enemyDummy.BodyLegRenderers[0].color = bodyColor;
                        enemyDummy.BodyLegRenderers[1].color = bodyColor;
                        enemyDummy.BodyShinRenderers[0].color = bodyColor;
                        enemyDummy.BodyShinRenderers[1].color = bodyColor;
                        enemyDummy.BodyPelvisRenderer.color = bodyColor;
                        enemyDummy.BodyTorsoRenderer.color = bodyColor;
                        enemyDummy.HeadRenderer.color = bodyColor;
                        enemyDummy.EarsRenderer.color = bodyColor;

                        enemyDummy.Initialize();

                        this.player1Text.text = response.ScriptData.GetString("DISPLAYNAME").ToString();
                        // The opponent name is fixed text. Only player1Text comes from the reply,
                        // via DISPLAYNAME.
                        this.player2Text.text = "Bot Lucky";

                        // Range(0, Count) picks any index of the list.
                        this.inGameBackground.sprite = backgroundArray[UnityEngine.Random.Range(0, backgroundArray.Count)];
                        
                    }
                }
                else
                {
                    // On an error reply no canvas changes, so the player remains on the main menu.
                    Debug.Log("Error Creating bot game...");
                }
            });
        }
    }
}
