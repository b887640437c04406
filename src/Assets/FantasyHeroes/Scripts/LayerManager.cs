/*
 * Gathers child sprite renderers into a list sorted by their current drawing order, then renumbers
 * that list in steps of ten so the order is kept with gaps between neighbours.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.FantasyHeroes.Scripts
{
    public class LayerManager : MonoBehaviour
    {
        public List<SpriteRenderer> Sprites;

        public void SetLayerOrder()
        {
            for (int i = 0; i < this.Sprites.Count; i++)
            {
                // For example, the third sprite (i = 2) gets order 20.
                this.Sprites[i].sortingOrder = 10 * i;
            }
        }

        public void ReadSpriteList()
        {
            // Passing true also includes renderers on inactive children.
            this.Sprites = (from i in GetComponentsInChildren<SpriteRenderer>(true)
                           orderby i.sortingOrder
                           select i).ToList();
        }
    }
}
