using UnityEngine;
using static Player.Parts;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.FTM;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.QAUI;
using VIEW.RENRODEX.Template;

namespace Player
{
    /// <summary>
    /// The scenes of the FirstTimeMenu, Manager, QA_UI and Template modules: each root with the
    /// views the editor puts under it and the parts it gives each view (labels, buttons, toggles),
    /// the popup prefabs the first-time menu shows, and the message popups (registered in Scenes),
    /// filled as the editor fills them.
    /// </summary>
    public static class ModuleScenes
    {
        /// <summary>
        /// The first-time menu: its root, and its popups. The language list makes one row per
        /// language of the variations, whose button (widget "language_&lt;id&gt;") chooses it; the
        /// welcome popup's play button is the widget "welcome_play"; the gender popup's buttons are
        /// the widgets "male_button" and "female_button".
        /// </summary>
        public static void FirstTimeMenu()
        {
            GameObject root = new GameObject("FirstTimeMenu");
            root.AddComponent<FTMRoot>();

            GameObject languages = Resources.Load("LanguageSelectPopup") as GameObject;
            if (languages.GetComponent<MenuView>() == null)
            {
                languages.AddComponent<MenuView>();
                GameObject row = Resources.Load("LanguageSelectRow") as GameObject;
                UIButton choose = Button(row, "Choose");
                choose.gameObject.AddComponent<UIWidget>();
                CommandView command = choose.gameObject.AddComponent<CommandView>();
                command.command = "choose_native_language #[this.native_language]#";
                command.closeOnClick = true;
                choose.gameObject.AddComponent<WidgetToolView>().expression = "language_#[this.id]#";
                LanguageSelectView list = Child<LanguageSelectView>(languages, "List");
                list.gameObject.AddComponent<UIGrid>();
                list.prefab = row;
            }

            // The welcome popup (sheet.config.ftm_welcome_screen): its play button (widget
            // "welcome_play") closes it.
            GameObject welcome = Resources.Load("WelcomePopup") as GameObject;
            if (welcome.GetComponent<MenuView>() == null)
            {
                welcome.AddComponent<MenuView>();
                Button(welcome, "Play?tool=welcome_play").gameObject.AddComponent<CommandView>();
            }

            GameObject gender = Resources.Load("GenderSelectPopup") as GameObject;
            if (gender.GetComponent<MenuView>() == null)
            {
                gender.AddComponent<MenuView>();
                Button(gender, "Male?exech=set_gender male&tool=male_button");
                Button(gender, "Female?exech=set_gender female&tool=female_button");
            }
        }

        /// <summary>
        /// The in-game menu: the menu button (widget "menu_button"), the game menu with its
        /// account button ("settings_button"), and the account settings panel (options, sync,
        /// QA tools), whose voice, SFX and gender toggles are the widgets "settings_voice",
        /// "settings_sfx" and "settings_gender", its restore, secret QA and QA UI buttons
        /// "settings_restore", "settings_secret_qa" and "settings_show_qa_ui"; the exit button,
        /// share menu, resources HUD, inventory button ("inventory_button") and inventory, info
        /// panel, secret QA menu and dictionary. Kept through a level's Single load, as Map and
        /// Pronunciation are.
        /// </summary>
        public static void Manager()
        {
            GameObject root = new GameObject("Manager");
            // Kept through a level's Single load (Adventure, Pronunciation), as Preserve keeps it.
            root.AddComponent<Preserve>();
            root.AddComponent<ManagerRoot>();
            // The UI root its popups hang under, so that they register with ManagerContext.
            Child<UIRoot>(root, "UI Root");

            MenuButtonView menuButton = Child<MenuButtonView>(root, "MenuButton");
            menuButton.button = Button(menuButton.gameObject, "Button?tool=menu_button");
            menuButton.toggleDockBackgroundButton = Button(menuButton.gameObject, "Dock");

            JugUIGameMenuView gameMenu = Child<JugUIGameMenuView>(root, "GameMenu");
            gameMenu.accountButton = Button(gameMenu.gameObject, "Account?tool=settings_button");
            gameMenu.menuButtons = new UIButton[] { gameMenu.accountButton };

            JugUIAccountSettingsView settings = Child<JugUIAccountSettingsView>(root, "AccountSettings");
            GameObject panel = settings.gameObject;
            Child<UIScrollView>(panel, "Scroll");
            settings.close = Button(panel, "Close");
            settings.facebookUI = Child<Transform>(panel, "Facebook").gameObject;
            settings.facebookLoginBtn = Button(settings.facebookUI, "Login");
            settings.facebookLoginBtn.gameObject.AddComponent<UILabel>();
            settings.facebookLogoutBtn = Button(settings.facebookUI, "Logout");
            settings.facebookLogoutBtn.gameObject.AddComponent<UILabel>();
            EventDelegate.Add(settings.facebookLoginBtn.onClick, settings.ToggleFacebookLogin);
            EventDelegate.Add(settings.facebookLogoutBtn.onClick, settings.ToggleFacebookLogin);
            settings.voice = Toggle(panel, "Voice?tool=settings_voice");
            settings.sfx = Toggle(panel, "SFX?tool=settings_sfx");
            settings.practice = Toggle(panel, "Practice");
            settings.social = Toggle(panel, "Social");
            settings.gameplay = Toggle(panel, "Gameplay");
            settings.gender = Toggle(panel, "Gender?tool=settings_gender");
            settings.restoreTransactions = Button(panel, "Restore?tool=settings_restore");
            settings.syncButton = Toggle(panel, "SyncAuto");
            settings.syncNowButton = Button(panel, "SyncNow");
            settings.qaToolsParent = Child<Transform>(panel, "QATools").gameObject;
            settings.unlockAllToggle = Toggle(settings.qaToolsParent, "UnlockAll");
            settings.remoteLogButton = Button(settings.qaToolsParent, "RemoteLog");
            settings.resetSaveButton = Button(settings.qaToolsParent, "ResetSave");
            settings.showQAUIToggle = Toggle(settings.qaToolsParent, "ShowQAUI?tool=settings_show_qa_ui");
            settings.showConsoleButton = Button(settings.qaToolsParent, "ShowConsole");
            settings.stagingToggle = Toggle(settings.qaToolsParent, "Staging");
            settings.secretQAButton = Button(panel, "SecretQA?tool=settings_secret_qa");
            settings.cheatButton = Button(settings.qaToolsParent, "Cheat");

            JugUICreateAccountView account = Child<JugUICreateAccountView>(root, "CreateAccount");
            account.close = Button(account.gameObject, "Close");
            account.username = Child<UIInput>(account.gameObject, "Username");
            account.password = Child<UIInput>(account.gameObject, "Password");
            account.submit = Button(account.gameObject, "Submit?tool=create_account_submit");
            account.facebook = Button(account.gameObject, "Facebook?tool=create_account_facebook");
            account.google = Button(account.gameObject, "Google?tool=create_account_google");

            // The exit button (widget "exit_button"), which quits the focused module.
            JugUIExitButtonView exit = Child<JugUIExitButtonView>(root, "ExitButton");
            exit.exitButton = Button(exit.gameObject, "Button?tool=exit_button");

            // The share menu: its account button ("share_account") offers the first purchase.
            JugUIShareMenuView share = Child<JugUIShareMenuView>(root, "ShareMenu");
            share.accountButton = Button(share.gameObject, "Account?tool=share_account");
            share.facebookButton = Button(share.gameObject, "Facebook?tool=share_facebook");

            // The resources HUD: a grid of counts and a grid of progression bars, and their rows.
            ResourcesView resources = Child<ResourcesView>(root, "Resources");
            resources.normalGrid = Child<UIGrid>(resources.gameObject, "Normal");
            resources.progressiveGrid = Child<UIGrid>(resources.gameObject, "Progressive");
            resources.hudResourceNormalPrefab = Resources.Load("HudResourceNormal") as GameObject;
            resources.hudResourceProgressionPrefab = Resources.Load("HudResourceProgression") as GameObject;
            if (resources.hudResourceNormalPrefab.GetComponentInChildren<UILabel>() == null)
            {
                Child<UILabel>(resources.hudResourceNormalPrefab, "Count");
                Child<UITexture>(resources.hudResourceNormalPrefab, "Icon");
                Child<UILabel>(resources.hudResourceProgressionPrefab, "Count");
                Child<UIProgressBar>(resources.hudResourceProgressionPrefab, "Bar");
            }

            // The inventory button (widget "inventory_button"), which opens and closes the inventory.
            JugUIInventoryButtonView inventoryButton = Child<JugUIInventoryButtonView>(root, "InventoryButton");
            inventoryButton.invButton = Button(inventoryButton.gameObject, "Button?tool=inventory_button");

            // The inventory: the scrolled grid of items, each a count, an icon and a click.
            JugUIInventoryView inventory = Child<JugUIInventoryView>(root, "Inventory");
            inventory.stepScrollView = Child<UIScrollView>(inventory.gameObject, "Scroll");
            inventory.stepListGrid = Child<UIGrid>(inventory.stepScrollView.gameObject, "Grid");
            inventory.InvItemPrefab = Resources.Load("InventoryItem") as GameObject;
            if (inventory.InvItemPrefab.GetComponent<UIClickIndex>() == null)
            {
                inventory.InvItemPrefab.AddComponent<UIClickIndex>();
                inventory.InvItemPrefab.AddComponent<BoxCollider>();
                Child<UILabel>(inventory.InvItemPrefab, "Count");
                Child<UITexture>(inventory.InvItemPrefab, "Icon");
            }

            // The info panel: session id, version and remote save status.
            JugUIInfoView info = Child<JugUIInfoView>(root, "Info");
            info.idLabel = Child<UILabel>(info.gameObject, "Id");
            info.versionLabel = Child<UILabel>(info.gameObject, "Version");
            info.serverLabel = Child<UILabel>(info.gameObject, "Server");

            // The secret QA menu: its password field (widget "secret_qa_password") and the
            // background that closes it.
            SecrectQaMenuView secret = Child<SecrectQaMenuView>(root, "SecretQA?menu=secret_qa");
            secret.input = Child<UIInput>(secret.gameObject, "Password?tool=secret_qa_password");
            secret.input.gameObject.AddComponent<UIWidget>();
            secret.backgroundClose = Button(secret.gameObject, "Background");

            // The dictionary: a scrolled grid of rows, each the word and its count.
            DictionaryMenuView dictionary = Child<DictionaryMenuView>(root, "Dictionary");
            dictionary.scrollView = Child<UIScrollView>(dictionary.gameObject, "Scroll");
            dictionary.grid = Child<UIGrid>(dictionary.scrollView.gameObject, "Grid");
            dictionary.wordPrefab = Resources.Load("DictionaryWord") as GameObject;
            if (dictionary.wordPrefab.GetComponentInChildren<UILabel>() == null)
            {
                Child<UILabel>(dictionary.wordPrefab, "Word");
                Child<UILabel>(dictionary.wordPrefab, "Count");
            }

            Lexicon(root);
            HardCurrencyPopup();
        }

        /// <summary>
        /// A message popup (ConfirmWindow, AdvConfirmWindow, SystemMessageWindow,
        /// JugUIPurchaseCancelPopup): its message and its OK, the widget "confirm_ok".
        /// </summary>
        public static void FillConfirmWindow(GameObject prefab)
        {
            if (prefab.GetComponent<ConfirmView>() == null)
            {
                Confirm(prefab.AddComponent<ConfirmView>());
            }
        }

        /// <summary>AdvConfirmCancelWindow: as ConfirmWindow, with its cancel button "confirm_cancel".</summary>
        public static void FillConfirmCancelWindow(GameObject prefab)
        {
            if (prefab.GetComponent<ConfirmCancelView>() == null)
            {
                ConfirmCancelView view = prefab.AddComponent<ConfirmCancelView>();
                Confirm(view);
                view.exitButton = Button(view.confirmButton.transform.parent.gameObject, "Cancel?tool=confirm_cancel");
                view.cancelLabel = Child<UILabel>(view.exitButton.gameObject, "Label");
            }
        }

        /// <summary>
        /// The hard-currency popup (JugUIHardCurrencyPopup): its exit button (widget
        /// "hard_currency_exit"), the grid of packs and the pack prefab (button "hard_currency_buy",
        /// count, price, description and icons). Saved inactive, so whoever opens it gives it its
        /// packs and the pending purchase (SetData) before it registers and shows itself.
        /// </summary>
        private static void HardCurrencyPopup()
        {
            GameObject popup = Resources.Load("JugUIHardCurrencyPopup") as GameObject;
            if (popup.GetComponent<JugUIHardCurrencyPopupView>() != null)
            {
                return;
            }
            popup.SetActive(false);
            JugUIHardCurrencyPopupView view = popup.AddComponent<JugUIHardCurrencyPopupView>();
            view.exitButton = Button(popup, "Exit?tool=hard_currency_exit");
            view.grid = Child<UIGrid>(popup, "Grid");
            view.hardCurrencyPrefab = Resources.Load("JugUIHardCurrencyChoice") as GameObject;
            JugUIHardCurrencyChoice choice = view.hardCurrencyPrefab.AddComponent<JugUIHardCurrencyChoice>();
            // The packs are made after the popup names its widgets, so the button names itself.
            choice.button = Button(view.hardCurrencyPrefab, "Buy?tool=hard_currency_buy");
            choice.button.gameObject.AddComponent<WidgetToolView>().expression = "hard_currency_buy";
            choice.count = Child<UILabel>(view.hardCurrencyPrefab, "Count");
            choice.price = Child<UILabel>(view.hardCurrencyPrefab, "Price");
            choice.description = Child<UILabel>(view.hardCurrencyPrefab, "Description");
            choice.resourceIcon = Child<UITexture>(view.hardCurrencyPrefab, "ResourceIcon");
            choice.purchaseImage = Child<UITexture>(view.hardCurrencyPrefab, "PurchaseImage");
        }

        /// <summary>A message popup's message, and its button (under the holder that hideButton hides) with its label.</summary>
        private static void Confirm(ConfirmView view)
        {
            view.message = Child<UILabel>(view.gameObject, "Message");
            view.confirmButton = Button(Child<Transform>(view.gameObject, "Buttons").gameObject, "Ok?tool=confirm_ok");
            view.buttonLabel = Child<UILabel>(view.confirmButton.gameObject, "Label");
        }

        /// <summary>
        /// The lexicon menu: the letter grid, the scrolled word list of the chosen letter (a row
        /// per word, its label named by the word's key), and the chosen word's labels with the
        /// scrolled table of its definitions and examples. The two scrolled lists stand beside the
        /// menu, not under the children it hides: the menu fills and resets them while it is
        /// closed (show_lexicon_word sets the word before the show, change_lexicon_language at
        /// any time), which finds their scroll bars and labels only when they are active.
        /// </summary>
        private static void Lexicon(GameObject root)
        {
            LexiconMenuView lexicon = Child<LexiconMenuView>(root, "Lexicon");
            GameObject panel = lexicon.gameObject;
            panel.AddComponent<UIPanel>();
            lexicon.LetterGrid = Child<UIGrid>(panel, "Letters");
            lexicon.LetterPrefab = Resources.Load("LexiconLetter") as GameObject;

            GameObject words = Child<Transform>(root, "Words").gameObject;
            Child<UIScrollBar>(words, "ScrollBar");
            lexicon.WordsGrid = Child<UIGrid>(Child<Transform>(words, "View").gameObject, "Grid");
            lexicon.WordPrefab = Resources.Load("LexiconWord") as GameObject;
            if (lexicon.WordPrefab.GetComponentInChildren<UILabel>() == null)
            {
                Child<UILabel>(lexicon.WordPrefab, "Label");
            }

            GameObject info = Child<Transform>(root, "Info").gameObject;
            Child<UIScrollBar>(info, "ScrollBar");
            lexicon.InfoPanel = Child<UIPanel>(info, "Panel").gameObject;
            lexicon.InfoTable = Child<UITable>(lexicon.InfoPanel, "Table");
            lexicon.WordLabel = Child<UILabel>(panel, "Word");
            lexicon.PosLabel = Child<UILabel>(panel, "Pos");
            lexicon.CefrLabel = Child<UILabel>(panel, "Cefr");
            lexicon.PronunciationIpaLabel = Child<UILabel>(panel, "Ipa");
            lexicon.PronunciationSpelledLabel = Child<UILabel>(panel, "Spelled");

            lexicon.DefinitionPrefab = Resources.Load("LexiconDefinition") as GameObject;
            if (lexicon.DefinitionPrefab.GetComponent<LexiconUIDefinition>() == null)
            {
                lexicon.DefinitionPrefab.AddComponent<LexiconUIDefinition>().DefinitionLabel = Child<UILabel>(lexicon.DefinitionPrefab, "Label");
            }
            lexicon.ExamplePrefab = Resources.Load("LexiconExample") as GameObject;
            if (lexicon.ExamplePrefab.GetComponent<LexiconUIExample>() == null)
            {
                lexicon.ExamplePrefab.AddComponent<LexiconUIExample>().ExampleLabel = Child<UILabel>(lexicon.ExamplePrefab, "Label");
            }
        }

        /// <summary>A settings toggle: its button with an "on" and an "off" look.</summary>
        private static SettingsToggle Toggle(GameObject parent, string name)
        {
            SettingsToggle toggle = Child<SettingsToggle>(parent, name);
            toggle.gameObject.AddComponent<BoxCollider>();
            toggle.button = toggle.gameObject.AddComponent<UIButton>();
            if (name.Contains("tool="))
            {
                toggle.gameObject.AddComponent<UIWidget>();
            }
            toggle.on = Child<Transform>(toggle.gameObject, "On").gameObject;
            toggle.off = Child<Transform>(toggle.gameObject, "Off").gameObject;
            return toggle;
        }

        /// <summary>The QA panel: activity, mod and goal labels, and the auto-test button.</summary>
        public static void QAUI()
        {
            GameObject root = new GameObject("QA_UI");
            // Kept through a level's Single load, as Preserve keeps it.
            root.AddComponent<Preserve>();
            root.AddComponent<QAUIRoot>();

            ActiveAdvInfoView info = Child<ActiveAdvInfoView>(root, "ActiveAdvInfo");
            info.activityIDLabel = Child<UILabel>(info.gameObject, "ActivityID");
            info.modLabel = Child<UILabel>(info.gameObject, "Mod");
            info.goalIDLabel = Child<UILabel>(info.gameObject, "GoalID");

            // The auto-test button in the top right corner of its UI root, which is two units high
            // as NGUI scales it (pixel-sized widgets), seen by its UI camera; "autotest_button".
            GameObject ui = Child(root, "UI Root");
            ui.AddComponent<UIRoot>();
            Camera camera = Child<Camera>(ui, "Camera");
            camera.orthographic = true;
            camera.orthographicSize = 1f;
            camera.gameObject.AddComponent<UICamera>();
            AutoTestButtonView autoTest = Child<AutoTestButtonView>(ui, "AutoTest");
            autoTest.buttonArea = Child<UIWidget>(autoTest.gameObject, "Button?tool=autotest_button");
            autoTest.buttonArea.SetDimensions(200, 80);
            autoTest.buttonArea.transform.localPosition = new Vector3(Screen.width / 2 - 80, Screen.height / 2 - 30, 0f);
            ui.transform.localScale = Vector3.one * (2f / Screen.height);
        }

        /// <summary>The template module: one label, set by Space.</summary>
        public static void Template()
        {
            GameObject root = new GameObject("Template");
            root.AddComponent<TemplateRoot>();
            SimpleView view = Child<SimpleView>(root, "Simple");
            view.label = Child<UILabel>(view.gameObject, "Label");
        }
    }
}
