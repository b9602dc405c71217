using UnityEngine;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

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
        /// Gives an actor's body the parts of the avatar prefab (Resources ActorPrefab) that the
        /// adventure drives and it lacks: body, animator, lip-sync, and the movement controllers
        /// ActorView switches between.
        /// </summary>
        public static GameObject EquipActor(GameObject actor)
        {
            Part<Rigidbody>(actor);
            Part<CapsuleCollider>(actor);
            Part<Animator>(actor);
            Part<UnityEngine.AI.NavMeshAgent>(actor);
            Part<HideSkinnedMeshes>(actor);
            Part<RogoDigital.Lipsync.LipSync>(actor);
            Part<ActorMovement>(actor);
            Part<ActorAnimation>(actor);
            Part<ActorControllerCrossbar>(actor);
            Part<NavHybrid>(actor);
            Part<NavMoveToFinalPosition>(actor);
            Part<EngagedInPlace>(actor);
            Part<MovementDisabled>(actor);
            Part<NavFollow>(actor);
            return actor;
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
