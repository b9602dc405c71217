/*
 * Once GetBoneMorphs reports ready, copies the stored local position, rotation and scale onto each
 * active transform at or under this object whose name has a non-null morph entry; init then stays
 * true, so the copy happens only once.
 */
using UnityEngine;

public class ApplyBoneMorphs : MonoBehaviour
{
    private bool init = false;

    void Update()
    {
        if (!init && GetBoneMorphs.ready)
        {
            var transforms = GetComponentsInChildren<Transform>();
            foreach (var t in transforms)
            {
                var morph = GetBoneMorphs.morphs[t.name];
                if (morph != null)
                {
                    t.localPosition = morph.localPosition;
                    t.localRotation = morph.localRotation;
                    t.localScale = morph.localScale;
                }
            }
            init = true;
        }
    }
    
}
