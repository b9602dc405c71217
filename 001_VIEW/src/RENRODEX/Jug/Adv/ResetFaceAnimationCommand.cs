/*
 * Defines FaceAnimationParams, the actor-and-URL payload that face animation commands read from
 * their events, and a command that stops lip-sync playback. Without params, the command stops the
 * model's last animated actor; with params, it stops the given actor, or warns if none is set.
 * Either way, the model's last face animation actor and URL are cleared afterwards.
 */
using strange.extensions.command.impl;
using UnityEngine;
using RogoDigital.Lipsync;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class FaceAnimationParams
    {
        public FaceAnimationParams() { }

        public ActorVO actor { get; set; }
        public string url { get; set; }
    }

    public class ResetFaceAnimationCommand : EventCommand
    {
        public ResetFaceAnimationCommand() : base() { }
         
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            GameObject target;

            // Override the actor to stop the animation on.
            FaceAnimationParams p = evt.data as FaceAnimationParams;
            // A null payload means: reset whatever animation the model last recorded.
            if (p == null)
            {
                if (model.lastFaceAnimActor != null)
                {
                    target = model.lastFaceAnimActor.gameObject;
                    if (target != null)
                    {
                        StopFaceAnimOn(target);
                    }
                }
            }
            else if (p.actor != null)
            {
                target = p.actor.gameObject;
                if (target != null)
                {
                    StopFaceAnimOn(target);
                }
            }
            else
            {
                Debug.LogWarning("ResetFaceAnimationCommand: required parameter actor is missing in parameters");
            }

            // These are cleared in every branch, even when no actor or LipSync component was
            // found.
            model.lastFaceAnimActor = null;
            model.lastFaceAnimURL = null;
        }

        private void StopFaceAnimOn(GameObject go)
        {
            // Searches children the same way PlayFaceAnimationCommand does, so it finds the same
            // LipSync component that command started.
            var lipSync = go.GetComponentInChildren<LipSync>();
            if (lipSync != null)
            {
                lipSync.Stop(true);
            }
            else
            {
                Debug.LogWarning("ResetFaceAnimationCommand: Could not find FaceFX component on GameObject (Bones_FaceFXControllerScript_Setup)");
            }
        }

    }
}
