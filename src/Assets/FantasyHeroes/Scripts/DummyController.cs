/*
 * Plays the Attack1H animation on the assigned Dummy character's animator once, when Start runs.
 */
using UnityEngine;

namespace Assets.FantasyHeroes.Scripts
{
    public class DummyController : MonoBehaviour
    {
        public Character Dummy;

        public void Start()
        {
            this.Dummy.Animator.Play("Attack1H");
        }
    }
}
