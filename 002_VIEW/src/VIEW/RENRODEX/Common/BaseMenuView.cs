/*
 * BaseMenuView is the base View for NGUI menus. init gathers in and out tweens from
 * TweenContainers, then scans child object names for query-style parameters (tool=, visible=,
 * menu=, exec=, execf=, exech=, event=, text=, var=) and registers widgets, bindings, the menu
 * itself and command buttons from them. Show tweens in. Hide and Close wait until every started
 * out tween reports finished before running their callbacks, and Close then destroys the object.
 * DownloadImage groups texture requests by url through the texture pool service and listens for
 * DOWNLOAD_COMPLETE until no url is pending; OnDestroy releases textures, widgets and the menu
 * registration.
 */
namespace VIEW.RENRODEX.Common {

    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;
    using UnityEngine;
    using VIEW.RENRODEX.Common.Views;
    using strange.extensions.mediation.impl;
    using strange.extensions.dispatcher.api;
    using strange.extensions.dispatcher.eventdispatcher.api;
    using strange.extensions.dispatcher.eventdispatcher.impl;
    using VIEW.RENRODEX.Common.Model;
    using VIEW.RENRODEX.Jug.Common;
    using VIEW.RENRODEX.Tutorial;

    /// <summary>
    /// Before init runs, the tween lists are null, so Hide and Close skip tweening and
    /// CheckTweenOutComplete runs their callback at once; AddTweenContainer needs init to have run
    /// because it adds to those lists.
    /// </summary>
    public class BaseMenuView : View, ILocalModel {

        /// <summary>
        /// Carries the events named by event= buttons; RegisterButtons dispatches them here.
        /// </summary>
        public IEventDispatcher dispatcher = new EventDispatcher();

        public TweenContainer[] tweens;
        private List<UITweener> tweensIn;
        private List<UITweener> tweensOut;
        /// <summary>
        /// Out tweens started by the current TweenOut that have not yet reported finished; the out
        /// callback runs when this set is empty.
        /// </summary>
        private HashSet<UITweener> remainingTweens;
        /// <summary>
        /// Callback of the most recent TweenOut; each TweenOut call replaces it.
        /// </summary>
        private EventDelegate.Callback onTweenOutFinished;
        /// <summary>
        /// Multicast close callbacks; AfterClose runs them once and then clears them.
        /// </summary>
        private EventDelegate.Callback onFinalClose;

        /// <summary>
        /// Value of the menu= parameter in this object's name; it stays null when there is none,
        /// and ReleaseSelf then skips menuService.
        /// </summary>
        private string myId;

        /// <summary>
        /// When a subclass sets these, CloseMe, HideMe and ShowMe call them instead of the default
        /// Close, Hide and Show.
        /// </summary>
        protected EventDelegate.Callback closeMeCallback;
        protected EventDelegate.Callback hideMeCallback;
        protected EventDelegate.Callback showMeCallback;

        /// <summary>
        /// Starts true, so the first Hide or Close tweens out even if Show never ran; SetVisible
        /// sets it, and Hide and Close clear it.
        /// </summary>
        private bool inFocus = true;

        [Inject]
        public IDownloadService downloadService { get; set; }

        [Inject]
        public ITexturePoolService texturePoolService { get; set; }

        [Inject]
        public IWidgetService widgetService { get; set; }

        [Inject]
        public ITutorialService tutorialService { get; set; }

        [Inject]
        public IMenuService menuService { get; set; }

        [Inject]
        public IConfigDataService configDataService { get; set; }

        [Inject]
        public IConsoleService consoleService { get; set; }

        /// <summary>
        /// Maps a url to every UITexture waiting for it; an entry is removed when its result
        /// arrives, and an empty map ends listening.
        /// </summary>
        private Dictionary<String, List<UITexture>> textureMap = new Dictionary<String, List<UITexture>>();
        /// <summary>
        /// Textures received so far; they are handed back to the pool on destroy.
        /// </summary>
        private List<Texture> downloadedIcons = new List<Texture>();
        /// <summary>
        /// True while the DOWNLOAD_COMPLETE listener is attached, so the listener is added only
        /// once.
        /// </summary>
        protected bool downloadingIcons { get; private set; }

        [HideInInspector]
        public bool ShowOnInit {
            get;
            set;
        }

        /// <summary>
        /// CommandView reads this to choose Close (destroy) or Hide after a command.
        /// </summary>
        [HideInInspector]
        public bool CloseOnExit {
            get;
            set;
        }

        private List<Binding> bindings = new List<Binding>();
        /// <summary>
        /// Title to widget for each entry given to widgetService, so ReleaseWidgets removes exactly
        /// these.
        /// </summary>
        private Dictionary<string, UIWidget> myWidgets = new Dictionary<string, UIWidget>();

        /// <summary>
        /// Steps run in this order: tweens are collected, then widgets, self, buttons and labels
        /// are registered from names, and finally Show runs if ShowOnInit is set; Show calls
        /// LoadLabelText a second time.
        /// </summary>
        public virtual void init() {
            this.remainingTweens = new HashSet<UITweener>();
            this.tweensIn = new List<UITweener>();
            this.tweensOut = new List<UITweener>();
            if (tweens != null) {
                foreach (TweenContainer tc in tweens) {
                    AddTweenContainer(tc);
                }
            }
            RegisterWidgets();
            RegisterSelf();
            RegisterButtons();
			LoadLabelText();
            if (ShowOnInit) {
                Show();
            }
        }

        public virtual void Update() {
            // override me
        }

        public virtual void SetParams(System.Object parameters){}

        /// <summary>
        /// Null containers are ignored. Null rows are logged and skipped. Each out tween gets
        /// OnTweenOutComplete added to its onFinished so TweenOut can count completions.
        /// </summary>
        public void AddTweenContainer(TweenContainer container) {
            if (container == null) {
                return;
            }

            if (container.tweensIn != null) {
                foreach (UITweener tween in container.tweensIn) {
                    if (tween != null) {
                        tweensIn.Add(tween);
                    } else {
                        Debug.LogError("You have an empty row in tweensIn on: " + container.gameObject.name);
                    }
                }
            }
            if (container.tweensOut != null) {
                foreach (UITweener tween in container.tweensOut) {
                    if (tween != null) {
                        EventDelegate.Add(tween.onFinished, this.OnTweenOutComplete);
                        tweensOut.Add(tween);
                    } else {
                        Debug.LogError("You have an empty row in tweensOut on: " + container.gameObject.name);
                    }
                }
            }
        }

        /// <summary>
        /// Children are activated first so the in tweens run on active objects. StartTweensIn
        /// disables the out tweens and clears remainingTweens, so a Hide or Close still tweening
        /// out is dropped without its callback.
        /// </summary>
        public void Show() {
            this.SetVisible(true);
            this.LoadLabelText();
            this.StartTweensIn();
        }

        /// <summary>
        /// Toggles each direct child rather than this object, so this component keeps running while
        /// hidden; the collider on this object follows as well.
        /// </summary>
        public void SetVisible(bool visible) {
            inFocus = visible;
            foreach (Transform child in this.transform) {
                NGUITools.SetActive(child.gameObject, visible);
            }
            Collider collider = this.GetComponent<Collider>();
            if (collider != null) {
                collider.enabled = visible;
            }
        }

        private void StartTweensIn() {
            StopTweensOut();
            if (this.tweensIn != null) {
                foreach (UITweener tween in tweensIn) {
                    if (tween == null) {
                        continue;
                    }
                    // Resetting before enabling makes each in tween replay from its start values.
                    tween.ResetToBeginning();
                    tween.enabled = true;
                }
            }
        }

        private void StopTweensOut() {
            if (this.tweensOut != null) {
                foreach (UITweener tween in tweensOut) {
                    if (tween == null) {
                        continue;
                    }
                    tween.enabled = false;
                }
                // Clearing restarts completion counting for the next TweenOut.
                remainingTweens.Clear();
            }
        }

        /// <summary>
        /// Starts every out tween whose object is active in the hierarchy and counts it in
        /// remainingTweens, then checks at once. If nothing started, the callback runs
        /// synchronously; with two active tweens it runs after the second onFinished.
        /// </summary>
        protected void TweenOut(EventDelegate.Callback callback) {
            onTweenOutFinished = callback;
            if (this.tweensOut != null) {
                foreach (UITweener tween in tweensOut) {
                    if (tween == null) {
                        continue;
                    }
                    // A tween on an inactive object would never finish and would block the
                    // callback, so it is not counted.
                    if (!tween.gameObject.activeInHierarchy) {
                        continue;
                    }
                    tween.ResetToBeginning();
                    tween.enabled = true;
                    if (!remainingTweens.Contains(tween)) {
                        remainingTweens.Add(tween);
                    } else {
                        Debug.LogError("The same tween is reported twice in tweensOut");
                    }
                }
            }
            CheckTweenOutComplete();
        }

        /// <summary>
        /// UITweener.current is the tween now raising onFinished. A tween that is not in the set is
        /// logged, and the check still runs, so the callback runs on each completion that leaves
        /// the set empty.
        /// </summary>
        private void OnTweenOutComplete() {
            UITweener t = UITweener.current;
            if (remainingTweens.Contains(t)) {
                remainingTweens.Remove(t);
            } else {
                Debug.LogError("Tweens are incorrectly configured. Most likely, there are multiple BaseMenuViews pointing to " +
                    "the same TweenContainer. TweenContainers should only be referenced by one BaseMenuView. To fix, remove the " +
                    "reference to the TweenContainer, or remove the other BaseMenuView. This Menu is: " + base.gameObject.name);
            }
            CheckTweenOutComplete();
        }

        private void CheckTweenOutComplete() {
            if (remainingTweens == null || remainingTweens.Count == 0) {
                if (onTweenOutFinished != null) {
                    onTweenOutFinished();
                }
            }
        }

        /// <summary>
        /// Callbacks accumulate and run together once, in AfterClose, just before the object is
        /// destroyed.
        /// </summary>
        public void AddCloseCallback(EventDelegate.Callback callback) {
            if (onFinalClose == null) {
                onFinalClose = callback;
            } else {
                onFinalClose += callback;
            }
        }

        /// <summary>
        /// A visible menu tweens out before AfterClose; a hidden one goes to AfterClose at once.
        /// </summary>
        public void Close() {
            if (inFocus) {
                TweenOut(AfterClose);
            } else {
                AfterClose();
            }
            inFocus = false;
        }

        /// <summary>
        /// Callbacks run before Destroy, and Destroy triggers OnDestroy cleanup. Clearing them
        /// keeps a second call from repeating them.
        /// </summary>
        private void AfterClose() {
            if (this.onFinalClose != null) {
                onFinalClose();
                onFinalClose = null;
            }
            Destroy(base.gameObject);
        }

        public virtual void Hide() {
            this.Hide(null);
        }

        /// <summary>
        /// AfterHide and the caller's callback are joined into one delegate, so both run after the
        /// out tweens finish, AfterHide first. When the menu is already out of focus, only the
        /// caller's callback runs.
        /// </summary>
        public void Hide(EventDelegate.Callback callback) {
            EventDelegate.Callback localCallback = this.AfterHide;
            if (callback != null) {
                localCallback += callback;
            }
            if (inFocus) {
                TweenOut(localCallback);
            } else if (callback != null) {
                callback();
            }
            inFocus = false;
        }

        private void AfterHide() {
            this.SetVisible(false);
        }

        public bool Showing {
            get {
                return inFocus;
            }
        }

        /// <summary>
        /// A url or texture that is empty or null is logged and ignored. Textures asking for the
        /// same url share one list and receive the same result. Each call sends a request with
        /// NOT_NECESSARY importance, even when that url is already pending.
        /// </summary>
        public void DownloadImage(string url, UITexture texture) {
            if (String.IsNullOrEmpty(url)) {
                Debug.LogError("No url provided");
                return;
            }
            if (texture == null) {
                Debug.LogError("No texture provided");
                return;
            }
            // Without an injected pool service the request is silently dropped.
            if (this.texturePoolService == null) {
                return;
            }
            if (!downloadingIcons) {
                downloadingIcons = true;
                this.texturePoolService.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
            }
            if (!textureMap.ContainsKey(url)) {
                textureMap.Add(url, new List<UITexture>());
            }
            List<UITexture> map = textureMap[url];
            map.Add(texture);
            this.texturePoolService.RequestRelativePath(url, OperationImportance.NOT_NECESSARY);
        }

        /// <summary>
        /// Results for urls this view never asked for are ignored, because the pool's dispatcher
        /// may carry other views' downloads. The entry is removed before the texture is applied,
        /// and a null texture is logged but still counts as finished for Finish.
        /// </summary>
        private void OnDownloadComplete(IEvent evt) {
            TextureResult tr = evt.data as TextureResult;
            if (tr != null) {
                if (textureMap.ContainsKey(tr.url)) {
                    List<UITexture> uitexList = textureMap[tr.url];
                    textureMap.Remove(tr.url);
                    if (tr.texture == null) {
                        Debug.LogError("Could not download icon");
                        Finish();
                        return;
                    }
                    Texture rtex = tr.texture;
                    downloadedIcons.Add(rtex);
                    foreach(UITexture uitex in uitexList) {
                        uitex.mainTexture = rtex;
                        uitex.SetDirty();
                    }
                    Finish();
                }
            }
        }

        /// <summary>
        /// Listening stops only once every requested url has had a result.
        /// </summary>
        private void Finish() {
            if (textureMap.Count == 0) {
                AllDownloadsComplete();
            }
        }

        private void AllDownloadsComplete() {
            downloadingIcons = false;
            this.texturePoolService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
        }

        public void CloseMe() {
            if (closeMeCallback != null) {
                closeMeCallback();
            } else {
                Close();
            }
        }

        public void HideMe() {
            if (hideMeCallback != null) {
                hideMeCallback();
            } else {
                Hide();
            }
        }

        public void ShowMe() {
            if (showMeCallback != null) {
                showMeCallback();
            } else {
                Show();
            }
        }

        /// <summary>
        /// The listener is detached first. Then textures, both those received and those still
        /// pending by url, go back to the pool, and the widget and menu registrations are removed
        /// before base cleanup.
        /// </summary>
        protected override void OnDestroy() {
            if (downloadingIcons) {
                AllDownloadsComplete();
            }
            ReleaseDownloadedIcons();
            ReleaseWidgets();
            ReleaseSelf();
            base.OnDestroy();
        }

        #region Binding

        /// <summary>
        /// ILocalModel lookup used by Binding through TempGlobalModel; the default has no local
        /// values, and subclasses override it to supply them.
        /// </summary>
        public virtual string GetValue(string id) {
            return TempGlobalModel.NO_VALUE;
        }

        /// <summary>
        /// Inactive children are included. A name like "Title?text=welcome" gets a StringView,
        /// which reads its own text parameter in Start. "Max?var=config.limit" sets the label text
        /// from configDataService.Get("limit"). Any other var= value becomes a Binding that is
        /// updated once right away.
        /// </summary>
        protected void LoadLabelText() {
            UILabel[] labels = GetComponentsInChildren<UILabel>(true);
            foreach (UILabel label in labels) {
                string name = label.name;

                // strings
                Regex rx = new Regex("\\?.*?text=(.*?)(&|$)");
                Match m = rx.Match(name);
                if (m.Success) {
                    StringView sv = label.gameObject.GetComponent<StringView>();
                    if (sv == null) {
                        label.gameObject.AddComponent<StringView>(); // associate for when the menus load
                    }
                }

                // values
                rx = new Regex("\\?.*?var=(.*?)(&|$)");
                m = rx.Match(name);
                if (m.Success) {
                    string idstr = m.Groups[1].Value;

                    // IndexOf returning 0 means the id starts with the config. prefix.
                    if (idstr.IndexOf("config.") == 0) {
                        label.text = this.configDataService.Get(idstr.Substring("config.".Length));
                    } else {
                        Binding b = new Binding(label, idstr, this);
                        if (b.isValid()) {
                            bindings.Add(b);
                            b.update();
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Earlier registrations are released first, so calling this again does not leave stale
        /// entries in widgetService. tool= registers the widget under that title; when two widgets
        /// share a title, the later one replaces the first in myWidgets. visible= creates a
        /// visibility Binding.
        /// </summary>
        protected void RegisterWidgets() {
            ReleaseWidgets();
            UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
            foreach (UIWidget widget in widgets) {
                string name = widget.name;

                // title
                Regex rx = new Regex("\\?.*?tool=(.*?)(&|$)");
                Match m = rx.Match(name);
                if (m.Success) {
                    string title = m.Groups[1].Value;

                    widgetService.Add(title, widget);
                    myWidgets[title] = widget;
                }

                // visibility
                rx = new Regex("\\?.*?visible=(.*?)(&|$)");
                m = rx.Match(name);
                if (m.Success) {
                    string idstr = m.Groups[1].Value;
                    Binding b = new Binding(widget, idstr, this, true);
                    if (b.isValid()) {
                        bindings.Add(b);
                        b.update();
                    }
                }
            }
        }

        /// <summary>
        /// The menu= value registers this view with menuService under that id; ReleaseSelf removes
        /// it on destroy.
        /// </summary>
        private void RegisterSelf() {
            string name = this.gameObject.name;

            Regex rx = new Regex("\\?.*?menu=(.*?)(&|$)");
            Match m = rx.Match(name);
            if (m.Success) {
                myId = m.Groups[1].Value;

                menuService.Add(myId, this);
            }
        }

        /// <summary>
        /// Buttons carrying exec=, execf= or exech= get a CommandView, which reads the parameter
        /// itself. The event pattern needs event= directly after "?": "Btn?event=open" matches,
        /// while "Btn?a=1&amp;event=open" does not.
        /// </summary>
        protected void RegisterButtons() {
            UIButton[] buttons = GetComponentsInChildren<UIButton>(true);
            foreach (UIButton button in buttons) {
                bool matched;
                RegisterButton(button, "\\?.*?exec=(.*?)(&|$)", out matched);
                RegisterButton(button, "\\?.*?execf=(.*?)(&|$)", out matched);
                RegisterButton(button, "\\?.*?exech=(.*?)(&|$)", out matched);

                // events
                Regex rx = new Regex("\\?event=(.*?)(&|$)");
                Match m = rx.Match(button.name);
                if (m.Success) {
                    string evt = m.Groups[1].Value;

                    // Set replaces the button's existing onClick delegates; each lambda captures
                    // its own evt string.
                    EventDelegate.Set(button.onClick, () => {
                        dispatcher.Dispatch(evt);
                    });
                }
            }
        }

        /// <summary>
        /// Adds a CommandView only when none is on the button yet, and reports the matched value
        /// through the return value and matched.
        /// </summary>
        private string RegisterButton(UIButton button, string expression, out bool matched) {
            string name = button.name;

            Regex rx = new Regex(expression);
            Match m = rx.Match(name);
            if (m.Success) {
                string method = m.Groups[1].Value;
                CommandView commandView = button.gameObject.GetComponent<CommandView>();
                if (commandView == null) {
                    button.gameObject.AddComponent<CommandView>(); // associate for when the menus load
                }
                matched = true;
                return method;
            }
            matched = false;
            return null;
        }

        private void ReleaseDownloadedIcons() {
            foreach (Texture texture in downloadedIcons) {
                this.texturePoolService.Release(texture);
            }
            // Pending downloads have no texture object yet, so they are released by url.
            foreach(KeyValuePair<string, List<UITexture>> kvp in textureMap) {
                this.texturePoolService.Release(kvp.Key);
            }
            downloadedIcons.Clear();
        }

        private void ReleaseWidgets() {
            foreach (KeyValuePair<string, UIWidget> kvp in myWidgets) {
                widgetService.Remove(kvp.Key, kvp.Value);
            }
            myWidgets.Clear();
        }

        private void ReleaseSelf() {
            if (myId != null) {
                menuService.Remove(myId);
            }
        }

        #endregion
    }

    /// <summary>
    /// Ties one id to either a label's text or a widget's visibility, and resolves the value
    /// through TempGlobalModel.main with the owning view as the local model.
    /// </summary>
    public class Binding {
        public UILabel label;
        public UIWidget widget;

        public string id;
        public ILocalModel local;

        public bool isVisibleBinding;

        public Binding(UILabel label_, string id_, ILocalModel local_) {
            label = label_;
            id = id_;
            local = local_;
            isVisibleBinding = false;
        }

        public Binding(UIWidget widget_, string id_, ILocalModel local_, bool visible) {
            widget = widget_;
            id = id_;
            local = local_;
            isVisibleBinding = visible;
        }

        /// <summary>
        /// For a visibility binding, only the resolved value "1" shows the widget; any other value
        /// hides it. The game object is activated through NGUITools and directly, and the widget is
        /// enabled or disabled to match.
        /// </summary>
        public void update() {
            if (label != null) {
                label.text = TempGlobalModel.main.resolve(id, local);
            }
            if (isVisibleBinding) {
                bool visible = TempGlobalModel.main.resolve(id, local) == "1" ? true : false;
                NGUITools.SetActive(widget.gameObject, visible);
                widget.gameObject.SetActive(visible);
                widget.enabled = visible;
            }
        }

        public bool isValid() {
            return TempGlobalModel.main.isValid(id, local);
        }
    }

    /// <summary>
    /// Formats a Color as bracketed hex through Color32, which clamps and scales each channel: (1,
    /// 0, 0.2) gives "[FF0033]". Alpha is left out.
    /// </summary>
    public static class ColorHexX {
        public static string ToHexString(this Color color) {
            Color32 c = (Color32)color;
            return "[" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + "]";
        }
    }
}
