// Replacement for the Fantasy Heroes asset pack's Character, which no registry serves: a hero
// figure's part sprites and the renderers that show them, made when it wakes as the prefab holds
// them.
using UnityEngine;

namespace Assets.FantasyHeroes.Scripts
{
    public class Character : MonoBehaviour
    {
        public Sprite Head, Hair, Eyebrows, Eyes, Mouth, Beard, Helmet, Back, PrimaryMeleeWeapon;
        public Sprite BodyArmL, BodyArmR, BodyForearmL, BodyForearmR, BodyHandL, BodyHandR, BodyLeg, BodyPelvis, BodyShin, BodyTorso;
        public Sprite ArmorArmL, ArmorArmR, ArmorForearmL, ArmorForearmR, ArmorHandL, ArmorHandR, ArmorLeg, ArmorPelvis, ArmorShin, ArmorTorso;

        public SpriteRenderer HeadRenderer, EarsRenderer, HairRenderer, EyebrowsRenderer, EyesRenderer, BeardRenderer;
        public SpriteRenderer BodyArmLRenderer, BodyPelvisRenderer, BodyTorsoRenderer, PrimaryMeleeWeaponRenderer;
        public SpriteRenderer[] BodyArmRRenderers, BodyForearmLRenderers, BodyForearmRRenderers, BodyHandLRenderers, BodyHandRRenderers, BodyLegRenderers, BodyShinRenderers;
        SpriteRenderer MouthRenderer, HelmetRenderer, BackRenderer;
        SpriteRenderer[] ArmorRenderers;

        public Animator Animator;

        /// <summary>
        /// The ten pieces that the body and the armour are each cut into.
        /// </summary>
        internal static readonly string[] Pieces = { "ArmL", "ArmR", "ForearmL", "ForearmR", "HandL", "HandR", "Leg", "Pelvis", "Shin", "Torso" };

        void Awake()
        {
            Animator = gameObject.AddComponent<Animator>();
            HeadRenderer = Renderer("Head");
            EarsRenderer = Renderer("Ears");
            HairRenderer = Renderer("Hair");
            EyebrowsRenderer = Renderer("Eyebrows");
            EyesRenderer = Renderer("Eyes");
            BeardRenderer = Renderer("Beard");
            BodyArmLRenderer = Renderer("BodyArmL");
            BodyPelvisRenderer = Renderer("BodyPelvis");
            BodyTorsoRenderer = Renderer("BodyTorso");
            PrimaryMeleeWeaponRenderer = Renderer("PrimaryMeleeWeapon");
            BodyArmRRenderers = Renderers("BodyArmR");
            BodyForearmLRenderers = Renderers("BodyForearmL");
            BodyForearmRRenderers = Renderers("BodyForearmR");
            BodyHandLRenderers = Renderers("BodyHandL");
            BodyHandRRenderers = Renderers("BodyHandR");
            BodyLegRenderers = Renderers("BodyLeg");
            BodyShinRenderers = Renderers("BodyShin");
            MouthRenderer = Renderer("Mouth");
            HelmetRenderer = Renderer("Helmet");
            BackRenderer = Renderer("Back");
            ArmorRenderers = new SpriteRenderer[Pieces.Length];
            for (int i = 0; i < Pieces.Length; i++)
            {
                ArmorRenderers[i] = Renderer("Armor" + Pieces[i]);
            }
        }

        SpriteRenderer Renderer(string part)
        {
            GameObject child = new GameObject(part);
            child.transform.SetParent(transform);
            return child.AddComponent<SpriteRenderer>();
        }

        SpriteRenderer[] Renderers(string part)
        {
            return new[] { Renderer(part + "[0]"), Renderer(part + "[1]") };
        }

        /// <summary>
        /// Puts each part's sprite on its renderer(s), a null part showing nothing; the ears are drawn from the head's sheet.
        /// </summary>
        public void Initialize()
        {
            HeadRenderer.sprite = Head;
            EarsRenderer.sprite = Head;
            HairRenderer.sprite = Hair;
            EyebrowsRenderer.sprite = Eyebrows;
            EyesRenderer.sprite = Eyes;
            BeardRenderer.sprite = Beard;
            BodyArmLRenderer.sprite = BodyArmL;
            BodyPelvisRenderer.sprite = BodyPelvis;
            BodyTorsoRenderer.sprite = BodyTorso;
            Show(BodyArmRRenderers, BodyArmR);
            Show(BodyForearmLRenderers, BodyForearmL);
            Show(BodyForearmRRenderers, BodyForearmR);
            Show(BodyHandLRenderers, BodyHandL);
            Show(BodyHandRRenderers, BodyHandR);
            Show(BodyLegRenderers, BodyLeg);
            Show(BodyShinRenderers, BodyShin);
            MouthRenderer.sprite = Mouth;
            HelmetRenderer.sprite = Helmet;
            BackRenderer.sprite = Back;
            Sprite[] armor = { ArmorArmL, ArmorArmR, ArmorForearmL, ArmorForearmR, ArmorHandL, ArmorHandR, ArmorLeg, ArmorPelvis, ArmorShin, ArmorTorso };
            for (int i = 0; i < armor.Length; i++)
            {
                ArmorRenderers[i].sprite = armor[i];
            }
        }

        static void Show(SpriteRenderer[] renderers, Sprite sprite)
        {
            foreach (SpriteRenderer renderer in renderers)
            {
                renderer.sprite = sprite;
            }
        }

        public void ChangeWeapon()
        {
            PrimaryMeleeWeaponRenderer.sprite = PrimaryMeleeWeapon;
        }
    }
}
