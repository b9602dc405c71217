/*
 * Creates avatar GameObjects for every actor in the adventure model, then dispatches
 * LEVEL_LOAD_COMPLETE. The work runs at once if the AvatarData singleton is ready, and otherwise
 * waits for its OnReady event. Each actor gets one object from its appearance and, when it has an
 * alternative appearance, a second one; the game config's isMale flag picks which becomes the
 * actor's gameObject. Every created avatar is parented under the context view.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class LoadAvatarsCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public IDownloadService service { get; set; }
        [Inject]
        public ITimingService timer { get; set; }
        [Inject]
        public ILoadingService loadingService { get; set; }
        [Inject]
        public IGameConfigModel gameConfigModel { get; set; }
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        private LevelSetup levelSetup;

        public override void Execute()
        {
            if (AvatarData.Instance.Ready)
            {
                DoWork();
            }
            else
            {
                // DoWork runs later, when AvatarData raises OnReady.
                AvatarData.Instance.OnReady += DoWork;
            }
        }

        private void DoWork()
        {
            // The LevelSetup component is found through its tag on the scene object.
            GameObject setup = GameObject.FindGameObjectWithTag(Tags.LevelSetup);
            levelSetup = setup.GetComponent<LevelSetup>();

            SetupActors();

            Finish();
        }

        /// <summary>
        /// LEVEL_LOAD_COMPLETE is the event the bundle-loading commands listen for before unloading
        /// their bundle.
        /// </summary>
        private void Finish()
        {
            dispatcher.Dispatch(EventManager.LEVEL_LOAD_COMPLETE);
        }

        private void SetupActors()
        {
            foreach (ActorVO actor in model.actors)
            {
                // An actor with no appearance falls back to a default chosen by isMale and logs an
                // error, so every actor still gets an avatar.
                if (string.IsNullOrEmpty(actor.appearance))
                {
                    if (actor.isMale)
                    {
                        actor.appearance = "caucasian_male1";
                    }
                    else
                    {
                        actor.appearance = "caucasian_female1";
                    }
                    Debug.LogError("Could not find appearance for ACTOR: " + actor.id + " NAME: " + actor.name + " defaulting to " + actor.appearance);
                }
                actor.maleObject = AvatarData.Instance.CreateAvatar(actor.appearance);
                actor.maleObject.transform.parent = contextView.transform;

                // With an alternative appearance, the configured gender picks the active object;
                // for example, isMale false selects the object built from appearanceAlternative.
                if (!string.IsNullOrEmpty(actor.appearanceAlternative))
                {
                    actor.femaleObject = AvatarData.Instance.CreateAvatar(actor.appearanceAlternative);
                    actor.femaleObject.transform.parent = contextView.transform;

                    if (gameConfigModel.isMale)
                    {
                        actor.gameObject = actor.maleObject;
                    }
                    else
                    {
                        actor.gameObject = actor.femaleObject;
                    }
                }
                else
                {
                    // Without an alternative, both slots point at the same object, so either
                    // gender reads the one avatar.
                    actor.gameObject = actor.maleObject;
                    actor.femaleObject = actor.maleObject;
                }
            }
        }
    }
}
