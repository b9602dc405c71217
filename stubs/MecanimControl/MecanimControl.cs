// Stand-in for the MecanimControl asset: plain; plays its default animation for the clip's length, then reports the loop or the end.
using UnityEngine;

public class AnimationData
{
    public AnimationClip clip;
    public bool loop;
}

public class MecanimControl : MonoBehaviour
{
    public delegate void AnimEvent(AnimationData animationData);

    public event AnimEvent OnAnimationLoop;
    public event AnimEvent OnAnimationEnd;

    public AnimationData defaultAnimation = new AnimationData();

    private AnimationData current;
    private float elapsed;

    public void Play()
    {
        current = defaultAnimation;
        elapsed = 0f;
    }

    public void Stop()
    {
        current = null;
    }

    void Update()
    {
        if (current == null)
        {
            return;
        }

        elapsed += Time.deltaTime;
        // Unlike the asset, no Animator is driven; a missing clip counts as length 0, so the end
        // event fires on the first Update even with loop set.
        float length = current.clip != null ? current.clip.length : 0f;
        if (elapsed < length)
        {
            return;
        }

        AnimationData played = current;
        if (played.loop && length > 0f)
        {
            elapsed = 0f;
            if (OnAnimationLoop != null)
            {
                OnAnimationLoop(played);
            }
        }
        else
        {
            current = null;
            if (OnAnimationEnd != null)
            {
                OnAnimationEnd(played);
            }
        }
    }
}
