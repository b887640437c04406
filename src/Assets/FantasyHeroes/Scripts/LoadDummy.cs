/*
 * Saves a character's appearance to GameSparks and loads it back onto Unity Character objects,
 * using log events on both sides. SaveTheDummy reads sprite names and renderer colors from Dummy
 * and sends them as attributes of a CREATE_CHARACTER event; on success it hides the character
 * canvas, calls LoadMyDummy and shows the main menu canvas. LoadMyDummy sends LOAD_DUMMY and, in
 * the response callback, looks up each saved name in SpriteCollection and parses each saved color
 * string back into a Color, first for every Character in dummies and then, with body, armor and
 * back cleared, for every Character in headDummies. LoadEnemyDummy does the same for enemyDummy
 * through a LOAD_ENEMY event carrying an ID. The attribute keys and the color text written on save
 * are exactly what the loaders read, so both sides must change together.
 */
using System.Globalization;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;

namespace Assets.FantasyHeroes.Scripts
{
    /// <summary>
    /// Holds scene references in public fields, which Unity serializes and shows in the inspector.
    /// The class keeps no state of its own between calls. Each load writes only to the Character
    /// objects it is given, and each save reads only from Dummy.
    /// </summary>
    public class LoadDummy : MonoBehaviour
    {
        /// <summary>
        /// The sprite lists searched by name on load. In the body and armor searches, one index
        /// found in BodyArmL or ArmorArmL is used to read nine other lists. The hair search takes
        /// an index found in Hair and can use it in HairShort. Those lists must therefore be in the
        /// same order, and at least as long as the list that was searched.
        /// </summary>
        public SpriteCollection SpriteCollection;
        /// <summary>
        /// Characters that LoadMyDummy gives the full saved look: face, hair, body, helmet, armor,
        /// back and colors. After each one is initialized, editor.InitializeDropdowns is called.
        /// </summary>
        public Character[] dummies;
        /// <summary>
        /// Characters that LoadMyDummy gives only the face, hair and helmet. Their body, armor and
        /// back sprites are cleared, and only their face-part, head and ears renderers are colored.
        /// </summary>
        public Character[] headDummies;
        /// <summary>
        /// The only character SaveTheDummy reads from. The loaders write to it only if it also
        /// appears in dummies or headDummies.
        /// </summary>
        public Character Dummy;
        /// <summary>
        /// Written only by LoadEnemyDummy. The player loaders and the save never touch it.
        /// </summary>
        public Character enemyDummy;
        /// <summary>
        /// Its InitializeDropdowns is called once for each entry in dummies, right after that
        /// entry's Initialize call.
        /// </summary>
        public CharacterEditor editor;
        /// <summary>
        /// Hidden only after a save the server accepts. A failed save leaves it as it is.
        /// </summary>
        public GameObject charCanvas;
        /// <summary>
        /// Shown only after a save the server accepts, at the same time the character canvas is
        /// hidden.
        /// </summary>
        public GameObject mainMenuCanvas;

        //This function loads the player on startup
        public void LoadMyDummy()
        {
            // The lambda passed to Send runs when GameSparks answers, and every change below
            // happens inside it. LoadMyDummy therefore returns before any character is updated. A
            // caller that shows characters right after calling it sees their old sprites until the
            // answer arrives.
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("LOAD_DUMMY").Send((response) =>
            {
                // When the response has errors, no character is touched and only a log line is
                // written.
                if (!response.HasErrors)
                {
                    Debug.Log("Received Dummy Data From GameSparks...");

                    // One shared index is used for every part search, and each search starts it at
                    // 0, so a part not found does not shift the next one.
                    int i = 0;
                    //Set the items and colors for all the dummies
                    foreach (Character dummy in dummies)
                    {
                        //sets the head
                        //Load Head
                        i = 0;
                        // Looks up the saved HEAD name in SpriteCollection.Head. A foreach gives
                        // no index, so i counts the passes and points at the current entry when a
                        // name matches. Example: names [A, B, C] and saved "B": A fails (i becomes
                        // 1), B matches, and Head[1] is used. If no name matches, the loop ends
                        // with i equal to the list count, and the dummy keeps whatever Head sprite
                        // it had. GetString is called again on every pass.
                        foreach (var sprite in SpriteCollection.Head)
                        {
                            //Getting all the string variables and their colors and parsing them
                            if (sprite.Name == response.ScriptData.GetString("HEAD").ToString())
                            {
                                dummy.Head = SpriteCollection.Head[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Hair
                        i = 0;
                        // The saved HAIR name is matched against the names in Hair. The sprite can
                        // still come from HairShort at the same position, so HairShort must line
                        // up entry for entry with Hair.
                        foreach (var sprite in SpriteCollection.Hair)
                        {
                            if (sprite.Name == response.ScriptData.GetString("HAIR").ToString())
                            {
                                // SaveTheDummy sends "Empty" when Dummy has no helmet. Any other
                                // HELMET value picks the short hair, including a helmet name that
                                // the helmet search below fails to find.
                                if (response.ScriptData.GetString("HELMET").ToString() != "Empty")
                                {
                                    dummy.Hair = SpriteCollection.HairShort[i].Sprite;
                                }
                                else
                                {
                                    dummy.Hair = SpriteCollection.Hair[i].Sprite;
                                }
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Eyebrows
                        i = 0;
                        // SaveTheDummy sends "None" when there are no eyebrows. That matches only
                        // if an entry in Eyebrows has that name; otherwise Eyebrows keeps its
                        // previous sprite.
                        foreach (var sprite in SpriteCollection.Eyebrows)
                        {
                            if (sprite.Name == response.ScriptData.GetString("EYEBROWS").ToString())
                            {
                                dummy.Eyebrows = SpriteCollection.Eyebrows[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Eyes
                        i = 0;
                        // Eyes are saved with no placeholder, so the saved value is always a
                        // sprite name taken from the dummy.
                        foreach (var sprite in SpriteCollection.Eyes)
                        {
                            if (sprite.Name == response.ScriptData.GetString("EYES").ToString())
                            {
                                dummy.Eyes = SpriteCollection.Eyes[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Mouth
                        i = 0;
                        // Same lookup as the head, keyed by MOUTH. The sprite stays unchanged when
                        // no name matches.
                        foreach (var sprite in SpriteCollection.Mouth)
                        {
                            if (sprite.Name == response.ScriptData.GetString("MOUTH").ToString())
                            {
                                dummy.Mouth = SpriteCollection.Mouth[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Beard
                        i = 0;
                        // SaveTheDummy sends "Empty" for a missing beard. Like any name, it
                        // changes the sprite only if an entry in Beard carries it.
                        foreach (var sprite in SpriteCollection.Beard)
                        {
                            if (sprite.Name == response.ScriptData.GetString("BEARD").ToString())
                            {
                                dummy.Beard = SpriteCollection.Beard[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Body Texture
                        i = 0;
                        // Only BodyArmL names are compared. The matching index then picks all ten
                        // body pieces. Example: a match at i = 3 sets BodyArmR from BodyArmR[3],
                        // BodyTorso from BodyTorso[3], and so on. The save sends
                        // BodyArmL.texture.name, so a round trip works only when the collection
                        // entry's Name equals that texture's name.
                        foreach (var sprite in SpriteCollection.BodyArmL)
                        {
                            if (sprite.Name == response.ScriptData.GetString("BODY").ToString())
                            {
                                dummy.BodyArmL = SpriteCollection.BodyArmL[i].Sprite;
                                dummy.BodyArmR = SpriteCollection.BodyArmR[i].Sprite;
                                dummy.BodyForearmL = SpriteCollection.BodyForearmL[i].Sprite;
                                dummy.BodyForearmR = SpriteCollection.BodyForearmR[i].Sprite;
                                dummy.BodyHandL = SpriteCollection.BodyHandL[i].Sprite;
                                dummy.BodyHandR = SpriteCollection.BodyHandR[i].Sprite;
                                dummy.BodyLeg = SpriteCollection.BodyLeg[i].Sprite;
                                dummy.BodyPelvis = SpriteCollection.BodyPelvis[i].Sprite;
                                dummy.BodyShin = SpriteCollection.BodyShin[i].Sprite;
                                dummy.BodyTorso = SpriteCollection.BodyTorso[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;                            
                        }

                        //Load Helmet
                        i = 0;
                        // A saved "Empty" changes Helmet only if an entry in the list has that
                        // name. Otherwise the dummy keeps its current helmet sprite.
                        foreach (var sprite in SpriteCollection.Helmet)
                        {
                            if (sprite.Name == response.ScriptData.GetString("HELMET").ToString())
                            {
                                dummy.Helmet = SpriteCollection.Helmet[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Armor
                        i = 0;
                        // Works like the body search. The match is made only on ArmorArmL names,
                        // and the save sends ArmorArmL.texture.name. The found index is used in
                        // all ten armor lists.
                        foreach (var sprite in SpriteCollection.ArmorArmL)
                        {
                            if (sprite.Name == response.ScriptData.GetString("ARMOR").ToString())
                            {
                                dummy.ArmorArmL = SpriteCollection.ArmorArmL[i].Sprite;
                                dummy.ArmorArmR = SpriteCollection.ArmorArmR[i].Sprite;
                                dummy.ArmorForearmL = SpriteCollection.ArmorForearmL[i].Sprite;
                                dummy.ArmorForearmR = SpriteCollection.ArmorForearmR[i].Sprite;
                                dummy.ArmorHandL = SpriteCollection.ArmorHandL[i].Sprite;
                                dummy.ArmorHandR = SpriteCollection.ArmorHandR[i].Sprite;
                                dummy.ArmorLeg = SpriteCollection.ArmorLeg[i].Sprite;
                                dummy.ArmorPelvis = SpriteCollection.ArmorPelvis[i].Sprite;
                                dummy.ArmorShin = SpriteCollection.ArmorShin[i].Sprite;
                                dummy.ArmorTorso = SpriteCollection.ArmorTorso[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Back
                        i = 0;
                        // SaveTheDummy sends "Empty" for a missing back item. That clears nothing
                        // unless an entry in Back has that name.
                        foreach (var sprite in SpriteCollection.Back)
                        {
                            if (sprite.Name == response.ScriptData.GetString("BACK").ToString())
                            {
                                dummy.Back = SpriteCollection.Back[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Get hairColor string and seperate it to be parsed as a float
                        string hairColor = response.ScriptData.GetString("HAIRCOLOR").ToString();
                        // The saved text is Unity's Color.ToString form, e.g. "RGBA(0.800, 0.600,
                        // 0.400, 1.000)". The two replaces leave "0.800, 0.600, 0.400, 1.000".
                        // Splitting on commas then gives four parts in r, g, b, a order, the last
                        // three with a leading space.
                        string replaceHairColor = hairColor.Replace("RGBA(", string.Empty);
                        string replaceHairColors = replaceHairColor.Replace(")", string.Empty);
                        string[] hairColorValues = replaceHairColors.Split(',');
                        // InvariantCulture reads '.' as the decimal point whatever the device
                        // locale, and float.Parse's default number style accepts the leading
                        // spaces left by the split. Fewer than four parts throws
                        // IndexOutOfRangeException, and non-numeric text throws FormatException.
                        // Either exception leaves the rest of the callback undone, for this dummy
                        // and for every dummy after it.
                        dummy.HairRenderer.color = new Color(float.Parse(hairColorValues[0], CultureInfo.InvariantCulture), float.Parse(hairColorValues[1], CultureInfo.InvariantCulture), float.Parse(hairColorValues[2], CultureInfo.InvariantCulture), float.Parse(hairColorValues[3], CultureInfo.InvariantCulture));

                        //Get eyebrowsColor string and seperate it to be parsed as a float
                        string eyebrowsColor = response.ScriptData.GetString("EYEBROWSCOLOR").ToString();
                        string replaceEyebrowsColor = eyebrowsColor.Replace("RGBA(", string.Empty);
                        string replaceEyebrowsColors = replaceEyebrowsColor.Replace(")", string.Empty);
                        string[] eyebrowsColorValues = replaceEyebrowsColors.Split(',');
                        // Parsed the same way as the hair color. Eyebrow color is read even when
                        // the saved eyebrows are "None", because the save always sends a color.
                        dummy.EyebrowsRenderer.color = new Color(float.Parse(eyebrowsColorValues[0], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[1], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[2], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[3], CultureInfo.InvariantCulture));

                        //Get eyesColor string and seperate it to be parsed as a float
                        string eyesColor = response.ScriptData.GetString("EYESCOLOR").ToString();
                        string replaceEyesColor = eyesColor.Replace("RGBA(", string.Empty);
                        string replaceEyesColors = replaceEyesColor.Replace(")", string.Empty);
                        string[] eyesColorValues = replaceEyesColors.Split(',');
                        // Parsed the same way. The result goes only to the eyes renderer.
                        dummy.EyesRenderer.color = new Color(float.Parse(eyesColorValues[0], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[1], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[2], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[3], CultureInfo.InvariantCulture));

                        //Get beardColor string and seperate it to be parsed as a float
                        string beardColor = response.ScriptData.GetString("BEARDCOLOR").ToString();
                        string replaceBeardColor = beardColor.Replace("RGBA(", string.Empty);
                        string replaceBeardColors = replaceBeardColor.Replace(")", string.Empty);
                        string[] beardColorValues = replaceBeardColors.Split(',');
                        // Parsed the same way. The save sends the beard renderer's color even when
                        // the beard is "Empty".
                        dummy.BeardRenderer.color = new Color(float.Parse(beardColorValues[0], CultureInfo.InvariantCulture), float.Parse(beardColorValues[1], CultureInfo.InvariantCulture), float.Parse(beardColorValues[2], CultureInfo.InvariantCulture), float.Parse(beardColorValues[3], CultureInfo.InvariantCulture));

                        //Get bodyColor string and seperate it to be parsed as a float
                        string bodyColor = response.ScriptData.GetString("BODYCOLOR").ToString();
                        // BODYCOLOR is the color of the BodyArmL renderer at save time. Here it is
                        // copied onto every body renderer.
                        string replaceBodyColor = bodyColor.Replace("RGBA(", string.Empty);
                        string replaceBodyColors = replaceBodyColor.Replace(")", string.Empty);
                        string[] bodyColorValues = replaceBodyColors.Split(',');
                        // One color goes to every body renderer. The single-renderer fields are
                        // set once. Each renderer array is set at index 0 and 1, so each of those
                        // arrays needs at least two entries.
                        dummy.BodyArmLRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyArmRRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyArmRRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyForearmLRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyForearmLRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyForearmRRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyForearmRRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyHandLRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyHandLRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyHandRRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyHandRRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyLegRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyLegRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyShinRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyShinRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyPelvisRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.BodyTorsoRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        // The head and ears are given the body color; no separate color is saved
                        // for them.
                        dummy.HeadRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.EarsRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));

                        // Called only after every sprite and color of this dummy has been
                        // assigned, so it works with the loaded values.
                        dummy.Initialize();
                        // Runs once for each entry in dummies, not once per load. With an empty
                        // dummies array it is never called.
                        editor.InitializeDropdowns();
                    }

                    //Set the items and colors for all the head dummies onlys
                    foreach (Character dummy in headDummies)
                    {
                        //sets the head
                        //Load Head
                        i = 0;
                        // Same name lookup as for full dummies. Head dummies keep the face
                        // sprites, hair and helmet.
                        foreach (var sprite in SpriteCollection.Head)
                        {
                            //Getting all the string variables and their colors and parsing them
                            if (sprite.Name == response.ScriptData.GetString("HEAD").ToString())
                            {
                                dummy.Head = SpriteCollection.Head[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Hair
                        i = 0;
                        // The same rule applies here as for full dummies: short hair whenever
                        // HELMET is anything other than "Empty".
                        foreach (var sprite in SpriteCollection.Hair)
                        {
                            if (sprite.Name == response.ScriptData.GetString("HAIR").ToString())
                            {
                                if (response.ScriptData.GetString("HELMET").ToString() != "Empty")
                                {
                                    dummy.Hair = SpriteCollection.HairShort[i].Sprite;
                                }
                                else
                                {
                                    dummy.Hair = SpriteCollection.Hair[i].Sprite;
                                }
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Eyebrows
                        i = 0;
                        // The eyebrow lookup is the same as for full dummies, so a saved "None"
                        // changes nothing unless an entry has that name.
                        foreach (var sprite in SpriteCollection.Eyebrows)
                        {
                            if (sprite.Name == response.ScriptData.GetString("EYEBROWS").ToString())
                            {
                                dummy.Eyebrows = SpriteCollection.Eyebrows[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Eyes
                        i = 0;
                        foreach (var sprite in SpriteCollection.Eyes)
                        {
                            if (sprite.Name == response.ScriptData.GetString("EYES").ToString())
                            {
                                dummy.Eyes = SpriteCollection.Eyes[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Mouth
                        i = 0;
                        foreach (var sprite in SpriteCollection.Mouth)
                        {
                            if (sprite.Name == response.ScriptData.GetString("MOUTH").ToString())
                            {
                                dummy.Mouth = SpriteCollection.Mouth[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Beard
                        i = 0;
                        foreach (var sprite in SpriteCollection.Beard)
                        {
                            if (sprite.Name == response.ScriptData.GetString("BEARD").ToString())
                            {
                                dummy.Beard = SpriteCollection.Beard[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Body Texture
                        i = 0;
                        // For head dummies the body search only clears the ten body sprites; the
                        // index is not used. The clearing happens only when the saved BODY name is
                        // found in BodyArmL. If it is not found, the body sprites stay as they
                        // were.
                        foreach (var sprite in SpriteCollection.BodyArmL)
                        {
                            if (sprite.Name == response.ScriptData.GetString("BODY").ToString())
                            {
                                dummy.BodyArmL = null;
                                dummy.BodyArmR = null;
                                dummy.BodyForearmL = null;
                                dummy.BodyForearmR = null;
                                dummy.BodyHandL = null;
                                dummy.BodyHandR = null;
                                dummy.BodyLeg = null;
                                dummy.BodyPelvis = null;
                                dummy.BodyShin = null;
                                dummy.BodyTorso = null;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Helmet
                        i = 0;
                        // Head dummies keep the helmet, so the helmet lookup matches the
                        // full-dummy one.
                        foreach (var sprite in SpriteCollection.Helmet)
                        {
                            if (sprite.Name == response.ScriptData.GetString("HELMET").ToString())
                            {
                                dummy.Helmet = SpriteCollection.Helmet[i].Sprite;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Armor
                        i = 0;
                        // Clears the ten armor sprites, but only when the saved ARMOR name appears
                        // in ArmorArmL.
                        foreach (var sprite in SpriteCollection.ArmorArmL)
                        {
                            if (sprite.Name == response.ScriptData.GetString("ARMOR").ToString())
                            {
                                dummy.ArmorArmL = null;
                                dummy.ArmorArmR = null;
                                dummy.ArmorForearmL = null;
                                dummy.ArmorForearmR = null;
                                dummy.ArmorHandL = null;
                                dummy.ArmorHandR = null;
                                dummy.ArmorLeg = null;
                                dummy.ArmorPelvis = null;
                                dummy.ArmorShin = null;
                                dummy.ArmorTorso = null;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Load Back
                        i = 0;
                        // Clears Back only when the saved BACK name appears in Back. A saved
                        // "Empty" clears it only if an entry has that name.
                        foreach (var sprite in SpriteCollection.Back)
                        {
                            if (sprite.Name == response.ScriptData.GetString("BACK").ToString())
                            {
                                dummy.Back = null;
                                i = 0;
                                break;
                            }
                            i++;
                        }

                        //Get hairColor string and seperate it to be parsed as a float
                        string hairColor = response.ScriptData.GetString("HAIRCOLOR").ToString();
                        // Colors are parsed exactly as for full dummies. The same format rules and
                        // exceptions apply.
                        string replaceHairColor = hairColor.Replace("RGBA(", string.Empty);
                        string replaceHairColors = replaceHairColor.Replace(")", string.Empty);
                        string[] hairColorValues = replaceHairColors.Split(',');
                        dummy.HairRenderer.color = new Color(float.Parse(hairColorValues[0], CultureInfo.InvariantCulture), float.Parse(hairColorValues[1], CultureInfo.InvariantCulture), float.Parse(hairColorValues[2], CultureInfo.InvariantCulture), float.Parse(hairColorValues[3], CultureInfo.InvariantCulture));

                        //Get eyebrowsColor string and seperate it to be parsed as a float
                        string eyebrowsColor = response.ScriptData.GetString("EYEBROWSCOLOR").ToString();
                        string replaceEyebrowsColor = eyebrowsColor.Replace("RGBA(", string.Empty);
                        string replaceEyebrowsColors = replaceEyebrowsColor.Replace(")", string.Empty);
                        string[] eyebrowsColorValues = replaceEyebrowsColors.Split(',');
                        dummy.EyebrowsRenderer.color = new Color(float.Parse(eyebrowsColorValues[0], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[1], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[2], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[3], CultureInfo.InvariantCulture));

                        //Get eyesColor string and seperate it to be parsed as a float
                        string eyesColor = response.ScriptData.GetString("EYESCOLOR").ToString();
                        string replaceEyesColor = eyesColor.Replace("RGBA(", string.Empty);
                        string replaceEyesColors = replaceEyesColor.Replace(")", string.Empty);
                        string[] eyesColorValues = replaceEyesColors.Split(',');
                        dummy.EyesRenderer.color = new Color(float.Parse(eyesColorValues[0], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[1], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[2], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[3], CultureInfo.InvariantCulture));

                        //Get beardColor string and seperate it to be parsed as a float
                        string beardColor = response.ScriptData.GetString("BEARDCOLOR").ToString();
                        string replaceBeardColor = beardColor.Replace("RGBA(", string.Empty);
                        string replaceBeardColors = replaceBeardColor.Replace(")", string.Empty);
                        string[] beardColorValues = replaceBeardColors.Split(',');
                        dummy.BeardRenderer.color = new Color(float.Parse(beardColorValues[0], CultureInfo.InvariantCulture), float.Parse(beardColorValues[1], CultureInfo.InvariantCulture), float.Parse(beardColorValues[2], CultureInfo.InvariantCulture), float.Parse(beardColorValues[3], CultureInfo.InvariantCulture));

                        //Get bodyColor string and seperate it to be parsed as a float
                        string bodyColor = response.ScriptData.GetString("BODYCOLOR").ToString();
                        // The body color is still parsed, but for head dummies it is used only for
                        // the head and ears.
                        string replaceBodyColor = bodyColor.Replace("RGBA(", string.Empty);
                        string replaceBodyColors = replaceBodyColor.Replace(")", string.Empty);
                        string[] bodyColorValues = replaceBodyColors.Split(',');
                        // No body renderer is colored here, only the head and ears.
                        dummy.HeadRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        dummy.EarsRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                        // Unlike the full dummies, head dummies do not trigger
                        // editor.InitializeDropdowns.
                        dummy.Initialize();
                    }
                }
                else
                {
                    // Any failed response gives this same log line, and no dummy is changed.
                    Debug.Log("Error Loading Dummy Data...");
                }
            });
        }

        //This function loads the Enemy with the given ID 
        public void LoadEnemyDummy(string enemyId)
        {
            // Sends the enemy's ID as the "ID" attribute. The response is read with the same
            // script-data keys and the same color format as LOAD_DUMMY. As with the player load,
            // everything below runs later, in the callback.
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("LOAD_ENEMY").SetEventAttribute("ID", enemyId).Send((response) =>
            {
                // On an error response enemyDummy is left as it was.
                if (!response.HasErrors)
                {
                    Debug.Log("Received Dummy Data From GameSparks...");

                    // One shared index is used for the whole enemy load. Each part search starts
                    // it at 0.
                    int i = 0;
                    //Load the Enemy with the given ID
                    //sets the head
                    //Load Head
                    foreach (var sprite in SpriteCollection.Head)
                    {
                        //Getting all the string variables and their colors and parsing them
                        if (sprite.Name == response.ScriptData.GetString("HEAD").ToString())
                        {
                            // The head lookup is the same as in LoadMyDummy: the index of the
                            // matching name selects the sprite, and no match keeps the old one.
                            enemyDummy.Head = SpriteCollection.Head[i].Sprite;
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Load Hair
                    i = 0;
                    foreach (var sprite in SpriteCollection.Hair)
                    {
                        if (sprite.Name == response.ScriptData.GetString("HAIR").ToString())
                        {
                            // Short hair is chosen for any HELMET value other than "Empty", taking
                            // the index found in Hair into HairShort.
                            if (response.ScriptData.GetString("HELMET").ToString() != "Empty")
                            {
                                enemyDummy.Hair = SpriteCollection.HairShort[i].Sprite;
                            }
                            else
                            {
                                enemyDummy.Hair = SpriteCollection.Hair[i].Sprite;
                            }
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Load Eyebrows
                    i = 0;
                    foreach (var sprite in SpriteCollection.Eyebrows)
                    {
                        if (sprite.Name == response.ScriptData.GetString("EYEBROWS").ToString())
                        {
                            enemyDummy.Eyebrows = SpriteCollection.Eyebrows[i].Sprite;
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Load Eyes
                    i = 0;
                    foreach (var sprite in SpriteCollection.Eyes)
                    {
                        if (sprite.Name == response.ScriptData.GetString("EYES").ToString())
                        {
                            enemyDummy.Eyes = SpriteCollection.Eyes[i].Sprite;
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Load Mouth
                    i = 0;
                    foreach (var sprite in SpriteCollection.Mouth)
                    {
                        if (sprite.Name == response.ScriptData.GetString("MOUTH").ToString())
                        {
                            enemyDummy.Mouth = SpriteCollection.Mouth[i].Sprite;
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Load Beard
                    i = 0;
                    foreach (var sprite in SpriteCollection.Beard)
                    {
                        if (sprite.Name == response.ScriptData.GetString("BEARD").ToString())
                        {
                            enemyDummy.Beard = SpriteCollection.Beard[i].Sprite;
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Load Body Texture
                    i = 0;
                    // The index is matched only on BodyArmL names and used in all ten body lists,
                    // so those lists must stay aligned.
                    foreach (var sprite in SpriteCollection.BodyArmL)
                    {
                        if (sprite.Name == response.ScriptData.GetString("BODY").ToString())
                        {
                            enemyDummy.BodyArmL = SpriteCollection.BodyArmL[i].Sprite;
                            enemyDummy.BodyArmR = SpriteCollection.BodyArmR[i].Sprite;
                            enemyDummy.BodyForearmL = SpriteCollection.BodyForearmL[i].Sprite;
                            enemyDummy.BodyForearmR = SpriteCollection.BodyForearmR[i].Sprite;
                            enemyDummy.BodyHandL = SpriteCollection.BodyHandL[i].Sprite;
                            enemyDummy.BodyHandR = SpriteCollection.BodyHandR[i].Sprite;
                            enemyDummy.BodyLeg = SpriteCollection.BodyLeg[i].Sprite;
                            enemyDummy.BodyPelvis = SpriteCollection.BodyPelvis[i].Sprite;
                            enemyDummy.BodyShin = SpriteCollection.BodyShin[i].Sprite;
                            enemyDummy.BodyTorso = SpriteCollection.BodyTorso[i].Sprite;
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Load Helmet
                    i = 0;
                    foreach (var sprite in SpriteCollection.Helmet)
                    {
                        if (sprite.Name == response.ScriptData.GetString("HELMET").ToString())
                        {
                            enemyDummy.Helmet = SpriteCollection.Helmet[i].Sprite;
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Load Armor
                    i = 0;
                    // The armor index is likewise matched on ArmorArmL names and reused across all
                    // ten armor lists.
                    foreach (var sprite in SpriteCollection.ArmorArmL)
                    {
                        if (sprite.Name == response.ScriptData.GetString("ARMOR").ToString())
                        {
                            enemyDummy.ArmorArmL = SpriteCollection.ArmorArmL[i].Sprite;
                            enemyDummy.ArmorArmR = SpriteCollection.ArmorArmR[i].Sprite;
                            enemyDummy.ArmorForearmL = SpriteCollection.ArmorForearmL[i].Sprite;
                            enemyDummy.ArmorForearmR = SpriteCollection.ArmorForearmR[i].Sprite;
                            enemyDummy.ArmorHandL = SpriteCollection.ArmorHandL[i].Sprite;
                            enemyDummy.ArmorHandR = SpriteCollection.ArmorHandR[i].Sprite;
                            enemyDummy.ArmorLeg = SpriteCollection.ArmorLeg[i].Sprite;
                            enemyDummy.ArmorPelvis = SpriteCollection.ArmorPelvis[i].Sprite;
                            enemyDummy.ArmorShin = SpriteCollection.ArmorShin[i].Sprite;
                            enemyDummy.ArmorTorso = SpriteCollection.ArmorTorso[i].Sprite;
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Load Back
                    i = 0;
                    // As elsewhere, a BACK name that is not found leaves the enemy's back sprite
                    // unchanged.
                    foreach (var sprite in SpriteCollection.Back)
                    {
                        if (sprite.Name == response.ScriptData.GetString("BACK").ToString())
                        {
                            enemyDummy.Back = SpriteCollection.Back[i].Sprite;
                            i = 0;
                            break;
                        }
                        i++;
                    }

                    //Get hairColor string and seperate it to be parsed as a float
                    string hairColor = response.ScriptData.GetString("HAIRCOLOR").ToString();
                    // Parsed from "RGBA(r, g, b, a)" text exactly as in LoadMyDummy. Malformed
                    // text throws and stops the rest of this callback.
                    string replaceHairColor = hairColor.Replace("RGBA(", string.Empty);
                    string replaceHairColors = replaceHairColor.Replace(")", string.Empty);
                    string[] hairColorValues = replaceHairColors.Split(',');
                    enemyDummy.HairRenderer.color = new Color(float.Parse(hairColorValues[0], CultureInfo.InvariantCulture), float.Parse(hairColorValues[1], CultureInfo.InvariantCulture), float.Parse(hairColorValues[2], CultureInfo.InvariantCulture), float.Parse(hairColorValues[3], CultureInfo.InvariantCulture));

                    //Get eyebrowsColor string and seperate it to be parsed as a float
                    string eyebrowsColor = response.ScriptData.GetString("EYEBROWSCOLOR").ToString();
                    string replaceEyebrowsColor = eyebrowsColor.Replace("RGBA(", string.Empty);
                    string replaceEyebrowsColors = replaceEyebrowsColor.Replace(")", string.Empty);
                    string[] eyebrowsColorValues = replaceEyebrowsColors.Split(',');
                    enemyDummy.EyebrowsRenderer.color = new Color(float.Parse(eyebrowsColorValues[0], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[1], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[2], CultureInfo.InvariantCulture), float.Parse(eyebrowsColorValues[3], CultureInfo.InvariantCulture));

                    //Get eyesColor string and seperate it to be parsed as a float
                    string eyesColor = response.ScriptData.GetString("EYESCOLOR").ToString();
                    string replaceEyesColor = eyesColor.Replace("RGBA(", string.Empty);
                    string replaceEyesColors = replaceEyesColor.Replace(")", string.Empty);
                    string[] eyesColorValues = replaceEyesColors.Split(',');
                    enemyDummy.EyesRenderer.color = new Color(float.Parse(eyesColorValues[0], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[1], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[2], CultureInfo.InvariantCulture), float.Parse(eyesColorValues[3], CultureInfo.InvariantCulture));

                    //Get beardColor string and seperate it to be parsed as a float
                    string beardColor = response.ScriptData.GetString("BEARDCOLOR").ToString();
                    string replaceBeardColor = beardColor.Replace("RGBA(", string.Empty);
                    string replaceBeardColors = replaceBeardColor.Replace(")", string.Empty);
                    string[] beardColorValues = replaceBeardColors.Split(',');
                    enemyDummy.BeardRenderer.color = new Color(float.Parse(beardColorValues[0], CultureInfo.InvariantCulture), float.Parse(beardColorValues[1], CultureInfo.InvariantCulture), float.Parse(beardColorValues[2], CultureInfo.InvariantCulture), float.Parse(beardColorValues[3], CultureInfo.InvariantCulture));

                    //Get bodyColor string and seperate it to be parsed as a float
                    string bodyColor = response.ScriptData.GetString("BODYCOLOR").ToString();
                    string replaceBodyColor = bodyColor.Replace("RGBA(", string.Empty);
                    string replaceBodyColors = replaceBodyColor.Replace(")", string.Empty);
                    string[] bodyColorValues = replaceBodyColors.Split(',');
                    // Every body renderer gets the body color, and the array renderers need at
                    // least two entries each.
                    enemyDummy.BodyArmLRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyArmRRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyArmRRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyForearmLRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyForearmLRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyForearmRRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyForearmRRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyHandLRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyHandLRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyHandRRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyHandRRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyLegRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyLegRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyShinRenderers[0].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyShinRenderers[1].color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyPelvisRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.BodyTorsoRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    // The head and ears also take the body color, as in the full player dummies.
                    enemyDummy.HeadRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    enemyDummy.EarsRenderer.color = new Color(float.Parse(bodyColorValues[0], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[1], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[2], CultureInfo.InvariantCulture), float.Parse(bodyColorValues[3], CultureInfo.InvariantCulture));
                    // Called after every sprite and color has been set. No dropdowns are
                    // initialized for the enemy.
                    enemyDummy.Initialize();
                }
                else
                {
                    Debug.Log("Error Loading Dummy Data...");
                }
            });
        }

        //This function saves the player to GameSparks
        public void SaveTheDummy()
        {
            //Convert all the names to strings
            string head = Dummy.Head.name;
            // Each saved part is a name plus, where it has one, a color string. The loaders read
            // both back.
            string hair, hairColor;
            //If someone made the character bald. Atm only way to do that is by removing the hair. :D
            if (Dummy.Hair != null)
            {
                // Sends the sprite's own name. LoadMyDummy compares it with the Name of entries in
                // SpriteCollection.Hair.
                hair = Dummy.Hair.name;
                hairColor = Dummy.HairRenderer.color.ToString();
            }
            else
            {
                // "Bald" is sent as a name and, on load, is looked up like any other hair name.
                hair = "Bald";
                // The color is sent even with no hair, because the loaders always parse HAIRCOLOR.
                // A missing value would fail there.
                hairColor = Dummy.HairRenderer.color.ToString();
            }

            // Eyebrows follow the same pattern as hair, with "None" as the placeholder name.
            string eyebrows, eyebrowsColor;
            //Same goes for eyebrows but we chose none as to not have none and redundant spaces...
            if (Dummy.Eyebrows != null)
            {
                eyebrows = Dummy.Eyebrows.name;
                eyebrowsColor = Dummy.EyebrowsRenderer.color.ToString();
            }
            else
            {
                // On load, "None" is matched against SpriteCollection.Eyebrows by name, like any
                // eyebrow name.
                eyebrows = "None";
                // A color is still sent, because the loaders parse EYEBROWSCOLOR unconditionally.
                eyebrowsColor = Dummy.EyebrowsRenderer.color.ToString();
            }

            // Head, Eyes, Mouth, BodyArmL and ArmorArmL are read with no null check. If any of
            // them is null, the method throws before any request is sent.
            string eyes = Dummy.Eyes.name;
            // Color.ToString gives the "RGBA(r, g, b, a)" text that the loaders strip and split.
            string eyesColor = Dummy.EyesRenderer.color.ToString();

            string mouth = Dummy.Mouth.name;

            string beard, beardColor;
            // The beard uses "Empty" as its placeholder, and its color is always sent.
            if (Dummy.Beard != null)
            {
                beard = Dummy.Beard.name;
                beardColor = Dummy.BeardRenderer.color.ToString();
            }
            else
            {
                beard = "Empty";
                // BEARDCOLOR is sent in both branches because every loader parses it.
                beardColor = Dummy.BeardRenderer.color.ToString();
            }

            // The body is identified by the texture name behind BodyArmL, not the sprite name. The
            // loaders compare that with the Name of SpriteCollection.BodyArmL entries.
            string body = Dummy.BodyArmL.texture.name;
            // Only the BodyArmL renderer's color is saved. On load it is applied to every body
            // renderer and to the head and ears.
            string bodyColor = Dummy.BodyArmLRenderer.color.ToString();
            Debug.Log(bodyColor);

            string helmet;
            // Only the helmet name is saved; no helmet color is sent or read.
            if (Dummy.Helmet != null)
            {
                helmet = Dummy.Helmet.name;
            }
            else
            {
                // "Empty" is the value the loaders test for: with it, the full Hair sprite is
                // chosen, and with any other helmet value the HairShort one.
                helmet = "Empty";
            }

            // The armor is identified by the texture behind ArmorArmL, the same way as the body.
            // No color is saved for it.
            string armor = Dummy.ArmorArmL.texture.name;

            string back;
            // Back uses "Empty" for a missing item, like the helmet and beard.
            if (Dummy.Back != null)
            {
                back = Dummy.Back.name.ToString();
            }
            else
            {
                back = "Empty";
            }

            //Set all the Event Attributes and send them to gamesparks
            new GameSparks.Api.Requests.LogEventRequest().SetEventKey("CREATE_CHARACTER").SetEventAttribute("HEAD", head).SetEventAttribute("HAIR", hair).SetEventAttribute("HAIRCOLOR", hairColor).SetEventAttribute("EYEBROWS", eyebrows).SetEventAttribute("EYEBROWSCOLOR", eyebrowsColor).SetEventAttribute("EYES", eyes).SetEventAttribute("EYESCOLOR", eyesColor).SetEventAttribute("MOUTH", mouth).SetEventAttribute("BEARD", beard).SetEventAttribute("BEARDCOLOR", beardColor).SetEventAttribute("BODY", body).SetEventAttribute("BODYCOLOR", bodyColor).SetEventAttribute("HELMET", helmet).SetEventAttribute("ARMOR", armor).SetEventAttribute("BACK", back).Send((response) =>
            {
                // The keys sent here are the keys the loaders read back from ScriptData. Renaming
                // one on either side breaks the round trip.
                if (!response.HasErrors)
                {
                    Debug.Log("Character created...");
                    // The steps run in order: hide the editor canvas, request a reload, show the
                    // main menu. LoadMyDummy only sends its request, so the menu appears before
                    // the reloaded data arrive, and the dummies update when that answer comes.
                    charCanvas.SetActive(false);
                    LoadMyDummy();
                    mainMenuCanvas.SetActive(true);
                }
                else
                {
                    // On failure no canvas changes and no reload is requested, so the editor stays
                    // open.
                    Debug.Log("Error creating character...");
                }
            });
        }
    }
}
