// Replacement for the Fantasy Heroes asset pack's SpriteCollection and SpriteGroupEntry, which no
// registry serves: the part lists the scripts read, filled with blank placeholder art.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.FantasyHeroes.Scripts
{
    public class SpriteGroupEntry
    {
        public string Name;
        public Sprite Sprite;
    }

    public class SpriteCollection : MonoBehaviour
    {
        public List<SpriteGroupEntry> Head, Hair, HairShort, Eyebrows, Eyes, Mouth, Beard, Helmet, Back, MeleeWeapon1H;
        public List<SpriteGroupEntry> BodyArmL, BodyArmR, BodyForearmL, BodyForearmR, BodyHandL, BodyHandR, BodyLeg, BodyPelvis, BodyShin, BodyTorso;
        public List<SpriteGroupEntry> ArmorArmL, ArmorArmR, ArmorForearmL, ArmorForearmR, ArmorHandL, ArmorHandR, ArmorLeg, ArmorPelvis, ArmorShin, ArmorTorso;

        void Awake()
        {
            Head = Placeholders("Head", 3);
            // HairShort holds the same styles as Hair in the same order.
            Hair = Placeholders("Hair", 10);
            HairShort = Placeholders("Hair", 10);
            Eyebrows = Placeholders("Eyebrows", 23);
            Eyes = Placeholders("Eyes", 35);
            Mouth = Placeholders("Mouth", 32);
            Beard = Placeholders("Beard", 2);
            Helmet = Placeholders("Helmet", 74);
            Back = Placeholders("Back", 5);
            MeleeWeapon1H = Placeholders("Weapon", 3);
            // The ten body lists, and the ten armour lists, line up entry for entry.
            BodyArmL = Placeholders("Body", 2);
            BodyArmR = Placeholders("Body", 2);
            BodyForearmL = Placeholders("Body", 2);
            BodyForearmR = Placeholders("Body", 2);
            BodyHandL = Placeholders("Body", 2);
            BodyHandR = Placeholders("Body", 2);
            BodyLeg = Placeholders("Body", 2);
            BodyPelvis = Placeholders("Body", 2);
            BodyShin = Placeholders("Body", 2);
            BodyTorso = Placeholders("Body", 2);
            ArmorArmL = Placeholders("Armor", 80);
            ArmorArmR = Placeholders("Armor", 80);
            ArmorForearmL = Placeholders("Armor", 80);
            ArmorForearmR = Placeholders("Armor", 80);
            ArmorHandL = Placeholders("Armor", 80);
            ArmorHandR = Placeholders("Armor", 80);
            ArmorLeg = Placeholders("Armor", 80);
            ArmorPelvis = Placeholders("Armor", 80);
            ArmorShin = Placeholders("Armor", 80);
            ArmorTorso = Placeholders("Armor", 80);
        }

        /// <summary>
        /// Blank art: each sprite and its texture are named as the entry.
        /// </summary>
        static List<SpriteGroupEntry> Placeholders(string part, int count)
        {
            return Enumerable.Range(0, count).Select(i => part + i).Select(name => new SpriteGroupEntry
            {
                Name = name,
                Sprite = new Sprite { name = name, texture = new Texture2D { name = name } }
            }).ToList();
        }
    }
}
