/*
 * AllCorrectEffect fades one child mesh out and then destroys its own game object;
 * AllCorrectEffectsMediator links the rhythm model and the context dispatcher to
 * AllCorrectEffectsView. The model's PLAYING_CHANGED and the context's POWERUP_ALL_CORRECT are the
 * two triggers, and the mediator only forwards them as view calls.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.context.api;
using strange.extensions.injector.api;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class AllCorrectEffect : MonoBehaviour
    {
        float timer = 0f;

        public float fadeTime = 0.2f;

        /// <summary>
        /// The countdown starts from fadeTime here, so changing fadeTime after Start does not
        /// restart it.
        /// </summary>
        void Start ()
        {
            timer = fadeTime;
        }

        void Update ()
        {
            if (timer <= 0f)
            {
                Destroy(gameObject);
            }
            else
            {
                var mr = GetComponentInChildren<MeshRenderer>();
                var color = mr.material.color;

                // Remaining share of the fade, then its square root: halfway through, 0.5 becomes
                // about 0.71, so the mesh stays visible longer and drops off quickly at the end.
                float fade = timer / fadeTime;

                fade = Mathf.Pow(fade, 0.5f);

                color.a = fade;

                mr.material.color = color;

                // Alpha is set before the decrement, so the last drawn frame can still be faintly
                // visible before the next frame destroys the object.
                timer -= Time.deltaTime;
            }
        }
    }

    public class AllCorrectEffectsMediator : EventMediator
    {
        [Inject]
        public AllCorrectEffectsView view { get; set; }


        [Inject]
        public IRhythmModel model { get; set; }

        public override void OnRegister ()
        {
            view.init();
            model.dispatcher.AddListener("PLAYING_CHANGED", OnPlayingChanged);

            dispatcher.AddListener("POWERUP_ALL_CORRECT", OnAllCorrectPowerup);
        }

        /// <summary>
        /// Both listeners added in OnRegister are removed here; the model listener sits on the
        /// model's own dispatcher, not the mediator's.
        /// </summary>
        public override void OnRemove ()
        {
            model.dispatcher.RemoveListener("PLAYING_CHANGED", OnPlayingChanged);
            dispatcher.RemoveListener("POWERUP_ALL_CORRECT", OnAllCorrectPowerup);
        }

        /// <summary>
        /// Only a change to playing starts the view; a change to not playing does nothing.
        /// </summary>
        void OnPlayingChanged()
        {
            if (model.playing)
            {
                view.Play();
            }
        }

        void OnAllCorrectPowerup()
        {
            view.Effect();
        }
    }
}
