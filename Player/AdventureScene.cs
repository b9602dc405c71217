using UnityEngine;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;
using VIEW.RENRODEX.Jug.Common;

namespace Player
{
    /// <summary>
    /// The Adventure scene: its root (AdvRoot) with the UI root popups open under, the click
    /// blocker, the goal indicator panel, the teleport fade, the level load chain and the rules
    /// check. Also the scene of the sample adventure's placeholder level bundle
    /// (content/standalone/levels/adv_sample_level names "AdvSampleLevel"): its LevelSetup and the
    /// art contracts that place the goals and the actors at them.
    /// </summary>
    public static class AdventureScene
    {
        public const string SAMPLE_LEVEL = "AdvSampleLevel";

        public static void Build()
        {
            GameObject root = new GameObject("Adventure");
            root.AddComponent<AdvRoot>();

            GameObject ui = Child(root, "UI Root");
            ui.AddComponent<UIRoot>();
            GameObject blocker = Child(ui, "ClickBlocker");
            blocker.tag = Tags.ClickBlocker;
            blocker.AddComponent<BoxCollider>();
            Child(ui, "IndicatorPanel").tag = Tags.IndicatorPanel;

            // The full-screen fade of a teleport (actors too far from their marks on engage).
            GameObject fadeObject = Child(ui, "Fade");
            fadeObject.AddComponent<UISprite>();
            Fade fade = fadeObject.AddComponent<Fade>();
            fade.fadeInTween = FadeTween(fadeObject, 1f, 0f);
            fade.fadeOutTween = FadeTween(fadeObject, 0f, 1f);
            fadeObject.AddComponent<FadeView>();

            Child(root, "LevelLoadChain").AddComponent<LevelLoadChainView>();
            Child(root, "RulesCheck").AddComponent<RulesCheckView>();

            QuestScene.Build(root.transform);
        }

        /// <summary>
        /// The sample level: goal locations loc1 and loc2, each with the player's mark and the
        /// guide's (guide@locN), and the level's LevelSetup.
        /// </summary>
        public static void BuildSampleLevel()
        {
            GameObject level = new GameObject(SAMPLE_LEVEL);

            GameObject setup = Child(level, "LevelSetup");
            setup.tag = Tags.LevelSetup;
            LevelSetup levelSetup = setup.AddComponent<LevelSetup>();
            GameObject rig = Prefab(setup, "CameraRig");
            rig.AddComponent<CamControl>();
            rig.AddComponent<OrbitalCam>();
            rig.AddComponent<CollisionPrevention>();
            rig.AddComponent<FaceCam>();
            rig.AddComponent<FollowCam>();
            rig.AddComponent<FirstPersonCam>();
            rig.AddComponent<SimpleCam>();
            rig.AddComponent<StationaryCam>();
            levelSetup.cameraPrefab = rig;
            levelSetup.GoalIndicatorPrefab = Prefab(setup, "GoalIndicator");
            levelSetup.dynamicSkyboxCameraPrefab = Prefab(setup, "SkyboxCamera");

            Place(level, ArtLabels.GoalLocation, "loc1", new Vector3(0f, 0f, 0f));
            Place(level, ArtLabels.GoalIndicatorPosition, "loc1", new Vector3(0f, 2.5f, 0f));
            Place(level, ArtLabels.ActorPosition, "loc1", new Vector3(0f, 0f, -1f));
            Place(level, ArtLabels.ActorPosition, "guide@loc1", new Vector3(0f, 0f, 1f));

            Place(level, ArtLabels.GoalLocation, "loc2", new Vector3(20f, 0f, 0f));
            Place(level, ArtLabels.GoalIndicatorPosition, "loc2", new Vector3(20f, 2.5f, 0f));
            Place(level, ArtLabels.ActorPosition, "loc2", new Vector3(20f, 0f, -1f));
            Place(level, ArtLabels.ActorPosition, "guide@loc2", new Vector3(20f, 0f, 1f));
        }

        /// <summary>
        /// The avatar prefab (Resources ActorPrefab) that AvatarData.CreateAvatar copies and dresses
        /// with the avatar models: the parts the adventure drives (body, animator, lip-sync, and the
        /// movement controllers ActorView switches between). Its collider is CreateAvatar's own.
        /// </summary>
        public static void FillActorPrefab(GameObject prefab)
        {
            Part<Rigidbody>(prefab);
            Part<Animator>(prefab);
            Part<UnityEngine.AI.NavMeshAgent>(prefab);
            Part<HideSkinnedMeshes>(prefab);
            Part<RogoDigital.Lipsync.LipSync>(prefab);
            Part<ActorMovement>(prefab);
            Part<ActorAnimation>(prefab);
            Part<ActorControllerCrossbar>(prefab);
            Part<NavHybrid>(prefab);
            Part<NavMoveToFinalPosition>(prefab);
            Part<EngagedInPlace>(prefab);
            Part<MovementDisabled>(prefab);
            Part<NavFollow>(prefab);
        }

        /// <summary>
        /// Gives an actor's body the parts of the avatar prefab (see FillActorPrefab) and a
        /// collider, as CreateAvatar would.
        /// </summary>
        public static GameObject EquipActor(GameObject actor)
        {
            Part<CapsuleCollider>(actor);
            FillActorPrefab(actor);
            return actor;
        }

        /// <summary>
        /// The prompt popup (PopupNames.SubtitlePromptPopup): a confirm window with its message,
        /// and its OK button, the widget "adv_prompt_ok".
        /// </summary>
        public static void FillPromptPopup(GameObject prefab)
        {
            ConfirmView view = prefab.AddComponent<ConfirmView>();
            view.message = Child(prefab, "Message").AddComponent<UILabel>();
            // Under its own holder, which hideButton hides.
            view.confirmButton = Button(Child(prefab, "Buttons"), "adv_prompt_ok");
            view.buttonLabel = Child(view.confirmButton.gameObject, "Label").AddComponent<UILabel>();
        }

        /// <summary>
        /// The reward popup (ShowEndAdventureUI.POPUP): the run's counts, accuracy and time, stars
        /// and trophies, and its buttons, the widgets "adv_reward_replay" and "adv_reward_map"
        /// (it also returns to the map by itself after its lifetime).
        /// </summary>
        public static void FillRewardPopup(GameObject prefab)
        {
            AdventureRewardPopupView view = prefab.AddComponent<AdventureRewardPopupView>();
            view.newWordsNumLabel = Child(prefab, "NewWords").AddComponent<UILabel>();
            view.conversationsNumLabel = Child(prefab, "Conversations").AddComponent<UILabel>();
            view.accuracySection = Child(prefab, "Accuracy");
            view.accuracyLabel = Child(view.accuracySection, "Label").AddComponent<UILabel>();
            view.accuracyStar1 = Child(view.accuracySection, "Star1").AddComponent<UISprite>();
            view.accuracyStar2 = Child(view.accuracySection, "Star2").AddComponent<UISprite>();
            view.accuracyStar3 = Child(view.accuracySection, "Star3").AddComponent<UISprite>();
            view.speedSection = Child(prefab, "Speed");
            view.elapsedTimeLabel = Child(view.speedSection, "Label").AddComponent<UILabel>();
            view.speedStar1 = Child(view.speedSection, "Star1").AddComponent<UISprite>();
            view.speedStar2 = Child(view.speedSection, "Star2").AddComponent<UISprite>();
            view.speedStar3 = Child(view.speedSection, "Star3").AddComponent<UISprite>();
            view.trophySection = Child(prefab, "Trophy");
            view.trophyBronze = Child(view.trophySection, "Bronze").AddComponent<UISprite>();
            view.trophySilver = Child(view.trophySection, "Silver").AddComponent<UISprite>();
            view.trophyGold = Child(view.trophySection, "Gold").AddComponent<UISprite>();
            view.modsSection = Child(prefab, "Mods");
            view.newlyLearnedSection = Child(prefab, "NewlyLearned");
            view.replayButtonSection = Child(prefab, "Replay");
            view.replayActivityButton = Button(view.replayButtonSection, "adv_reward_replay");
            view.returnToMapButtonSection = Child(prefab, "Return");
            view.returnToMapButton = Button(view.returnToMapButtonSection, "adv_reward_map");
            view.tutorialReturnButtonSection = Child(prefab, "TutorialReturn");
            view.tutorialReturnToMapButton = Button(view.tutorialReturnButtonSection, "adv_reward_tutorial_map");
            view.icon = Child(prefab, "Icon").AddComponent<UITexture>();
            view.otherTweenReference = new TweenReferences[0];
        }

        /// <summary>A clickable widget registered under its tool name (press NAME).</summary>
        private static UIButton Button(GameObject parent, string tool)
        {
            GameObject go = Child(parent, "Button?tool=" + tool);
            go.AddComponent<UISprite>();
            go.AddComponent<BoxCollider>();
            return go.AddComponent<UIButton>();
        }

        /// <summary>
        /// A new actor body with the avatar prefab's parts (see EquipActor).
        /// </summary>
        public static GameObject BuildActor(string name)
        {
            return EquipActor(new GameObject(name));
        }

        private static void Part<T>(GameObject actor) where T : Component
        {
            if (actor.GetComponent<T>() == null)
            {
                actor.AddComponent<T>();
            }
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }

        /// <summary>
        /// An inactive object standing as a prefab: its copies stay inactive too, so the camera
        /// rig's controllers and the goal balloon wait for art this level does not have.
        /// </summary>
        private static GameObject Prefab(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.SetActive(false);
            return go;
        }

        private static TweenAlpha FadeTween(GameObject go, float from, float to)
        {
            TweenAlpha tween = go.AddComponent<TweenAlpha>();
            tween.from = from;
            tween.to = to;
            tween.duration = 0.5f;
            tween.enabled = false;
            return tween;
        }

        private static void Place(GameObject level, string label, string id, Vector3 position)
        {
            GameObject go = Child(level, label + ":" + id);
            go.transform.position = position;
            ArtCodeContract contract = go.AddComponent<ArtCodeContract>();
            contract.label = label;
            contract.id = id;
        }
    }
}
