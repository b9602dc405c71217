using UnityEngine;
using static Player.Parts;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Rhythm;

namespace Player
{
    /// <summary>
    /// The Rhythm scene: its root (RhythmRoot) and the views of a round, each with the parts the
    /// editor gives it (audio sources, labels, bars, buttons), and the background scene's view. The
    /// intro's OK button is the widget "rhythm_intro_ok".
    /// </summary>
    public static class RhythmScene
    {
        public static void Build()
        {
            GameObject root = new GameObject("Rhythm");
            // Kept through the background scene's Single load, as Preserve keeps it.
            root.AddComponent<Preserve>();
            root.AddComponent<RhythmRoot>();

            MusicView music = Child<MusicView>(root, "Music");
            music.audioSource = music.gameObject.AddComponent<AudioSource>();
            VoiceView voice = Child<VoiceView>(root, "Voice");
            voice.audioSource = voice.gameObject.AddComponent<AudioSource>();
            Child<TargetIDView>(root, "TargetID");
            Child<SkipView>(root, "Skip");
            Child<ButtonView>(root, "Button");

            IntroRhythmView intro = Child<IntroRhythmView>(root, "Intro");
            intro.okButton = Child<UIButton>(intro.gameObject, "OK?tool=rhythm_intro_ok");
            intro.okButton.gameObject.AddComponent<BoxCollider>();
            // The button's sprite: the widget the intro registers under its "tool=" name.
            intro.okButton.gameObject.AddComponent<UISprite>();

            ScoreView score = Child<ScoreView>(root, "Score");
            score.scoreParent = score.gameObject;
            score.label = Child<UILabel>(score.gameObject, "Label");
            MultiplierView multiplier = Child<MultiplierView>(root, "Multiplier");
            multiplier.multiplierParent = multiplier.gameObject;
            multiplier.label = Child<UILabel>(multiplier.gameObject, "Label");
            HealthView health = Child<HealthView>(root, "Health");
            health.healthParent = health.gameObject;
            health.health = Child<UIProgressBar>(health.gameObject, "Bar");
            StrikeView strike = Child<StrikeView>(root, "Strike");
            strike.sprite = Child<UISprite>(strike.gameObject, "Flash");
            CountDownView countDown = Child<CountDownView>(root, "CountDown");
            countDown.label = Child<UILabel>(countDown.gameObject, "Label");

            PowerupView swap = Child<PowerupView>(root, "Swap");
            swap.powerup = Powerup.ALL_CORRECT;
            swap.count = Child<UILabel>(swap.gameObject, "Count");
            swap.gameObject.AddComponent<BoxCollider>();
            PowerupView shield = Child<PowerupView>(root, "Shield");
            shield.powerup = Powerup.IMMORTALITY;
            shield.count = Child<UILabel>(shield.gameObject, "Count");
            shield.gameObject.AddComponent<BoxCollider>();

            DevToolsView devTools = Child<DevToolsView>(root, "DevTools");
            devTools.skip = Child<UIButton>(devTools.gameObject, "Skip");
            devTools.skip.gameObject.AddComponent<BoxCollider>();

            // Where the round's downloaded background scene is loaded and gathered.
            Child<BackgroundSceneView>(root, "BackgroundScene");
        }

        /// <summary>
        /// The scene of the sample content's background bundle (levels/RhythmBackground.unity3d):
        /// a light, the art's own camera, and the camera path's waypoints, numbered 1, 2 and 10.
        /// </summary>
        public static void BuildBackground()
        {
            new GameObject("Light").AddComponent<Light>();
            new GameObject("Camera").AddComponent<Camera>();
            Waypoint("1", new Vector3(0f, 2f, -10f));
            Waypoint("2", new Vector3(5f, 2f, -10f));
            Waypoint("10", new Vector3(10f, 2f, -10f));
        }

        private static void Waypoint(string id, Vector3 position)
        {
            GameObject go = new GameObject(CommonArtLabels.Waypoint + ":" + id);
            go.transform.position = position;
            ArtCodeContract contract = go.AddComponent<ArtCodeContract>();
            contract.label = CommonArtLabels.Waypoint;
            contract.id = id;
        }

        /// <summary>
        /// The results window (popup RhythmResultsWindow) that the adventure's rhythm action opens
        /// after the round: the victory and defeat banners, the score, the background and its OK
        /// button, the widget "rhythm_results_ok".
        /// </summary>
        public static void FillResultsWindow(GameObject prefab)
        {
            RhythmResultsWindowView view = prefab.AddComponent<RhythmResultsWindowView>();
            view.victory = new GameObject("Victory");
            view.victory.transform.parent = prefab.transform;
            view.defeat = new GameObject("Defeat");
            view.defeat.transform.parent = prefab.transform;
            view.score = Child<UILabel>(prefab, "Score");
            view.message = Child<UILabel>(prefab, "Message");
            view.background = Child<UITexture>(prefab, "Background");
            view.confirmButton = Child<UIButton>(prefab, "OK?tool=rhythm_results_ok");
            view.confirmButton.gameObject.AddComponent<BoxCollider>();
            view.confirmButton.gameObject.AddComponent<UISprite>();
            view.buttonLabel = Child<UILabel>(view.confirmButton.gameObject, "Label");
        }
    }
}
