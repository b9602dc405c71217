/*
 * End-to-end tests that start the player from its first scene and drive its modules as a person
 * would: they type console lines, press keys or the mouse, or dispatch events, then assert on the
 * injected models, the Globals store, the captured log and the views found in the scene. Because
 * modules load and react over several frames, most checks poll with RunFor until a condition
 * holds, and a single EngineLoop.Step is used where a view must redraw or read input in exactly
 * one frame. Each model is looked up through the context of the root that owns it, which ContextOf
 * waits for first. The helpers Shown, AnswerFirstTimeMenu and Messages read the widget registry
 * and the popups, so several tests share the same route through the first-time menu. The xUnit
 * "Engine" collection keeps these tests from running in parallel with others that use the engine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Threading;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.SceneManagement;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Tutorial;
using Xunit;
using static Tests.Frames;

namespace Tests
{
    /// <summary>
    /// The modules the Loader starts (Tutorial, QA_UI, FirstTimeMenu, then Manager) and those
    /// started from them (Autobot, Template), run from the player's first scene with lines typed
    /// into the game's console, as a person at the console would.
    /// </summary>
    [Collection("Engine")]
    public class ModulesTests : PlayerRun
    {
        /// <summary>
        /// Returns the first active object of type T in the loaded scenes, or null when there is
        /// none, because the cast of a null result is still null.
        /// </summary>
        private static T Find<T>() where T : UnityEngine.Object
        {
            return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
        }

        /// <summary>
        /// Waits, with RunFor's default limit, until a root of type T exists, and fails the test
        /// otherwise; the root is then looked up again and its context cast to MVCSContext, which
        /// throws if the context is of another kind.
        /// </summary>
        private static MVCSContext ContextOf<T>() where T : ContextView
        {
            Assert.True(RunFor(() => Find<T>() != null));
            return (MVCSContext)Find<T>().context;
        }

        /// <summary>
        /// Resolved again on every read, so a check inside a RunFor lambda sees the module list as
        /// it is now; each read also waits for the Loader's root through ContextOf.
        /// </summary>
        private IModuleManagerService Modules
        {
            get { return ContextOf<VIEW.RENRODEX.Jug.Loader.LoaderRoot>().injectionBinder.GetInstance<IModuleManagerService>(); }
        }

        [Fact]
        public void TemplateSetsItsLabelOnSpaceAndCompletesOnEscape()
        {
            // A module started from the console loads over later frames, so the check polls the
            // module manager until the module is listed under its name.
            Type("start Template");
            Assert.True(RunFor(() => Modules.Contains("Template")));
            UILabel label = Find<VIEW.RENRODEX.Template.SimpleView>().label;
            Assert.Equal("init", label.text);

            // The key is held for exactly one engine step, so the view sees it pressed in that
            // frame. Releasing it afterwards keeps the next step from reading it again.
            Input.PressKey(KeyCode.Space);
            EngineLoop.Step();
            Input.ReleaseKey(KeyCode.Space);
            // Checked right after that one step, so the label must change in the same frame that
            // the key is read.
            Assert.Equal("Pressed", label.text);

            Input.PressKey(KeyCode.Escape);
            EngineLoop.Step();
            Input.ReleaseKey(KeyCode.Escape);
            // Completing removes the module over later frames, so the check polls until it is no
            // longer listed.
            Assert.True(RunFor(() => !Modules.Contains("Template")));
        }

        [Fact]
        public void TutorialCommandsHighlightAWidgetAndWaitForItsPress()
        {
            // The menu button exists only once the first-time menu has been answered and the next
            // modules have started, so the test waits for its widget to be registered.
            AnswerFirstTimeMenu("en", "male");
            Assert.True(RunFor(() => Shown("menu_button")));
            MVCSContext loader = ContextOf<VIEW.RENRODEX.Jug.Loader.LoaderRoot>();
            ITutorialService tutorial = loader.injectionBinder.GetInstance<ITutorialService>();
            UIWidget widget = Widgets.Instance.Get("menu_button");
            BaseMenuView menu = Find<SecrectQaMenuView>();

            // Each tut_ line names the widget first, and the words after it are that style's
            // settings.
            Type("tut_arrow menu_button 90 10");
            // The words after the offsets are joined into the label with a trailing space, so "Tap
            // here" is stored as "Tap here ", as the assertions below expect.
            Type("tut_text menu_button 0 0 Tap here");
            Type("tut_particles menu_button EDGE CIRCLE");
            Type("tut_modal menu_button");
            Type("tut_block_input true");
            Type("show_menu secret_qa");
            // No engine step has run yet, so these checks show that the console lines update the
            // service's highlight tables (keyed by style, then by widget) at once, while drawing
            // waits for the next frame.
            Assert.True(tutorial.highlights[HighlightStyle.ARROW].ContainsKey(widget));
            Assert.Equal("Tap here ", ((TextBoxVO)tutorial.highlights[HighlightStyle.LABEL][widget]).text);
            ParticlesVO particles = (ParticlesVO)tutorial.highlights[HighlightStyle.PARTICLES][widget];
            Assert.Equal(ParticleFill.EDGE, particles.fill);
            Assert.Equal(ParticleShape.CIRCLE, particles.shape);
            Assert.True(tutorial.highlights[HighlightStyle.MODAL].ContainsKey(widget));
            Assert.True(tutorial.blockClicks);
            Assert.True(menu.Showing);
            // Drawn by the Tutorial scene's views: the arrow, the text box, the particles, the
            // cut-out's four pieces and the click blocker.
            EngineLoop.Step();
            // One arrow sprite, one particle renderer and four cut-out sprites are expected, so
            // these counts also show that nothing from earlier highlights was left over.
            Assert.Single(Find<ArrowView>().GetComponentsInChildren<UISprite>());
            Assert.Equal("Tap here ", Find<TextView>().GetComponentInChildren<UILabel>().text);
            Assert.Single(Find<ParticleView>().GetComponentsInChildren<MeshRenderer>());
            Assert.Equal(4, Find<ModalView>().GetComponentsInChildren<UISprite>().Length);
            Assert.True(Find<BlockClicksView>().blocker.activeSelf);

            // The lines undo the setup in reverse: the menu is hidden, tut_clear removes every
            // style for the widget, and click blocking is turned off.
            Type("hide_menu secret_qa");
            Type("tut_clear menu_button");
            Type("tut_block_input false");
            Assert.False(menu.Showing);
            Assert.False(tutorial.highlights[HighlightStyle.ARROW].ContainsKey(widget));
            Assert.False(tutorial.highlights[HighlightStyle.LABEL].ContainsKey(widget));
            Assert.False(tutorial.highlights[HighlightStyle.PARTICLES].ContainsKey(widget));
            Assert.False(tutorial.highlights[HighlightStyle.MODAL].ContainsKey(widget));
            Assert.False(tutorial.blockClicks);
            EngineLoop.Step();
            // After the clear, the next frame must leave the arrow and cut-out views without
            // sprites and turn the blocker off.
            Assert.Empty(Find<ArrowView>().GetComponentsInChildren<UISprite>());
            Assert.Empty(Find<ModalView>().GetComponentsInChildren<UISprite>());
            Assert.False(Find<BlockClicksView>().blocker.activeSelf);

            // A script highlights the button and waits for its press.
            loader.dispatcher.Dispatch("COMMAND_CLEAR_ON_PRESS", new string[] { "COMMAND_CLEAR_ON_PRESS", "menu_button" });
            // The dispatched command's payload repeats the command name and then gives the widget;
            // one step lets it add the PRESS highlight.
            EngineLoop.Step();
            Assert.True(tutorial.highlights[HighlightStyle.PRESS].ContainsKey(widget));
            // Pressing the widget from the console clears its PRESS highlight, which is what a
            // script waiting on the press relies on.
            Type("press menu_button");
            Assert.False(tutorial.highlights[HighlightStyle.PRESS].ContainsKey(widget));
        }

        [Fact]
        public void AutobotPressesItsWidgetsByNameAndWaitsForTheAdventure()
        {
            // Set before the first-time menu reads the device language. With Spanish as the device
            // language, the menu skips the language list, as the script below expects.
            Application.systemLanguage = SystemLanguage.Spanish;
            MVCSContext loader = ContextOf<VIEW.RENRODEX.Jug.Loader.LoaderRoot>();
            ITutorialService tutorial = loader.injectionBinder.GetInstance<ITutorialService>();
            IGameConfigModel config = loader.injectionBinder.GetInstance<IGameConfigModel>();
            // Reset to false first, so that reading true at the end shows the Autobot run set it.
            Globals.Instance.Set("progress.QA.unlock_all", false);
            // Autobot's script presses the first-time menu's widgets, so it is started only after
            // that module has begun.
            Assert.True(RunFor(() => log.Contains("Starting FirstTimeMenu")));
            Type("start Autobot");
            // Clicks are blocked while the script runs, so the flag turning on shows that Autobot
            // has started.
            Assert.True(RunFor(() => tutorial.blockClicks));

            // Its script answers the first-time menu (a Spanish device's, so no language list):
            // the welcome popup's play button, the gender popup's male button, then the map's
            // button of the first mini level and the confirm popup's go button, each pressed once
            // it appears; it ends when the adventure has started.
            Assert.True(RunFor(() => log.Contains("Autobot complete."), 30));
            Assert.True(config.isMale);
            Assert.True(Globals.Instance.Get<bool>("progress.QA.unlock_all"));
            Assert.Contains("Starting adventure mini_level_1", log);
            Assert.True(Modules.Contains("Adventure"));
            Assert.False(Modules.Contains("FirstTimeMenu"));
            // Once the script completes, click blocking is off again and the first-time menu has
            // given way to the Adventure module.
            Assert.False(tutorial.blockClicks);
        }

        [Fact]
        public void QAPanelShowsTheActivityAndItsAutoTestButtonStartsAutobot()
        {
            MVCSContext qa = ContextOf<VIEW.RENRODEX.Jug.QAUI.QAUIRoot>();
            // The QA context's model must allow the QA tools, or the panel and its button below
            // would not be present.
            Assert.True(qa.injectionBinder.GetInstance<IQAModel>().allowQATools);
            Assert.True(RunFor(() => log.Contains("Starting FirstTimeMenu")));
            VIEW.RENRODEX.Jug.QAUI.IQAUIInterfaceModel info = qa.injectionBinder.GetInstance<VIEW.RENRODEX.Jug.QAUI.IQAUIInterfaceModel>();
            // Setting the interface model's fields and stepping once lets the panel copy them into
            // its labels in that frame.
            info.activityID = "adv_1";
            info.goalID = "goal_3";
            EngineLoop.Step();
            VIEW.RENRODEX.Jug.QAUI.ActiveAdvInfoView panel = Find<VIEW.RENRODEX.Jug.QAUI.ActiveAdvInfoView>();
            Assert.Equal("adv_1", panel.activityIDLabel.text);
            Assert.Equal("goal_3", panel.goalIDLabel.text);
            // With no mod set, the panel shows "(N/A)".
            Assert.Equal("(N/A)", panel.modLabel.text);

            // A click on the button area, in the screen space the panel places it in.
            VIEW.RENRODEX.Jug.QAUI.AutoTestButtonView button = Find<VIEW.RENRODEX.Jug.QAUI.AutoTestButtonView>();
            // The button area's world centre is scaled by the screen height to give a mouse
            // position in pixels, then the left button is held for one step.
            Input.SetMousePosition(button.buttonArea.worldCenter * Screen.height);
            Input.PressMouseButton(0);
            EngineLoop.Step();
            Input.ReleaseMouseButton(0);
            // Passes once Autobot's root exists and its script's first console line has been
            // logged.
            Assert.True(RunFor(() => Find<VIEW.RENRODEX.Jug.Autobot.AutobotRoot>() != null && log.Contains("tut_block_input true")));
        }

        /// <summary>A widget registered under the name.</summary>
        private static bool Shown(string name)
        {
            // True when the widget registry holds a widget under the name, which is how the tests
            // tell that a popup or button has appeared.
            return Widgets.Instance.Get(name) != null;
        }

        /// <summary>Answers the first-time menu's popups as a new player does.</summary>
        private void AnswerFirstTimeMenu(string language, string gender)
        {
            // Each popup appears only after the one before it is answered, so every press waits
            // for its widget. For example, ("es", "female") presses language_es, welcome_play and
            // female_button in that order. The first wait needs a device language for which the
            // language list is shown.
            Assert.True(RunFor(() => Shown("language_" + language)));
            Type("press language_" + language);
            Assert.True(RunFor(() => Shown("welcome_play")));
            Type("press welcome_play");
            Assert.True(RunFor(() => Shown(gender + "_button")));
            Type("press " + gender + "_button");
        }

        [Fact]
        public void FirstTimeMenuAsksLanguageAndGenderSetsUpTheLexiconThenStartsManagerAndMap()
        {
            List<string> started = new List<string>();
            // Every COMMAND_START_MODULE the first-time menu dispatches carries a string array
            // whose second entry is the module's name, so this records the modules in the order
            // they were started.
            ContextOf<VIEW.RENRODEX.Jug.FTM.FTMRoot>().dispatcher.AddListener("COMMAND_START_MODULE", e => started.Add(((string[])e.data)[1]));
            IGameConfigModel config = ContextOf<VIEW.RENRODEX.Jug.Loader.LoaderRoot>().injectionBinder.GetInstance<IGameConfigModel>();
            Assert.True(RunFor(() => Modules.Contains("FirstTimeMenu")));

            // The device's language (English, the one being learned) is not taken as the native
            // one: the list offers every language of the variations; the player picks Spanish,
            // then female.
            Assert.True(RunFor(() => Shown("language_es") && Shown("language_en")));
            // The native language is unset until the player picks one from the list.
            Assert.True(string.IsNullOrEmpty(config.nativeLanguage));
            AnswerFirstTimeMenu("es", "female");
            // The Manager's root appearing marks the end of the first-time menu's answers.
            Assert.True(RunFor(() => Find<VIEW.RENRODEX.Jug.Manager.ManagerRoot>() != null));
            // Picking "es" stores the native language as "Spanish".
            Assert.Equal("Spanish", config.nativeLanguage);
            Assert.False(config.isMale);

            // The lexicon groups words by their lowercase first letter, so "hello" is under "h".
            Assert.Contains("hello", Globals.Instance.Get<Dictionary<string, HashSet<string>>>("lexicon.words_by_letter")["h"]);
            // The Manager is started before the Map, and nothing else is started from the
            // first-time menu.
            Assert.Equal(new string[] { "Manager", "Map" }, started.ToArray());
            // The config's new-game action (set_resource(energy,3)) has run.
            Assert.Equal(3, ContextOf<VIEW.RENRODEX.Jug.Loader.LoaderRoot>().injectionBinder.GetInstance<IResourceModel>().getResourceValue("energy"));
            // The first-time menu has removed itself once the Manager and the Map are started.
            Assert.False(Modules.Contains("FirstTimeMenu"));
        }

        [Fact]
        public void TheMenuOutlivesTheAdventuresLevelLoadAndItsExitButtonQuitsTheAdventure()
        {
            AnswerFirstTimeMenu("en", "male");
            // The Map and the JugUI must both be running before their console lines and widgets
            // are used.
            Assert.True(RunFor(() => log.Contains("Starting JugUI") && log.Contains("Starting Map")));
            // Energy is granted before the adventure is chosen from the map, and the go_now widget
            // is then awaited because the confirm popup opens over later frames.
            Type("award_energy 5");
            Type("map_confirm adv_1");
            Assert.True(RunFor(() => Shown("go_now")));
            Type("press go_now");
            // The limit of 20 covers the level's load until the adventure's flow logs its first
            // goal.
            Assert.True(RunFor(() => log.Contains("Adventure flow: world set up, current goal meet_guide"), 20));

            // The menu, kept through the level's load, and its exit button, turned on by the start.
            VIEW.RENRODEX.Jug.Manager.IManagerModel menu = ContextOf<VIEW.RENRODEX.Jug.Manager.ManagerRoot>().injectionBinder.GetInstance<VIEW.RENRODEX.Jug.Manager.IManagerModel>();
            // The menu is opened after the level load, so it has to have survived that load; the
            // exit button's flag is set by the adventure's start.
            Type("press menu_button");
            Assert.True(menu.showExitButton);
            Type("press exit_button");
            Assert.True(RunFor(() => log.Contains("Quitting Adventure")));
            // Quitting is logged first, then the Adventure module is removed on a later frame, so
            // each check polls.
            Assert.True(RunFor(() => !Modules.Contains("Adventure")));
            Type("press menu_button");
            // With the adventure gone, opening the menu shows the game menu again.
            Assert.True(menu.showGameMenu);
        }

        [Fact]
        public void HardCurrencyPopupShowsItsPacksAndNeitherItNorTheStoreMakesAnUnpaidPurchase()
        {
            AnswerFirstTimeMenu("en", "male");
            Assert.True(RunFor(() => Find<VIEW.RENRODEX.Jug.Manager.ManagerRoot>() != null && log.Contains("Starting JugUI")));
            MVCSContext manager = ContextOf<VIEW.RENRODEX.Jug.Manager.ManagerRoot>();
            IResourceModel resources = manager.injectionBinder.GetInstance<IResourceModel>();
            // Waits for the hard currency resource to exist and for the new-game energy of 3, so
            // the later checks compare against known values.
            Assert.True(RunFor(() => resources.hard != null && resources.getResourceValue("energy") == 3));

            // The share menu's account button opens it (COMMAND_PURCHASE_POPUP) for the first
            // purchase, which the player cannot pay (five gems, none owned).
            Type("press menu_button");
            // The share menu's account button opens the hard currency popup for the pending
            // purchase in the same frame, so it is found and checked without a step.
            Type("press share_account");
            JugUIHardCurrencyPopupView view = Find<JugUIHardCurrencyPopupView>();
            Assert.True(view.Showing);
            // The popup holds the exact purchasable object registered under FIRST_PURCHASE_KEY.
            Assert.Same(resources.purchasables["FIRST_PURCHASE_KEY"], view.purchase);
            // The first pack choice in the popup shows the first pack's count, price and
            // description.
            JugUIHardCurrencyChoice pack = view.GetComponentInChildren<JugUIHardCurrencyChoice>();
            Assert.Equal("50", pack.count.text);
            Assert.Equal("$4.99", pack.price.text);
            Assert.Equal("A pouch of gems", pack.description.text);

            // Closed without a pack: the pending purchase is tried and refused.
            Type("press hard_currency_exit");
            // Closing destroys the popup, so the wait ends when no popup view is found.
            Assert.True(RunFor(() => Find<JugUIHardCurrencyPopupView>() == null));
            // The refused purchase leaves both the gem count and the energy unchanged.
            Assert.Equal(0, resources.hard.currentCount);
            Assert.Equal(3, resources.getResourceValue("energy"));

            // The store's purchase, over the billing stand-in: nothing bought, no subscription.
            manager.dispatcher.Dispatch("COMMAND_PURCHASE_STORE");
            // After the store is opened by its command, the console purchase logs the store screen
            // and still leaves energy, gems and the subscription flag unchanged.
            Type("store_energy_purchase");
            Assert.Contains("FirebaseAnalytics.SetCurrentScreen: OS_purchase ()", log);
            Assert.Equal(3, resources.getResourceValue("energy"));
            Assert.Equal(0, resources.hard.currentCount);
            Assert.False(Globals.Instance.Get<bool>("hasSubscription"));
        }

        [Fact]
        public void SubscribePopupShowsAndItsIntentWaitsForAPurchaseTheStoreNeverMakes()
        {
            // Waiting for the language list only ensures that the first-time menu is up before the
            // popup is opened over it.
            Assert.True(RunFor(() => Shown("language_es")));
            // The words after subscribe_popup form a console line that the popup keeps as its
            // intent, to run only after a purchase.
            Type("subscribe_popup set_var gate.ran yes");
            Assert.True(RunFor(() => log.Contains("FirebaseAnalytics.SetCurrentScreen: popup_SubscribeCTA ()")));
            // The result is ignored: the call just runs frames for a limit of 1 so the intent
            // would have had time to run.
            RunFor(() => false, 1);
            // gate.ran is still unset, so the intent did not run without a purchase.
            Assert.Null(Globals.Instance.Get<string>("gate.ran"));
            Assert.False(Globals.Instance.Get<bool>("hasSubscription"));
        }

        [Fact]
        public void ReminderPromptSetsTheDailyNotificationInThePlayersLanguage()
        {
            // A Spanish native speaker is picked so that the reminder's text is expected in
            // Spanish.
            AnswerFirstTimeMenu("es", "female");
            Assert.True(RunFor(() => Find<VIEW.RENRODEX.Jug.Manager.ManagerRoot>() != null && log.Contains("Starting JugUI")));
            Type("show_reminder_popup");
            Assert.True(RunFor(() => Shown("reminder_set")));
            Type("press reminder_set");
            // The log line starts with the notification header and is followed by the Spanish text
            // of the daily reminder.
            Assert.Contains(log, l => l.StartsWith("Setting Notification:\nHora de practicar"));
        }

        /// <summary>The messages of the message popups shown or waiting their turn.</summary>
        private static List<string> Messages()
        {
            // Inactive popups are included, so a message waiting behind another popup is listed as
            // well, once for each UI root that holds it.
            List<string> messages = new List<string>();
            foreach (UIRoot root in UIRoot.list)
            {
                foreach (ConfirmView popup in root.GetComponentsInChildren<ConfirmView>(true))
                {
                    messages.Add(popup.message.text);
                }
            }
            return messages;
        }

        [Fact]
        public void CreateAccountAndSignInWithFacebookOrGoogleOverTheirStandIns()
        {
            AnswerFirstTimeMenu("en", "male");
            // The create-account view exists but is hidden until its visibility command is
            // dispatched.
            Assert.True(RunFor(() => Find<VIEW.RENRODEX.Jug.Manager.JugUICreateAccountView>() != null && log.Contains("Starting JugUI")));
            MVCSContext manager = ContextOf<VIEW.RENRODEX.Jug.Manager.ManagerRoot>();
            VIEW.RENRODEX.Jug.Manager.JugUICreateAccountView account = Find<VIEW.RENRODEX.Jug.Manager.JugUICreateAccountView>();
            Assert.False(account.Showing);

            // Create an account: the menu closes on submit and a popup confirms it.
            manager.dispatcher.Dispatch("COMMAND_SET_CREATE_ACCOUNT_VISIBILITY", true);
            // The visibility command shows the view in the same frame.
            Assert.True(account.Showing);
            // The credentials are written straight into the view's inputs before submit reads
            // them.
            account.username.value = "ana";
            account.password.value = "secret";
            Type("press create_account_submit");
            // Submit hides the view, marks the manager's model as logged in and queues a
            // confirmation popup.
            Assert.False(account.Showing);
            Assert.True(manager.injectionBinder.GetInstance<VIEW.RENRODEX.Jug.Manager.IManagerModel>().loggedIn);
            Assert.Contains("Your account is ready.", Messages());

            // Facebook and Google from the menu: their pages, and a popup that they were not reached.
            manager.dispatcher.Dispatch("COMMAND_SET_CREATE_ACCOUNT_VISIBILITY", true);
            // Both buttons are pressed in one go, so each failure popup is found through Messages
            // even if it is waiting behind the other.
            Type("press create_account_facebook");
            Type("press create_account_google");
            Assert.Contains("Application.OpenURL: https://www.facebook.com", log);
            Assert.Contains("Could not reach Facebook.", Messages());
            Assert.Contains("Could not reach Google.", Messages());

            // The mailing list's server cannot be reached: after its three tries the state is an error.
            Type("mail_list newsletter");
            // Polled because the state turns to "error" only after the retries run out over
            // several frames.
            Assert.True(RunFor(() => Globals.Instance.Get<string>("runtime.mailing_list.state") == "error"));

            // Sign in with Facebook from the account settings: the stand-in signs in no one
            // until a test account is set.
            VIEW.RENRODEX.Jug.Manager.JugUIAccountSettingsView settings = Find<VIEW.RENRODEX.Jug.Manager.JugUIAccountSettingsView>();
            // The settings panel is opened through the menu, and its login button is then clicked
            // by sending OnClick straight to the button's object.
            Type("press menu_button");
            Type("press settings_button");
            UICamera.Notify(settings.facebookLoginBtn.gameObject, "OnClick", null);
            // Waits for both the failure message and the button's re-enabling, since the button
            // stays disabled while the sign-in is pending.
            Assert.True(RunFor(() => Messages().Contains("Facebook did not sign you in.") && settings.facebookLoginBtn.isEnabled));
            Assert.False(Facebook.Unity.FB.IsLoggedIn);
            Assert.True(settings.facebookLoginBtn.gameObject.activeSelf);

            // With a test account set, the same click signs in. The finally block clears the
            // account even when an assertion fails, so later tests don't start with it set.
            Facebook.Unity.FB.SetTestAccount("1001", "token", null);
            try
            {
                UICamera.Notify(settings.facebookLoginBtn.gameObject, "OnClick", null);
                // A successful sign-in swaps the buttons: logout becomes active and enabled, and
                // login is hidden.
                Assert.True(RunFor(() => settings.facebookLogoutBtn.gameObject.activeSelf && settings.facebookLogoutBtn.isEnabled));
                Assert.True(Facebook.Unity.FB.IsLoggedIn);
                Assert.False(settings.facebookLoginBtn.gameObject.activeSelf);
            }
            finally
            {
                Facebook.Unity.FB.SetTestAccount(null, null, null);
            }
        }

        [Fact]
        public void LexiconOpensAtAWordShowingItsEntryThenClosesAndReopens()
        {
            AnswerFirstTimeMenu("en", "male");
            Assert.True(RunFor(() => Find<VIEW.RENRODEX.Jug.Manager.LexiconMenuView>() != null && log.Contains("Starting JugUI")));
            VIEW.RENRODEX.Jug.Manager.LexiconMenuView lexicon = Find<VIEW.RENRODEX.Jug.Manager.LexiconMenuView>();
            Assert.False(lexicon.Showing);

            // Opened at a word: its letter's list, and its entry.
            Type("show_lexicon_word Hello");
            // Opening at "Hello" shows the lexicon and selects the word's letter in uppercase,
            // while the list and entry use the lowercase word.
            Assert.True(lexicon.Showing);
            Assert.Equal("H", Globals.Instance.Get<string>("lexicon.active_letter"));
            // The words grid names each label after its word, so the first label's name shows
            // which list is shown.
            Assert.Equal("hello", lexicon.WordsGrid.GetComponentInChildren<UILabel>().name);
            Assert.Equal("hello", lexicon.WordLabel.text);
            Assert.Equal("interjection", lexicon.PosLabel.text);
            // The definition and example rows are children of the info table, each with its own
            // label component.
            Assert.Equal("a greeting", lexicon.InfoTable.GetComponentInChildren<VIEW.RENRODEX.Jug.Manager.LexiconUIDefinition>().DefinitionLabel.text);
            Assert.Equal("Hello, how are you?", lexicon.InfoTable.GetComponentInChildren<VIEW.RENRODEX.Jug.Manager.LexiconUIExample>().ExampleLabel.text);

            // Closing and reopening without a word still rebuilds the letter grid with one cell
            // for each of the 26 letters.
            Type("show_lexicon false");
            Assert.False(lexicon.Showing);
            Type("show_lexicon true");
            Assert.True(lexicon.Showing);
            Assert.Equal(26, lexicon.LetterGrid.transform.childCount);
        }

        [Fact]
        public void CustomizeShowsThePartnersLogoLoadingImageAndLabelFromTheContentHost()
        {
            MVCSContext ftm = ContextOf<VIEW.RENRODEX.Jug.FTM.FTMRoot>();
            // The partner id is set before customize reads it to fetch that partner's content.
            Globals.Instance.Set("prefs.verification.partner", "demo");
            Type("customize");
            // Polled because the label is set only after the content has been downloaded.
            Assert.True(RunFor(() => Globals.Instance.Get<string>("runtime.partner.label") == "Demo Partner"));
            // The enterprise flag is stored as the string "true", not as a bool.
            Assert.Equal("true", Globals.Instance.Get<string>("runtime.is_enterprise"));
            Assert.Equal(1, Globals.Instance.Get<Texture2D>("runtime.partner.logo").width);
            Texture2D loading = Globals.Instance.Get<Texture2D>("runtime.partner.loading");
            Assert.Equal(1, loading.height);
            // The loading image is the same texture that the loading service uses as its
            // background.
            Assert.Same(loading, ftm.injectionBinder.GetInstance<ILoadingService>().background);
            // Kept for the next start.
            Assert.True(File.Exists(Application.persistentDataPath + "/partners/demo/logo.png"));
        }

        [Fact]
        public void InGameMenuOptionsSkillSyncAndConsoleCommandsTakeEffect()
        {
            AnswerFirstTimeMenu("en", "male");
            Assert.True(RunFor(() => Find<VIEW.RENRODEX.Jug.Manager.JugUIAccountSettingsView>() != null && log.Contains("Starting JugUI")));
            MVCSContext manager = ContextOf<VIEW.RENRODEX.Jug.Manager.ManagerRoot>();
            VIEW.RENRODEX.Jug.Manager.JugUIAccountSettingsView settings = Find<VIEW.RENRODEX.Jug.Manager.JugUIAccountSettingsView>();
            IGameConfigModel config = manager.injectionBinder.GetInstance<IGameConfigModel>();
            IObjectivesModel objectives = manager.injectionBinder.GetInstance<IObjectivesModel>();
            // Waits for the objectives to be ready, since their skill levels are used below.
            Assert.True(RunFor(() => objectives.ready));

            // Options, in the account settings panel the menu opens, pressed from the console:
            // SFX; then skill up and down.
            bool sfx = Globals.Instance.Get<bool>("prefs.sfxEnabled");
            Type("press menu_button");
            Type("press settings_button");
            Assert.True(settings.Showing);
            Type("press settings_sfx");
            Assert.Equal(!sfx, Globals.Instance.Get<bool>("prefs.sfxEnabled"));
            // Starting from the first skill level means one increase gives "intermediate" and one
            // decrease returns to "beginner".
            config.skillLevel = objectives.skillLevels[0];
            settings.dispatcher.Dispatch(VIEW.RENRODEX.Jug.Manager.JugUIAccountSettingsView.INCREASE_SKILL);
            Assert.Equal("intermediate", config.skillLevel.id);
            settings.dispatcher.Dispatch(VIEW.RENRODEX.Jug.Manager.JugUIAccountSettingsView.DECREASE_SKILL);
            Assert.Equal("beginner", config.skillLevel.id);

            // Sync on login, when on (and shown on), is turned off by the sync button and the
            // toggle shows it off.
            PersistenceModel.main.setBool(PersistenceModel.REMOTE_SYNC_ON_LOGIN, true);
            // Sync on login is turned on in both the saved value and the toggle before the button
            // is clicked, so the click's effect shows on both.
            settings.SetSyncAuto(true);
            UICamera.Notify(settings.syncNowButton.gameObject, "OnClick", null);
            Assert.False(PersistenceModel.main.getBool(PersistenceModel.REMOTE_SYNC_ON_LOGIN));
            Assert.True(settings.syncButton.off.activeSelf);
            Assert.False(settings.syncButton.on.activeSelf);

            // Restoring purchases over the store stand-in leaves the player unsubscribed.
            UICamera.Notify(settings.restoreTransactions.gameObject, "OnClick", null);
            // One step lets the restore finish; the subscription flag stays false afterwards.
            EngineLoop.Step();
            Assert.False(Globals.Instance.Get<bool>("hasSubscription"));

            // Console lines the menu registers, and the shared ones it relies on.
            Type("force_abtest menu_test variant_b");
            // Forced tests are saved as one string of name=variant entries; removing one drops its
            // entry, and resetting removes the stored value itself.
            Assert.Contains("menu_test=variant_b", PersistenceModel.main.getString("forced_abtests"));
            Type("dont_force_abtest menu_test");
            Assert.DoesNotContain("menu_test", PersistenceModel.main.getString("forced_abtests"));
            Type("reset_force_abtest");
            Assert.False(PersistenceModel.main.hasValue("forced_abtests"));
            // Words granted count by their word-meter word; the dictionary lists each with its count.
            Type("grant_words hello hi thanks");
            // The dictionary's labels come in pairs of a word and its count. "hello" and "hi" both
            // count toward "hello", giving 2, and "thanks" is listed as "thank_you" with 1.
            Type("show_dictionary true");
            Assert.True(manager.injectionBinder.GetInstance<VIEW.RENRODEX.Jug.Manager.IManagerModel>().showDictionaryMenu);
            List<string> rows = new List<string>();
            foreach (UILabel label in Find<VIEW.RENRODEX.Jug.Manager.DictionaryMenuView>().grid.GetComponentsInChildren<UILabel>())
            {
                rows.Add(label.text);
            }
            Assert.Equal(new string[] { "hello", "2", "thank_you", "1" }, rows);
            // A console grant writes the resource's global; the HUD follows it.
            Type("grant_resources 2 gems");
            // The grant writes the gems global and the HUD follows it; the first label under
            // gems_name, including inactive ones, shows the new value.
            Assert.Equal("2", Find<VIEW.RENRODEX.Jug.Manager.ResourcesView>().normalGrid.transform.Find("gems_name").GetComponentsInChildren<UILabel>(true)[0].text);

            // Eight taps open the secret QA menu; a wrong password closes it and leaves the tools.
            bool tools = manager.injectionBinder.GetInstance<IQAModel>().allowQATools;
            // The menu opens on the eighth tap of the hidden settings widget.
            for (int tap = 0; tap < 8; tap++)
            {
                Type("press settings_secret_qa");
            }
            Assert.True(Find<SecrectQaMenuView>().Showing);
            // A wrong password closes the menu and leaves the QA-tools flag as it was before.
            Type("!type secret_qa_password wrong");
            Assert.False(Find<SecrectQaMenuView>().Showing);
            Assert.Equal(tools, manager.injectionBinder.GetInstance<IQAModel>().allowQATools);
            // "8 30 PM" is stored as minutes after midnight: 20 * 60 + 30 = 1230.
            Type("set_daily_reminder 8 30 PM");
            Assert.True(config.practiceReminderEnabled);
            Assert.Equal(20 * 60 + 30, config.practiceReminderTime);
            Type("sign_out");
            // After signing out, enterprise authentication goes back to asking for credentials.
            Assert.Equal(EnterpriseAuthentication.State.INPUT_CREDS, Globals.Instance.Get<EnterpriseAuthentication.State>(EnterpriseAuthentication.STATE));

            // An exception anywhere shows the error popup.
            manager.crossContextDispatcher.Dispatch("EXCEPTION", "test failure");
            // An EXCEPTION on the cross-context dispatcher opens the error popup on the next step,
            // found by its clone's name under any UI root.
            EngineLoop.Step();
            Assert.Contains(UIRoot.list.SelectMany(root => root.GetComponentsInChildren<Transform>(true)), t => t.name == "AdvConfirmCancelWindow(Clone)");
        }
    }
}
