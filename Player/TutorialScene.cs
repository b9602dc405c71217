using UnityEngine;
using VIEW.RENRODEX.Tutorial;

namespace Player
{
    /// <summary>
    /// The Tutorial scene: its root (TutorialRoot, which builds TutorialContext) with the effect
    /// views the tutorial service draws through (arrow, text box, particles, modal cut-out, click
    /// blocker), each given the prefabs (assets) it copies per highlighted widget: sprites for
    /// the arrow and the text box's tip and shaft, the text box with its label, a renderer per
    /// particle shape and fill, and the widget the cut-out is made of.
    /// </summary>
    public static class TutorialScene
    {
        public static void Build()
        {
            GameObject root = new GameObject("Tutorial");
            // Kept through a level's Single load, as Preserve keeps it.
            root.AddComponent<Preserve>();
            // Built inactive, as a scene is loaded: the views wake with their parts given.
            root.SetActive(false);
            root.AddComponent<TutorialRoot>();

            Child<ArrowView>(root, "Arrows").arrowPrefab = Prefab<UISprite>("TutorialArrow");

            TextView text = Child<TextView>(root, "Texts");
            text.textBoxPrefab = Prefab<UISprite>("TutorialTextBox");
            if (text.textBoxPrefab.GetComponentInChildren<UILabel>() == null)
            {
                new GameObject("Label").AddComponent<UILabel>().transform.parent = text.textBoxPrefab.transform;
            }
            text.arrowTipPrefab = Prefab<UISprite>("TutorialTextArrowTip");
            text.arrowShaftPrefab = Prefab<UISprite>("TutorialTextArrowShaft");

            ParticleView particles = Child<ParticleView>(root, "Particles");
            particles.circleFillPrefab = Prefab<MeshRenderer>("TutorialParticlesCircleFill");
            particles.circleEdgePrefab = Prefab<MeshRenderer>("TutorialParticlesCircleEdge");
            particles.rectFillPrefab = Prefab<MeshRenderer>("TutorialParticlesRectFill");
            particles.rectEdgePrefab = Prefab<MeshRenderer>("TutorialParticlesRectEdge");

            Child<ModalView>(root, "Modal").blocker = Prefab<UISprite>("TutorialModalBlocker");

            // The click blocker: a screen-wide widget that takes the clicks while it is on.
            BlockClicksView block = Child<BlockClicksView>(root, "BlockClicks");
            UISprite blocker = Child<UISprite>(block.gameObject, "Blocker");
            blocker.gameObject.AddComponent<BoxCollider>();
            blocker.SetDimensions(Screen.width, Screen.height);
            blocker.gameObject.SetActive(false);
            block.blocker = blocker.gameObject;
            root.SetActive(true);
        }

        /// <summary>The prefab (asset) of that name, with its part T.</summary>
        private static GameObject Prefab<T>(string name) where T : Component
        {
            GameObject prefab = Resources.Load(name) as GameObject;
            if (prefab.GetComponent<T>() == null)
            {
                prefab.AddComponent<T>();
            }
            return prefab;
        }

        private static T Child<T>(GameObject parent, string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go.AddComponent<T>();
        }
    }
}
