/*
 * Inspector-set references to a label, a background sprite and an icon texture.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class SkillLevelHolder :MonoBehaviour
    {
        public UILabel label;
        public UISprite background;
        public UITexture icon;
    }
}
