using UnityEngine;
using static Player.Parts;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;
using VIEW.RENRODEX.Jug.Common;
using VIEW.Viewboards;

namespace Player
{
    /// <summary>
    /// The Adventure scene: its root (AdvRoot) with the UI root popups open under, the click
    /// blocker, the goal indicator panel, the teleport fade, the level load chain and the rules
    /// check (with the rules of the levels below). Also the scene of the sample adventure's
    /// placeholder level bundle (content/standalone/levels/adv_sample_level names
    /// "AdvSampleLevel"): its LevelSetup and the
    /// art contracts that place the goals and the actors at them.
    /// </summary>
    public static class AdventureScene
    {
        public const string SAMPLE_LEVEL = "AdvSampleLevel";
        public const string TEST_HARNESS = "AdventureTest";

        public static void Build()
        {
            GameObject root = new GameObject("Adventure");
            root.AddComponent<AdvRoot>();

            GameObject ui = Child(root, "UI Root");
            ui.AddComponent<UIRoot>();
            // The UI camera that takes the mouse (taps on the world fall through to CamView).
            GameObject uiCamera = Child(ui, "Camera");
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<UICamera>();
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
            GameObject rulesCheck = Child(root, "RulesCheck");
            rulesCheck.AddComponent<ArtCodeRulesInfo>().rules = new TextAsset(LevelRules);
            rulesCheck.AddComponent<RulesCheckView>();

            BuildConversationUI(ui);
            BuildHud(root, ui);

            QuestScene.Build(root.transform);
        }

        /// <summary>
        /// The rules file that the level art carries: how many art contracts of each label the
        /// player's levels hold (RulesParser's format).
        /// </summary>
        private const string LevelRules =
            "actorPosition 1+\n" +
            "goalLocation 1+\n" +
            "goalIndicatorPosition 0+\n" +
            "goalTriggeredAnimation 0+\n" +
            "itemLocation 0+\n" +
            "touchtag 0+\n" +
            "viewboard 0+\n" +
            "vocab 0+\n" +
            "waypoint 0+\n";

        /// <summary>
        /// The views around the conversation that AdvContext binds, built inactive and then woken
        /// with their parts given: the keys (F labels, T answer, Y finish goal), the labels' toggle
        /// (widget "adv_labels") and the labels over vocab objects, the subtitle (its replay button
        /// the widget "adv_replay_audio"), the word meter's rising words and its tally wheels, the
        /// touch tag's bubble and the explore-it list, and the object tagged GameController with
        /// the viewboards' materials. What they show is logged ("Subtitle: ...").
        /// </summary>
        private static void BuildHud(GameObject root, GameObject ui)
        {
            GameObject hud = Child(ui, "Hud");
            hud.SetActive(false);
            GameObject templates = Prefab(hud, "HudTemplates");

            Child(root, "KeyboardInput").AddComponent<KeyboardInputView>();

            GameObject toggle = Child(hud, "VocabToggle");
            GameObject toggleContainer = Child(toggle, "Container");
            Tool(Button(toggleContainer, "Button?tool=adv_labels").gameObject, "adv_labels");
            VocabToggleView toggleView = toggle.AddComponent<VocabToggleView>();
            toggleView.container = toggleContainer;
            toggleView.labelsCurrentlyVisibleForeignState = Child(toggleContainer, "Foreign");
            toggleView.labelsCurrentlyVisibleNativeState = Child(toggleContainer, "Native");
            toggleView.labelsCurrentlyHiddenState = Child(toggleContainer, "Hidden");

            GameObject labels = Child(hud, "VocabLabels");
            GameObject labelPrefab = Child(templates, "VocabLabel");
            labelPrefab.AddComponent<UILabel>();
            labelPrefab.AddComponent<ShownText>().what = "Label";
            labels.AddComponent<UILabelPrefabContainer>().LabelPrefab = labelPrefab;
            labels.AddComponent<VocabManagerView>();

            GameObject subtitle = Child(hud, "Subtitle");
            GameObject subtitleText = Child(subtitle, "Text");
            subtitleText.AddComponent<UILabel>();
            subtitleText.AddComponent<ShownText>().what = "Subtitle";
            SubtitleView.Subtitle face = new SubtitleView.Subtitle();
            face.go = Child(subtitle, "FaceCam");
            face.replayAudioObj = Child(face.go, "Replay");
            face.replayAudioButton = Button(face.replayAudioObj, "Button?tool=adv_replay_audio");
            Tool(face.replayAudioButton.gameObject, "adv_replay_audio");
            subtitle.AddComponent<SubtitleView>().subtitles = new[] { face };

            GameObject meter = Child(hud, "WordMeter");
            WordMeterWordListView words = meter.AddComponent<WordMeterWordListView>();
            words.wordPrefab = Child(templates, "MeterWord");
            words.wordPrefab.AddComponent<UILabel>();
            words.wordPrefab.AddComponent<ShownText>().what = "Word meter word";
            words.wordGrid = Child(meter, "Words").AddComponent<UIGrid>();
            words.wordFloatPanel = Child(meter, "FloatPanel");
            words.wordFX = Child(templates, "WordFX").transform;
            words.tweenTarget = Child(meter, "Target").transform;
            words.tweenTarget.localPosition = new Vector3(0f, 1f, 0f);
            words.spawnOrigins = new Transform[0];
            words.audioSource = meter.AddComponent<AudioSource>();
            GameObject counter = Child(hud, "WordCounter");
            WordCounterView tally = counter.AddComponent<WordCounterView>();
            tally.onesCounter = Wheel(counter, "Ones");
            tally.tensCounter = Wheel(counter, "Tens");
            tally.hundredsCounter = Wheel(counter, "Hundreds");
            tally.thousandsCounter = Wheel(counter, "Thousands");

            GameObject tag = Child(hud, "TouchTag");
            tag.AddComponent<UISprite>();
            tag.AddComponent<TouchTagView>();
            tag.AddComponent<ShownText>().what = "Touch tag";
            GameObject explore = Prefab(hud, "ExploreIt");
            TouchTagListView list = explore.AddComponent<TouchTagListView>();
            list.ListGrid = Child(explore, "Tags").AddComponent<UIGrid>();
            list.ListItemPrefab = Child(templates, "Tag");
            list.ListItemPrefab.AddComponent<UILabel>();

            GameObject controller = Child(root, "GameController");
            controller.tag = "GameController";
            ViewboardMaterials materials = controller.AddComponent<ViewboardMaterials>();
            materials.downloading = new Material(Shader.Find("VIEW/Viewboard/Downloading"));
            materials.error = new Material(Shader.Find("VIEW/Viewboard/Error"));

            hud.SetActive(true);
        }

        /// <summary>A tally wheel: its digits 0..9 one step apart, and 0 again below 9 (slot 10).</summary>
        private static TallyCounterPositions Wheel(GameObject counter, string name)
        {
            TallyCounterPositions wheel = Child(counter, name).AddComponent<TallyCounterPositions>();
            wheel.speed = 10f;
            wheel.positions = new int[11];
            for (int i = 0; i < 11; i++)
            {
                wheel.positions[i] = i * 20;
            }
            wheel.gameObject.AddComponent<ShownWheel>();
            return wheel;
        }

        /// <summary>
        /// The conversation UI (ConversationUIView, the panel the input script actions open):
        /// the question, the four choice buttons (widgets "adv_answer_1".."adv_answer_4"), the
        /// word scramble (each word the widget "ws_WORD", with "ws_submit" and "ws_clear"), the
        /// sorting (each word "sort_WORD", each category's drop place "sort_to_CATEGORY", the
        /// unsorted words' place "sort_to_none", with "sort_submit" and "sort_clear": pressing a
        /// word then a place drops it there, as a drag does), the rating, the record button held
        /// while an answer is said (widget "adv_record"), and the history tab.
        /// </summary>
        private static void BuildConversationUI(GameObject ui)
        {
            GameObject panel = Child(ui, "ConversationUI");
            ConversationUIHelper h = panel.AddComponent<ConversationUIHelper>();
            // The prefabs the view copies, under a holder that stays hidden.
            GameObject templates = Prefab(ui, "ConversationUITemplates");

            h.questionLabel = Child(panel, "Question").AddComponent<UILabel>();
            h.questionProgressLabel = Child(panel, "Progress").AddComponent<UILabel>();
            h.questions = Child(panel, "QuestionsTab").AddComponent<UIToggle>();
            h.history = Child(panel, "HistoryTab").AddComponent<UIToggle>();
            h.currentQuestionPanel = Child(panel, "CurrentQuestion");
            h.conversationHistoryPanel = Child(panel, "History");

            h.choicePanel = Child(h.currentQuestionPanel, "Choice");
            h.choiceInstructionsLabel = Child(h.choicePanel, "Instructions").AddComponent<UILabel>();
            UILabel label;
            h.button1 = Answer(h.choicePanel, 1, out label);
            h.button1Label = label;
            h.button2 = Answer(h.choicePanel, 2, out label);
            h.button2Label = label;
            h.button3 = Answer(h.choicePanel, 3, out label);
            h.button3Label = label;
            h.button4 = Answer(h.choicePanel, 4, out label);
            h.button4Label = label;

            // The record button: held down while the answer is said (AdvRecordingButton).
            UIButton record = Button(h.currentQuestionPanel, "Button?tool=adv_record");
            Tool(record.gameObject, "adv_record");
            record.gameObject.AddComponent<AdvRecordingButton>();

            h.feedbackPanel = Child(h.currentQuestionPanel, "Feedback");
            h.feedbackInstructionsLabel = Child(h.feedbackPanel, "Instructions").AddComponent<UILabel>();
            h.ratingQuestion = Child(h.feedbackPanel, "Question").AddComponent<UILabel>();
            h.ratingSlider = Child(h.feedbackPanel, "Rating").AddComponent<UISlider>();
            h.ratingNAButton = Button(h.feedbackPanel, "Button?tool=adv_rating_na");
            Tool(h.ratingNAButton.gameObject, "adv_rating_na");

            h.wordScramblePanel = Child(h.currentQuestionPanel, "WordScramble");
            h.wordScrambleInstructionsLabel = Child(h.wordScramblePanel, "Instructions").AddComponent<UILabel>();
            h.wordScrambleAvailableTable = Child(h.wordScramblePanel, "AvailableWords").AddComponent<UIWordCloud>();
            h.wordScrambleSentenceTable = Child(h.wordScramblePanel, "Sentence").AddComponent<UIWordCloud>();
            h.wordScrambleTextPrefab = Word(templates, "ScrambleWord", "ws_");
            h.wordScrambleTextPrefab.AddComponent<UIEventTrigger>();
            h.wordScrambleSubmitButton = Button(h.wordScramblePanel, "Button?tool=ws_submit");
            Tool(h.wordScrambleSubmitButton.gameObject, "ws_submit");
            h.wordScrambleClearButton = Button(h.wordScramblePanel, "Button?tool=ws_clear");
            Tool(h.wordScrambleClearButton.gameObject, "ws_clear");

            h.sortingPanel = Child(h.currentQuestionPanel, "Sorting");
            h.sortingInstructionLabel = Child(h.sortingPanel, "Instructions").AddComponent<UILabel>();
            GameObject available = Child(h.sortingPanel, "AvailableScroll");
            UIDragDropContainer container = available.AddComponent<UIDragDropContainer>();
            available.AddComponent<UIScrollView>();
            h.sortingAvailableTable = Child(available, "AvailableWords").AddComponent<UIWordCloud>();
            container.reparentTarget = h.sortingAvailableTable.transform;
            available.AddComponent<UISprite>();
            available.AddComponent<UIButton>();
            available.AddComponent<DropPlace>();
            Tool(available, "sort_to_none");
            GameObject grid = Child(h.sortingPanel, "Categories");
            grid.AddComponent<UIWidget>().width = 600;
            h.sortingCategoryGrid = grid.AddComponent<UIGrid>();
            h.sortingCategoryPrefab = Child(templates, "Category");
            Child(h.sortingCategoryPrefab, "Name").AddComponent<UILabel>();
            GameObject column = Child(h.sortingCategoryPrefab, "Column");
            column.AddComponent<UIScrollView>();
            Child(column, "Words").AddComponent<UIWordCloud>();
            h.sortingCategoryPrefab.AddComponent<UIWidget>();
            h.sortingCategoryPrefab.AddComponent<UIButton>();
            h.sortingCategoryPrefab.AddComponent<DropPlace>();
            h.sortingCategoryPrefab.AddComponent<ToolWidget>().prefix = "sort_to_";
            h.sortingWordPrefab = Word(templates, "SortingWord", "sort_");
            h.sortingSubmitButton = Button(h.sortingPanel, "Button?tool=sort_submit");
            Tool(h.sortingSubmitButton.gameObject, "sort_submit");
            h.sortingClearButton = Button(h.sortingPanel, "Button?tool=sort_clear");
            Tool(h.sortingClearButton.gameObject, "sort_clear");

            h.scrollView = Child(h.conversationHistoryPanel, "Scroll").AddComponent<UIScrollView>();
            h.scrollBar = Child(h.conversationHistoryPanel, "ScrollBar").AddComponent<UIScrollBar>();
            h.messageGrid = Child(h.scrollView.gameObject, "Messages").AddComponent<UITable>();
            h.messagePrefab = Child(templates, "Message");
            h.messagePrefab.AddComponent<UIDragScrollView>();
            h.messagePrefab.AddComponent<UILabel>();

            panel.AddComponent<ConversationUIView>();
        }

        /// <summary>
        /// A choice button (widget "adv_answer_N") with its label, beside its wrong-answer mark
        /// and its correct-answer sparkle, as the view looks for them.
        /// </summary>
        private static UIButton Answer(GameObject panel, int n, out UILabel label)
        {
            GameObject holder = Child(panel, "Answer" + n);
            UIButton button = Button(holder, "Button?tool=adv_answer_" + n);
            Tool(button.gameObject, "adv_answer_" + n);
            label = Child(button.gameObject, "Label").AddComponent<UILabel>();
            Child(holder, "WrongAnswer").SetActive(false);
            GameObject sparkle = Child(holder, "CorrectAnswer");
            sparkle.AddComponent<ConversationCorrectAnswerDeactivate>();
            sparkle.SetActive(false);
            return button;
        }

        /// <summary>A word prefab: a tappable widget with its label, named by its text.</summary>
        private static GameObject Word(GameObject parent, string name, string prefix)
        {
            GameObject word = Child(parent, name);
            word.AddComponent<UISprite>();
            word.AddComponent<BoxCollider>();
            word.AddComponent<UIButton>();
            Child(word, "Label").AddComponent<UILabel>();
            word.AddComponent<ToolWidget>().prefix = prefix;
            if (prefix == "sort_")
            {
                word.AddComponent<DropPlace.Dragged>();
            }
            return word;
        }

        private static void Tool(GameObject go, string tool)
        {
            go.AddComponent<ToolWidget>().tool = tool;
        }

        /// <summary>
        /// The sample level: goal locations loc1 and loc2, each with the player's mark and the
        /// guide's (guide@locN), an item location, vocab objects, a touch tag and a viewboard,
        /// and the level's LevelSetup.
        /// </summary>
        public static void BuildSampleLevel()
        {
            GameObject level = new GameObject(SAMPLE_LEVEL);

            SetUpLevel(level);

            Goal(level, "loc1", 0f, "guide");
            Goal(level, "loc2", 20f, "guide");

            // What the level has to look at: the market stall where an item is put (the sheet's
            // script items), labelled things (vocab cat and dog), the fountain to tap (a touch
            // tag) and the board that shows the sheet's screen.
            Place(level, ArtLabels.ItemLocation, "stall", new Vector3(22f, 0f, 2f));
            Place(level, ArtLabels.Vocab, "cat", new Vector3(2f, 0f, 2f));
            Place(level, ArtLabels.Vocab, "dog", new Vector3(-2f, 0f, 2f));
            Place(level, ArtLabels.Touchtag, "fountain", new Vector3(-5f, 0f, 5f)).AddComponent<BoxCollider>();
            GameObject board = Place(level, ArtLabels.Viewboard, "board", new Vector3(4f, 2f, 5f));
            board.AddComponent<MeshRenderer>().sharedMaterials = new[] { new Material(Shader.Find("Standard")) };
            board.AddComponent<BoxCollider>();
        }

        /// <summary>
        /// A goal at x: its location, its balloon above it, the player's mark before it and the
        /// other's (cast@loc) behind it.
        /// </summary>
        private static void Goal(GameObject level, string loc, float x, string cast)
        {
            Place(level, ArtLabels.GoalLocation, loc, new Vector3(x, 0f, 0f));
            Place(level, ArtLabels.GoalIndicatorPosition, loc, new Vector3(x, 2.5f, 0f));
            Place(level, ArtLabels.ActorPosition, loc, new Vector3(x, 0f, -1f));
            Place(level, ArtLabels.ActorPosition, cast + "@" + loc, new Vector3(x, 0f, 1f));
        }

        /// <summary>
        /// A level's LevelSetup (tagged so), with its camera rig and goal balloon prefabs, and
        /// the main camera.
        /// </summary>
        private static void SetUpLevel(GameObject level)
        {
            GameObject setup = Child(level, "LevelSetup");
            setup.tag = Tags.LevelSetup;
            LevelSetup levelSetup = setup.AddComponent<LevelSetup>();
            // The camera rig is a prefab asset (in no scene), so its copy is active; the main
            // camera, which SetupCamera hangs under that copy, holds the screenshot camera the
            // rhythm game renders.
            Resources.Register(SAMPLE_LEVEL + "/CameraRig", FillCameraRig);
            levelSetup.cameraPrefab = Resources.Load<GameObject>(SAMPLE_LEVEL + "/CameraRig");
            GameObject cam = Child(level, "Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<AudioListener>();
            Child(cam, "Screenshot Camera").AddComponent<Camera>();
            Resources.Register(SAMPLE_LEVEL + "/GoalIndicator", FillGoalIndicator);
            levelSetup.GoalIndicatorPrefab = Resources.Load<GameObject>(SAMPLE_LEVEL + "/GoalIndicator");
            levelSetup.dynamicSkyboxCameraPrefab = Prefab(setup, "SkyboxCamera");
        }

        /// <summary>
        /// The adventure test harness's scene (started by the player's first-scene argument):
        /// its root (AdventureTestRoot marks the run as a test and loads the Loader beside it),
        /// the local avatars (Resources AdventureTestAvatars) and, under the root, the level of
        /// the adventure COMMAND_SETUP_ADVENTURE_TEST builds: loc1 and loc2 with their cast's
        /// marks (loc8 is PERSON1's start).
        /// </summary>
        public static void BuildTestHarness()
        {
            GameObject root = new GameObject(TEST_HARNESS);
            root.SetActive(false);
            root.AddComponent<AdventureTestRoot>();
            root.AddComponent<AdventureTestLocalAvatars>().avatarTextFile = Resources.Load<TextAsset>("AdventureTestAvatars");
            GameObject level = Child(root, "Level");
            SetUpLevel(level);
            Goal(level, "loc1", 0f, "middle");
            Place(level, ArtLabels.ActorPosition, "loc8", new Vector3(10f, 0f, 10f));
            Goal(level, "loc2", 20f, "middle");
            Place(level, ArtLabels.ActorPosition, "left@loc2", new Vector3(19f, 0f, 1f));
            // The animation goal first_convo plays: no animation art, so a blank clip, timed as
            // the engine stand-in's one-second state.
            GameObject shakingHands = Place(level, ArtLabels.GoalTriggeredAnimation, "shaking_hands", Vector3.zero);
            shakingHands.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip());
            shakingHands.AddComponent<AnimationProperties>().animationLength = 1f;
            root.SetActive(true);
        }

        /// <summary>
        /// The sample level's goal balloon (a prefab asset): its past, present and future looks,
        /// each a button.
        /// </summary>
        public static void FillGoalIndicator(GameObject balloon)
        {
            GoalIndicatorView view = balloon.AddComponent<GoalIndicatorView>();
            view.pastStateGameObject = Button(balloon, "Button?tool=past").gameObject;
            view.presentStateGameObject = Button(balloon, "Button?tool=present").gameObject;
            view.futureStateGameObject = Button(balloon, "Button?tool=future").gameObject;
        }

        /// <summary>The sample level's camera rig: the camera control and its camera modes, off until it picks one.</summary>
        public static void FillCameraRig(GameObject rig)
        {
            rig.AddComponent<CamControl>();
            rig.AddComponent<OrbitalCam>().enabled = false;
            rig.AddComponent<CollisionPrevention>().enabled = false;
            rig.AddComponent<FaceCam>().enabled = false;
            rig.AddComponent<FollowCam>().enabled = false;
            rig.AddComponent<FirstPersonCam>().enabled = false;
            rig.AddComponent<SimpleCam>().enabled = false;
            rig.AddComponent<StationaryCam>().enabled = false;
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
            // Its controller: the custom triggered-animation state that CustomAnimTrigger starts.
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            controller.AddTriggeredState("CustomAnimTrigger", "Base.CustomTriggeredAnimState", new CustomTriggeredAnimStateBehaviour());
            prefab.GetComponent<Animator>().runtimeAnimatorController = controller;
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
        /// The prompt popup (PopupNames.SubtitlePromptPopup): a confirm window with its message,
        /// and its OK button, the widget "adv_prompt_ok".
        /// </summary>
        public static void FillPromptPopup(GameObject prefab)
        {
            ConfirmView view = prefab.AddComponent<ConfirmView>();
            view.message = Child(prefab, "Message").AddComponent<UILabel>();
            // Under its own holder, which hideButton hides.
            view.confirmButton = Button(Child(prefab, "Buttons"), "Button?tool=adv_prompt_ok");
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
            view.replayActivityButton = Button(view.replayButtonSection, "Button?tool=adv_reward_replay");
            view.returnToMapButtonSection = Child(prefab, "Return");
            view.returnToMapButton = Button(view.returnToMapButtonSection, "Button?tool=adv_reward_map");
            view.tutorialReturnButtonSection = Child(prefab, "TutorialReturn");
            view.tutorialReturnToMapButton = Button(view.tutorialReturnButtonSection, "Button?tool=adv_reward_tutorial_map");
            view.icon = Child(prefab, "Icon").AddComponent<UITexture>();
            view.otherTweenReference = new TweenReferences[0];
            // The Facebook share, by the SocialShareView beside the popup (its ISocialShareable):
            // the share button and its in-progress and done marks.
            view.facebookShare = Button(prefab, "Button?tool=adv_reward_share");
            view.facebookShareInProgress = Child(prefab, "ShareInProgress");
            view.facebookShareComplete = Child(prefab, "ShareComplete");
            prefab.AddComponent<VIEW.RENRODEX.Jug.Common.SocialShareView>();
        }

        private static void Part<T>(GameObject actor) where T : Component
        {
            if (actor.GetComponent<T>() == null)
            {
                actor.AddComponent<T>();
            }
        }

        /// <summary>
        /// An inactive object standing as a prefab: its copies stay inactive too, so the goal
        /// balloon waits for art this level does not have.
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

        private static GameObject Place(GameObject level, string label, string id, Vector3 position)
        {
            GameObject go = Child(level, label + ":" + id);
            go.transform.position = position;
            ArtCodeContract contract = go.AddComponent<ArtCodeContract>();
            contract.label = label;
            contract.id = id;
            return go;
        }
    }

    /// <summary>
    /// Registers its widget with the game's widget registry (Widgets, what the console's press
    /// finds) under tool, or under prefix and its label's text once shown (a word copied from
    /// a prefab gets its text after it is made); unregisters it when destroyed.
    /// </summary>
    public class ToolWidget : MonoBehaviour
    {
        public string tool;
        public string prefix;

        private string registered;

        void Start()
        {
            if (prefix != null)
            {
                UILabel label = GetComponentInChildren<UILabel>();
                tool = prefix + (label != null ? label.text : name).Replace(' ', '_');
                // What the screen shows, for the one typing.
                Debug.Log("Shown: " + tool);
            }
            UIWidget widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                registered = tool;
                VIEW.RENRODEX.Tutorial.Widgets.Instance.Add(tool, widget);
            }
        }

        void OnDestroy()
        {
            if (registered != null)
            {
                VIEW.RENRODEX.Tutorial.Widgets.Instance.Remove(registered, GetComponent<UIWidget>());
            }
        }
    }

    /// <summary>
    /// Logs what its label shows while it is on screen ("Subtitle: Hi, I'm Maya."), and when it
    /// goes ("Subtitle hidden"), for the one typing.
    /// </summary>
    public class ShownText : MonoBehaviour
    {
        public string what;

        private string shown;

        void Update()
        {
            UILabel label = GetComponent<UILabel>();
            string text = label != null ? label.text : name;
            if (text != shown && !string.IsNullOrEmpty(text))
            {
                shown = text;
                Debug.Log(what + ": " + text);
            }
        }

        void OnDisable()
        {
            if (shown != null)
            {
                Debug.Log(what + " hidden");
                shown = null;
            }
        }
    }

    /// <summary>
    /// Logs the digit a tally wheel comes to rest on ("Word meter Ones: 3"), for the one typing.
    /// </summary>
    public class ShownWheel : MonoBehaviour
    {
        private int shown;
        private float lastY;

        void Update()
        {
            TallyCounterPositions wheel = GetComponent<TallyCounterPositions>();
            float y = transform.localPosition.y;
            bool resting = Mathf.Abs(y - lastY) < 0.01f;
            lastY = y;
            if (!resting)
            {
                return;
            }
            for (int i = 0; i < wheel.positions.Length; i++)
            {
                if (Mathf.Abs(wheel.positions[i] - y) < 1f && i % 10 != shown)
                {
                    shown = i % 10;
                    Debug.Log("Word meter " + name + ": " + shown);
                }
            }
        }
    }

    /// <summary>
    /// A place a sorting word is dragged to (a category's column or the unsorted words), for
    /// taps: a press on a word picks it up (Dragged), a press here drops it in the place's word
    /// table.
    /// </summary>
    public class DropPlace : MonoBehaviour
    {
        private static Dragged held;

        void OnClick()
        {
            UIWordCloud cloud = GetComponentInChildren<UIWordCloud>();
            if (held == null || cloud == null)
            {
                return;
            }
            held.transform.parent = cloud.transform;
            ToolWidget place = GetComponent<ToolWidget>();
            Debug.Log("Dropped " + held.GetComponentInChildren<UILabel>().text + " on " + (place != null ? place.tool : name));
            held = null;
            cloud.repositionNow = true;
        }

        /// <summary>A word that can be dragged: a press picks it up.</summary>
        public class Dragged : MonoBehaviour
        {
            void OnClick()
            {
                held = this;
            }
        }
    }
}
