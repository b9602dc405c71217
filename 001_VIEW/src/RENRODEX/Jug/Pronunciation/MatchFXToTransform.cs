using UnityEngine;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    /// <summary>
    /// On enable, sizes and positions this object to match target, converting from world space into
    /// UIRoot pixel space.
    /// </summary>
    public class MatchFXToTransform : MonoBehaviour
    {
        public UIWidget target;//should be top widget since it has the same width/height

        void OnEnable()
        {
            float height = target.height;
            float width = target.width;

            UIRoot ui = GetComponentInParent<UIRoot>();
            // Dividing by the root's scale undoes UIRoot's world scaling, giving a position in
            // pixels.
            var pixelSize = 1/ui.transform.localScale.y;
            var screenCenter = target.worldCenter * pixelSize;

            transform.localScale = new Vector3(width, height, 1);
            transform.localPosition = screenCenter;//top of firefly is same location as sprite widgets
        }


    }
}
