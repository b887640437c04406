// Replacement for the Fantasy Heroes asset pack's CharacterEditor, which no registry serves: the
// hero editor's state and the handlers its dropdowns and colour picker call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.FantasyHeroes.Scripts
{
    public class CharacterEditor : MonoBehaviour
    {
        public Character Character;
        public SpriteCollection SpriteCollection;

        /// <summary>
        /// Each part's choice, as an index into its list; -1 where none is worn.
        /// </summary>
        public Dictionary<string, int> Dropdowns = new Dictionary<string, int>();

        static readonly string[] Parts = { "Head", "Hair", "Eyebrows", "Eyes", "Mouth", "Beard", "Body", "Helmet", "Armor", "Back" };
        static readonly string[] Optional = { "Hair", "Eyebrows", "Beard", "Helmet", "Back" };

        /// <summary>
        /// Dresses the Character in a first look, the first entry of each part, and shows it.
        /// </summary>
        public void Start()
        {
            foreach (string part in Parts)
            {
                SetPart(part, 0);
            }
            InitializeDropdowns();
        }

        public void InitializeDropdowns()
        {
            foreach (string part in Parts)
            {
                string field = Fields(part)[0];
                Sprite worn = (Sprite)typeof(Character).GetField(field).GetValue(Character);
                Dropdowns[part] = worn == null ? -1 : List(field).FindIndex(entry => entry.Name == worn.name);
            }
        }

        /// <summary>
        /// A part by its list index, or -1 to take an optional part off.
        /// </summary>
        public void SetPart(string part, int index)
        {
            if (index < 0 && !Optional.Contains(part))
            {
                return;
            }
            foreach (string field in Fields(part))
            {
                typeof(Character).GetField(field).SetValue(Character, index < 0 ? null : List(field)[index].Sprite);
            }
            Dropdowns[part] = index;
            Character.Initialize();
        }

        /// <summary>
        /// A colour for hair, eyebrows, eyes, beard or body; the body's covers head and ears too.
        /// </summary>
        public void SetColor(string part, float r, float g, float b)
        {
            Color color = new Color(r, g, b, 1f);
            IEnumerable<string> renderers = part == "Body"
                ? typeof(Character).GetFields().Select(f => f.Name).Where(n => n.StartsWith("Body") && n.Contains("Renderer")).Concat(new[] { "HeadRenderer", "EarsRenderer" })
                : new[] { part + "Renderer" };
            foreach (string name in renderers)
            {
                object value = typeof(Character).GetField(name).GetValue(Character);
                foreach (SpriteRenderer renderer in value as SpriteRenderer[] ?? new[] { (SpriteRenderer)value })
                {
                    renderer.color = color;
                }
            }
        }

        static string[] Fields(string part)
        {
            return part == "Body" || part == "Armor" ? Character.Pieces.Select(piece => part + piece).ToArray() : new[] { part };
        }

        List<SpriteGroupEntry> List(string field)
        {
            return (List<SpriteGroupEntry>)typeof(SpriteCollection).GetField(field).GetValue(SpriteCollection);
        }
    }
}
