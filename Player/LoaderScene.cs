using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Loader;
using VIEW.RENRODEX.Jug.Manager;

namespace Player
{
    /// <summary>
    /// The Loader scene: its root (LoaderRoot) with the UI root that popups hang under, and under
    /// it the views LoaderContext binds, each with the parts its init looks up: the console, the
    /// loading screen, the version labels, the connection error panels (buttons "connection_retry",
    /// "force_update", "suggest_update" and "suggest_confirm"), the pause/resume and music views,
    /// the stats and log windows. Also the popups the common layer loads
    /// by name, filled as the editor fills their prefabs (registered in Scenes).
    /// </summary>
    public static class LoaderScene
    {
        public static void Build()
        {
            GameObject loader = new GameObject("Loader");
            loader.AddComponent<LoaderRoot>();
            // The shell is kept through a level's Single load (Adventure, Pronunciation), as
            // Preserve on its root keeps it.
            loader.AddComponent<Preserve>();
            // Chooses the remote save strategy, which the start waits for.
            loader.AddComponent<PersistenceInit>();
            // The UI root that popups hang under, with the developer console and the views, under
            // the context view so that they register with LoaderContext.
            GameObject ui = Child(loader, "UI Root");
            ui.AddComponent<UIRoot>();
            GameObject console = Child(ui, "Console");
            console.AddComponent<ConsoleView>().input = console.AddComponent<UIInput>();

            LoadingView loading = Child(ui, "Loading").AddComponent<LoadingView>();
            GameObject screen = Child(loading.gameObject, "Screen");
            loading.fadeout = screen.AddComponent<TweenAlpha>();
            loading.fadeout.from = 1f;
            loading.fadeout.to = 0f;
            loading.progressBar = Child(screen, "Progress").AddComponent<UIProgressBar>();
            loading.label = Child(screen, "Items").AddComponent<UILabel>();
            loading.texture16x9 = Child(screen, "Background16x9").AddComponent<UITexture>();
            loading.textureFit = Child(screen, "BackgroundFit").AddComponent<UITexture>();
            loading.loadingHint = Child(screen, "Hint").AddComponent<UILabel>();
            loading.learnEnglishLabel = Child(screen, "LearnEnglish").AddComponent<UILabel>();

            VersionView version = Child(ui, "Version").AddComponent<VersionView>();
            version.label_version = Child(version.gameObject, "Version").AddComponent<UILabel>();
            version.label_date = Child(version.gameObject, "Date").AddComponent<UILabel>();
            version.label_commit = Child(version.gameObject, "Commit").AddComponent<UILabel>();

            ConnectionErrorView error = Child(ui, "ConnectionError").AddComponent<ConnectionErrorView>();
            error.connectionFailurePanel = Panel(error.gameObject, "Failure");
            error.retryButton = Button(error.connectionFailurePanel, "Retry", "connection_retry");
            error.forceUpdatePanel = Panel(error.gameObject, "Force");
            error.forceUpdateButton = Button(error.forceUpdatePanel, "Update", "force_update");
            error.suggestUpdatePanel = Panel(error.gameObject, "Suggest");
            error.suggestUpdateButton = Button(error.suggestUpdatePanel, "Update", "suggest_update");
            error.confirmButton = Button(error.suggestUpdatePanel, "Confirm", "suggest_confirm");

            Child(ui, "Resume").AddComponent<ResumeView>();
            // The menu music: a blank placeholder clip, looping, played on awake.
            GameObject music = Child(ui, "Music");
            AudioSource musicSource = music.AddComponent<AudioSource>();
            musicSource.volume = 1f;
            musicSource.clip = AudioClip.Create("Music", 44100, 1, 44100, false);
            musicSource.loop = true;
            music.AddComponent<MusicView>();

            StatsWindowView stats = Child(ui, "Stats").AddComponent<StatsWindowView>();
            stats.fps = Child(stats.gameObject, "FPS").AddComponent<UILabel>();

            GameObject log = Child(ui, "LogWindow");
            LogWindowHelper helper = log.AddComponent<LogWindowHelper>();
            GameObject scroll = Child(log, "Scroll");
            helper.scrollView = scroll.AddComponent<UIScrollView>();
            helper.label = Child(scroll, "Label").AddComponent<UILabel>();
            helper.scrollBar = Child(log, "ScrollBar").AddComponent<UIScrollBar>();
            helper.info = Toggle(log, "Info");
            helper.warning = Toggle(log, "Warning");
            helper.error = Toggle(log, "Error");
            log.AddComponent<LogWindowView>();
        }

        /// <summary>
        /// ErrorConfirmWindow (the retry popup of a failed download): its message and its button
        /// "error_retry".
        /// </summary>
        public static void FillErrorConfirmWindow(GameObject prefab)
        {
            if (prefab.GetComponent<ConfirmView>() == null)
            {
                Confirm(prefab.AddComponent<ConfirmView>());
            }
        }

        /// <summary>ErrorConfirmCancelWindow: as ErrorConfirmWindow, with its cancel button "error_cancel".</summary>
        public static void FillErrorConfirmCancelWindow(GameObject prefab)
        {
            if (prefab.GetComponent<ConfirmCancelView>() == null)
            {
                ConfirmCancelView view = prefab.AddComponent<ConfirmCancelView>();
                Confirm(view);
                view.exitButton = MenuButton(view.confirmButton.transform.parent.gameObject, "Cancel?tool=error_cancel");
                view.cancelLabel = Child(view.exitButton.gameObject, "Label").AddComponent<UILabel>();
            }
        }

        /// <summary>
        /// The subscribe popup (SubscribeCTA): the grid of subscription products, the product
        /// button prefab, and the button "subscribe_close" that closes it.
        /// </summary>
        public static void FillSubscribePopup(GameObject prefab)
        {
            if (prefab.GetComponent<SubscriptionGroupView>() != null)
            {
                return;
            }
            SubscriptionGroupView view = prefab.AddComponent<SubscriptionGroupView>();
            view.ProductGrid = Child(prefab, "Products").AddComponent<UIGrid>();
            GameObject product = Resources.Load("SubscribeProduct") as GameObject;
            product.AddComponent<UIButton>();
            product.AddComponent<BoxCollider>();
            product.AddComponent<CommandView>();
            product.AddComponent<ProductButtonShowSale>().saleStamp = Child(product, "Sale").transform;
            Child(product, "Label").AddComponent<UILabel>().gameObject.AddComponent<StringExpressionView>();
            Child(product.transform.Find("Sale").gameObject, "Percent").AddComponent<UILabel>().gameObject.AddComponent<StringExpressionView>();
            view.ProductButtonPrefab = product;
            MenuButton(prefab, "Close?tool=subscribe_close").gameObject.AddComponent<CommandView>();
        }

        /// <summary>
        /// The partner sign-in popup (Authentication): its user and password inputs and the submit
        /// button "auth_submit".
        /// </summary>
        public static void FillAuthentication(GameObject prefab)
        {
            if (prefab.GetComponent<MenuView>() != null)
            {
                return;
            }
            prefab.AddComponent<MenuView>();
            prefab.AddComponent<AuthView>();
            UIInput username = Child(prefab, "Username?tool=auth_username").AddComponent<UIInput>();
            username.gameObject.AddComponent<UIWidget>();
            UIInput password = Child(prefab, "Password?tool=auth_password").AddComponent<UIInput>();
            password.gameObject.AddComponent<UIWidget>();
            AuthSubmitView submit = MenuButton(prefab, "Submit?tool=auth_submit").gameObject.AddComponent<AuthSubmitView>();
            submit.username = username;
            submit.password = password;
        }

        /// <summary>The partner's subscribe popup (Subscribe_Enterprise_&lt;name&gt;): its button "enterprise_subscribe".</summary>
        public static void FillEnterpriseSubscribe(GameObject prefab)
        {
            if (prefab.GetComponent<MenuView>() == null)
            {
                prefab.AddComponent<MenuView>();
                MenuButton(prefab, "Subscribe?exech=subscribe_external&tool=enterprise_subscribe");
            }
        }

        /// <summary>
        /// The daily reminder prompt (SetDailyReminderPrompt): the hour (1-12), minute (0-59) and
        /// AM/PM pickers, and the button "reminder_set" that sets the time.
        /// </summary>
        public static void FillReminderPrompt(GameObject prefab)
        {
            if (prefab.GetComponent<SetDailyReminderView>() != null)
            {
                return;
            }
            SetDailyReminderView view = prefab.AddComponent<SetDailyReminderView>();
            view.TimeParent = Picker(prefab, "Hour", out view.hour);
            for (int h = 1; h <= 12; h++)
            {
                Child(view.TimeParent.gameObject, h.ToString());
            }
            view.MinuteParent = Picker(prefab, "Minute", out view.minute);
            for (int m = 0; m < 60; m++)
            {
                Child(view.MinuteParent.gameObject, m.ToString());
            }
            view.PeriodParent = Picker(prefab, "Period", out view.period);
            Child(view.PeriodParent.gameObject, "AM");
            Child(view.PeriodParent.gameObject, "PM");
            EventDelegate.Add(MenuButton(prefab, "Set?tool=reminder_set").onClick, view.SetTime);
        }

        /// <summary>
        /// The popup shown while there is not enough energy to play (WaitForEnergy): its button
        /// "energy_play" closes it, so that the adventure's confirmation comes back.
        /// </summary>
        public static void FillWaitForEnergy(GameObject prefab)
        {
            if (prefab.GetComponent<MenuView>() == null)
            {
                prefab.AddComponent<MenuView>();
                MenuButton(prefab, "Play?tool=energy_play").gameObject.AddComponent<CommandView>();
            }
        }

        /// <summary>
        /// The mailing-list popup (MailingListPopup): its email field "mailing_list_email", which
        /// sets runtime.player.email, and the button "mailing_list_submit", which runs mail_list;
        /// its view closes it once the address is on the list.
        /// </summary>
        public static void FillMailingListPopup(GameObject prefab)
        {
            if (prefab.GetComponent<MenuView>() != null)
            {
                return;
            }
            prefab.AddComponent<MenuView>();
            prefab.AddComponent<MailingListPopupView>();
            GameObject email = Child(prefab, "Email?tool=mailing_list_email");
            email.AddComponent<UIInput>();
            email.AddComponent<UIWidget>();
            email.AddComponent<InputView>().target = "runtime.player.email";
            MenuButton(prefab, "Submit?exec=mail_list newsletter&tool=mailing_list_submit");
        }

        /// <summary>A scrolled picker: its centring part, and the holder of its choices.</summary>
        private static Transform Picker(GameObject parent, string name, out UICenterOnChild center)
        {
            GameObject scroll = Child(parent, name);
            scroll.AddComponent<UIScrollView>();
            GameObject holder = Child(scroll, "Grid");
            center = holder.AddComponent<UICenterOnChild>();
            return holder.transform;
        }

        /// <summary>A message popup's message, and its button "error_retry" (under the holder that hideButton hides) with its label.</summary>
        private static void Confirm(ConfirmView view)
        {
            view.message = Child(view.gameObject, "Message").AddComponent<UILabel>();
            view.confirmButton = MenuButton(Child(view.gameObject, "Buttons"), "Ok?tool=error_retry");
            view.buttonLabel = Child(view.confirmButton.gameObject, "Label").AddComponent<UILabel>();
        }

        /// <summary>A menu's button, with the collider that takes its clicks and the widget its menu registers under its "tool=" name.</summary>
        private static UIButton MenuButton(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<BoxCollider>();
            go.AddComponent<UIWidget>();
            return go.AddComponent<UIButton>();
        }

        /// <summary>A panel's button, registered under its tool name when its panel is first shown.</summary>
        private static UIButton Button(GameObject parent, string name, string tool)
        {
            return MenuButton(parent, name + "?tool=" + tool);
        }

        /// <summary>A panel (a menu, which names its buttons' widgets), hidden until its view shows it.</summary>
        private static GameObject Panel(GameObject parent, string name)
        {
            GameObject panel = Child(parent, name);
            panel.SetActive(false);
            panel.AddComponent<MenuView>();
            return panel;
        }

        /// <summary>A log filter, on as the window starts.</summary>
        private static UIToggle Toggle(GameObject parent, string name)
        {
            UIToggle toggle = Child(parent, name).AddComponent<UIToggle>();
            toggle.value = true;
            return toggle;
        }

        private static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parent.transform;
            return go;
        }
    }
}
