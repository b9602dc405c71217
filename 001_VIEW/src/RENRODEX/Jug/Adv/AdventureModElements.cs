/*
 * Holds inspector-assigned references to a results screen's speed and accuracy widgets: a slider,
 * a container, three star sprites and a label for each.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class AdventureModElements : MonoBehaviour
    {
        public UISlider speedBar;
        public UISlider accuracybar;
        public GameObject speedContainer;
        public GameObject accuracyContainer;

        public UISprite accStar1;
        public UISprite accStar2;
        public UISprite accStar3;
        public UISprite speedStar1;
        public UISprite speedStar2;
        public UISprite speedStar3;

        public UILabel speedLabel;
        public UILabel accuracyLabel;
    }
}
