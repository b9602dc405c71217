using UnityEngine;
using static Player.Parts;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Common.Views;
using VIEW.RENRODEX.Jug.Map;

namespace Player
{
    /// <summary>
    /// The Map scene: its root (MapRoot) with a UI root for its popups, the camera that focuses on
    /// buttons (MapCamView, MapFocusOnAdventure), the skill relay, and the map holder (MapDexView)
    /// whose map prefab has one path of six buttons per objective, a root button, and next/prev
    /// buttons. The confirmation popup (MapStartCommand.CONFIRM_POPUP) is the Resources prefab of
    /// that name, filled by FillConfirmWindow (registered in Scenes) as the editor fills a prefab.
    /// </summary>
    public static class MapScene
    {
        public const int PATHS = 2;
        public const int BUTTONS_PER_PATH = 6;

        public static void Build()
        {
            GameObject root = new GameObject("Map");
            // Kept through the adventure level's Single load, to come back to.
            root.AddComponent<Preserve>();
            root.AddComponent<MapRoot>();

            GameObject ui = Child(root, "UI Root");
            ui.AddComponent<UIRoot>();

            GameObject world = Child(root, "World");
            GameObject camera = Child(world, "MapCamera");
            camera.transform.position = new Vector3(0, 0, -10);
            MapCamView cam = world.AddComponent<MapCamView>();
            // Under the preserved root, so it is there when the map is back from a level's load.
            cam.effectPrefab = Child(root, "TransitionEffect");
            cam.effectPrefab.SetActive(false);
            cam.pronunciationEffectPrefab = cam.effectPrefab;
            MapFocusOnAdventure focus = world.AddComponent<MapFocusOnAdventure>();
            focus.mapCamera = camera;

            Child(root, "SkillRelay").AddComponent<MapSkillRelayView>();

            GameObject dex = Child(ui, "Maps");
            GameObject template = BuildMapTemplate();
            template.transform.parent = dex.transform;
            MapDexView dexView = dex.AddComponent<MapDexView>();
            dexView.maps = new GameObject[] { template };
            focus.map = dex;
        }

        /// <summary>
        /// The map prefab: a panel (MapPanelElements) holding PATHS paths of BUTTONS_PER_PATH
        /// buttons each, one z step apart, a root button and the next/prev buttons (the widgets
        /// "map_next" and "map_prev"). Inactive, as a template.
        /// </summary>
        private static GameObject BuildMapTemplate()
        {
            GameObject map = new GameObject("objective_1");
            map.SetActive(false);
            map.AddComponent<MapPanelElements>();
            Button(map, "RootButton", 0);
            for (int p = 0; p < PATHS; p++)
            {
                GameObject path = Child(map, "Path" + p);
                path.AddComponent<MapDifficultyPath>();
                for (int b = 0; b < BUTTONS_PER_PATH; b++)
                {
                    Button(path, "Button" + b, 1 + p * BUTTONS_PER_PATH + b);
                }
            }
            GameObject next = Child(map, "Next");
            next.AddComponent<MapNextElements>().button = ClickTarget(next, "Button?tool=map_next");
            GameObject prev = Child(map, "Prev");
            prev.AddComponent<MapPrevElements>().button = ClickTarget(prev, "Button?tool=map_prev");
            return map;
        }

        private static void Button(GameObject parent, string name, int step)
        {
            GameObject go = Child(parent, name);
            go.transform.localPosition = new Vector3(0, 0, step * 2f);
            AdventureButtonChallengeElements e = go.AddComponent<AdventureButtonChallengeElements>();
            e.button = ClickTarget(go, "Button");
            e.adventureTitle = Child(go, "Title").AddComponent<UILabel>();
            e.progressLabel = Child(go, "ProgressLabel").AddComponent<UILabel>();
            e.progress = Child(go, "Progress");
            e.BoughtButLocked = Child(go, "Locked");
            e.corner = Child(go, "Corner");
            e.store = Child(e.corner, "Store").AddComponent<UISprite>();
            e.timer = Child(e.corner, "Timer").AddComponent<UISprite>();
            e.Purchase_FX = Child(go, "PurchaseFX");
            e.Purchase_FX.SetActive(false);
            e.highlight = Child(go, "Highlight").AddComponent<Animator>();
            e.AchievementDisplay = Child(go, "Achievements");
            e.achieve1 = Child(e.AchievementDisplay, "Trophy1").AddComponent<UISprite>();
            e.achieve2 = Child(e.AchievementDisplay, "Trophy2").AddComponent<UISprite>();
            e.achieve3 = Child(e.AchievementDisplay, "Trophy3").AddComponent<UISprite>();
            e.accuracy1 = Child(e.AchievementDisplay, "Accuracy1").AddComponent<UISprite>();
            e.accuracy2 = Child(e.AchievementDisplay, "Accuracy2").AddComponent<UISprite>();
            e.accuracy3 = Child(e.AchievementDisplay, "Accuracy3").AddComponent<UISprite>();
            e.speed1 = Child(e.AchievementDisplay, "Speed1").AddComponent<UISprite>();
            e.speed2 = Child(e.AchievementDisplay, "Speed2").AddComponent<UISprite>();
            e.speed3 = Child(e.AchievementDisplay, "Speed3").AddComponent<UISprite>();
        }

        /// <summary>
        /// Gives the confirmation popup asset its view and the parts the editor wires to it:
        /// title, description, vocabulary grid and word template, stars, Play and Exit (the widget
        /// "map_confirm_exit").
        /// </summary>
        public static void FillConfirmWindow(GameObject prefab)
        {
            if (prefab == null || prefab.GetComponent<MapConfirmView>() != null)
            {
                return;
            }
            MapConfirmView view = prefab.AddComponent<MapConfirmView>();
            view.exitButton = ClickTarget(prefab, "Exit?tool=map_confirm_exit");
            GameObject main = Child(prefab, "Main");
            view.mainPanel = main;
            view.title = Child(main, "Title").AddComponent<UILabel>();
            view.description = Child(main, "Description").AddComponent<UILabel>();
            view.grammarConceptParent = Child(main, "Grammar");
            view.grammarConcept = Child(view.grammarConceptParent, "Label").AddComponent<UILabel>();
            view.progressDisplay = Child(main, "Progress");
            view.progress = Child(view.progressDisplay, "Label").AddComponent<UILabel>();
            GameObject play = Child(main, "PlayButtons");
            // Registered as the go_now widget (Autobot's script presses it; `press go_now`).
            view.playButton = ClickTarget(play, "Play?tool=go_now");
            view.Mods = Child(main, "Mods");
            view.TimeoutDisplay = Child(main, "Timeout");
            view.replayClock = Child(view.TimeoutDisplay, "Clock").AddComponent<UILabel>();
            view.accStar1 = Child(main, "Star1").AddComponent<UISprite>();
            view.accStar2 = Child(main, "Star2").AddComponent<UISprite>();
            view.accStar3 = Child(main, "Star3").AddComponent<UISprite>();
            view.accPercentage = Child(main, "Accuracy").AddComponent<UILabel>();
            view.speedResult = Child(main, "Time").AddComponent<UILabel>();
            view.backgroundImage = Child(prefab, "Background").AddComponent<UITexture>();
            view.backgroundImage.material = new Material(Shader.Find("Unlit/Transparent Colored"));
            view.vocabPanel = Child(prefab, "Vocab").AddComponent<UIPanel>();
            view.vocabBox = Child(view.vocabPanel.gameObject, "Box");
            view.vocabGrid = Child(view.vocabBox, "Grid").AddComponent<UIGrid>();
            // The word prefab: a label that is also a button (tap to translate).
            GameObject word = Resources.Load(MapStartCommand.CONFIRM_POPUP + "Word") as GameObject;
            word.AddComponent<UILabel>();
            word.AddComponent<UIButton>();
            word.AddComponent<BoxCollider>();
            view.vocabLabel = word;

            // The friends' leaderboard of the adventure (MapConfirmMediator loads it): a grid of
            // friend rows, with the Facebook connect and invite buttons.
            GameObject board = Child(main, "LeaderBoard");
            board.AddComponent<UIGrid>();
            LeaderBoardView leaderBoard = board.AddComponent<LeaderBoardView>();
            leaderBoard.prefab = Resources.Load(MapStartCommand.CONFIRM_POPUP + "Friend") as GameObject;
            leaderBoard.prefab.AddComponent<UIDataProviderParent>();
            leaderBoard.fbConnectButton = Child(board, "Connect");
            leaderBoard.fbInviteButton = Child(board, "Invite");
        }

        /// <summary>
        /// A child that can be clicked: a sprite (the widget) with a collider and a button.
        /// </summary>
        private static UIButton ClickTarget(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<UISprite>();
            go.AddComponent<BoxCollider>();
            return go.AddComponent<UIButton>();
        }
    }
}
