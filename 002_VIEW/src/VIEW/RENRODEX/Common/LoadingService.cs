/*
 * Drives the loading screen's state and notifies views through the injected dispatcher. Show and
 * Hide are reference counted: the first Show makes the screen visible and logs an analytics
 * screen, and the matching last Hide hides it and reports every timing started by SetScreenName.
 * Progress comes from a token budget. The background can be set directly or downloaded through the
 * texture pool, and the downloaded textures are tracked until CleanupTextures releases them.
 * Property setters dispatch the change events declared in LoadingScreenEvents.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class LoadingService : ILoadingService
	{
		/// <summary>
		/// Counts outstanding Show calls; only the changes from 0 to 1 and from 1 to 0 alter
		/// visibility.
		/// </summary>
		private int showHide = 0;


		[Inject]
		public ITimingService timingService { get; set; }

		[Inject]
		public ITexturePoolService texturePoolService { get; set; }

		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		[Inject(AnalyticsServiceType.ALL)]
		public IAnalyticsService analytics { get; set; }

		/// <summary>
		/// Runs after injection, so the learn-English text chosen in the constructor is announced
		/// only now.
		/// </summary>
		[PostConstruct]
		public void PostConstruct ()
		{
			texturePoolService.dispatcher.AddListener ("DOWNLOAD_COMPLETE", OnDownloadComplete);

			dispatcher.Dispatch (LoadingScreenEvents.LEARN_ENGLISH_CHANGED);
		}

		public void Show ()
		{
			showHide++;

			if (showHide == 1) {
				visible = true;
				dispatcher.Dispatch (LoadingScreenEvents.VISIBILITY_CHANGED);

				// Uses the name set by SetScreenName before this first Show, or "loading".
				analytics.LogScreen ("L_" + name);
			}
		}


		public void Hide ()
		{
			showHide--;

			if (showHide == 0) {
				visible = false;
				FinishTimings ();
				dispatcher.Dispatch (LoadingScreenEvents.VISIBILITY_CHANGED);
			}

			// An extra Hide drops the count to -1; the count is clamped back to 0 without
			// dispatching.
			if (showHide < 0)
				showHide = 0;
		}

		public bool visible { get; private set; }

		private HashSet<string> stringDisplay = new HashSet<string> ();

		private int currentTokens = 0;
		private int totalTokens = 0;

		public void Clear ()
		{
			foreach (var a in progressParts)
				if (a.Value < 1f)
					timingService.Stop (a.Key);
			progressParts.Clear ();
			wwws.Clear ();
			asyncOperations.Clear ();
			stringDisplay.Clear ();
			currentTokens = 0;
			totalTokens = 0;
		}

		/// <summary>
		/// Only the first allocation after Clear counts; later calls are ignored until Clear resets
		/// totalTokens.
		/// </summary>
		public void AllocateTokens (int tokens)
		{
			if (totalTokens == 0)
				totalTokens = tokens;
		}

		public void FreeToken (int tokens)
		{
			currentTokens += tokens;
			if (currentTokens > totalTokens)
				currentTokens = totalTokens;
		}

		public static void FreeTokenS (int tokens)
		{
			if (instance != null)
				instance.FreeToken (tokens);
		}

		/// <summary>
		/// The +1 keeps a visible screen short of complete: 9 of 9 tokens gives 0.9, and no
		/// allocation gives 0.
		/// </summary>
		public float Progress ()
		{
			if (!visible)
				return 1;
			return currentTokens / ((float)totalTokens + 1);
		}

		public Texture background {
			get {
				return _background;
			}
			set {
				_background = value;
				dispatcher.Dispatch (LoadingScreenEvents.BACKGROUND_CHANGED);
			}
		}

		public Texture defaultBackground {
			get {
				return _defaultBackground;
			}
			set {
				_defaultBackground = value;
			}
		}

		public string hint {
			get {
				return _hint;
			}
			set {
				_hint = value;
				dispatcher.Dispatch (LoadingScreenEvents.HINT_CHANGED);
			}
		}

		/// <summary>
		/// The setter takes a SystemLanguage name such as "French" as the lookup key, not the
		/// display text.
		/// </summary>
		public string learnEnglish {
			get {
				if (string.IsNullOrEmpty (_learnEnglish))
					return "Learn English";
				return _learnEnglish;
			}
			set {
				SetLearnEnglish (value);
				dispatcher.Dispatch (LoadingScreenEvents.LEARN_ENGLISH_CHANGED);
			}
		}

		private Dictionary<string, float> progressParts = new Dictionary<string, float> ();

		private Dictionary<string, WWW> wwws = new Dictionary<string, WWW> ();

		private Dictionary<string, UnityEngine.AsyncOperation> asyncOperations = new Dictionary<string, AsyncOperation> ();

		private static LoadingService instance;

		private Texture _background;
		private Texture _defaultBackground;
		private string _hint;

		private Dictionary<string, string> learnEnglishDict = new Dictionary<string, string> ();
		private string _learnEnglish;

		private HashSet<string> downloads = new HashSet<string> ();
		private HashSet<Texture> images = new HashSet<Texture> ();

		/// <summary>
		/// Calls SetLearnEnglish directly instead of the property because the dispatcher is not yet
		/// injected during construction.
		/// </summary>
		public LoadingService ()
		{
			visible = false;

			learnEnglishDict.Add (SystemLanguage.Arabic.ToString (), ArabicSupport.ArabicFixer.Fix ("اللغة العربية", false, false));
			learnEnglishDict.Add (SystemLanguage.ChineseSimplified.ToString (), "学习英语");
			learnEnglishDict.Add (SystemLanguage.Chinese.ToString (), "学习英语");
			learnEnglishDict.Add (SystemLanguage.ChineseTraditional.ToString (), "學習英語");
			learnEnglishDict.Add (SystemLanguage.French.ToString (), "Apprendre l’anglais");
			learnEnglishDict.Add (SystemLanguage.German.ToString (), "Englisch lernen");
			learnEnglishDict.Add (SystemLanguage.Italian.ToString (), "Impara l'inglese");
			learnEnglishDict.Add (SystemLanguage.Japanese.ToString (), "英語を学ぶ");
			learnEnglishDict.Add (SystemLanguage.Korean.ToString (), "영어 배우기");
			learnEnglishDict.Add (SystemLanguage.Portuguese.ToString (), "Aprenda inglês");
			learnEnglishDict.Add (SystemLanguage.Russian.ToString (), "Изучайте английский язык");
			learnEnglishDict.Add (SystemLanguage.Spanish.ToString (), "Aprende inglés");
			learnEnglishDict.Add (SystemLanguage.Turkish.ToString (), "İngilizce Öğrenin");
			learnEnglishDict.Add (SystemLanguage.Vietnamese.ToString (), "Học Tiếng Anh");
			learnEnglishDict.Add (SystemLanguage.English.ToString (), "Learn English");
			SetLearnEnglish(Application.systemLanguage.ToString ());
		}

		/// <summary>
		/// A null or empty argument falls back to the device language; an untranslated language
		/// logs a warning and gets the English text.
		/// </summary>
		public void SetLearnEnglish (string language)
		{
			string lang = language;
			if (string.IsNullOrEmpty (lang))
				lang = Application.systemLanguage.ToString ();

			if (learnEnglishDict == null) {
				Debug.LogWarning ("No content for \"Learn English\" at all -- dictionary null");
				_learnEnglish = "Learn English";
			} else if (!learnEnglishDict.ContainsKey (lang)) {
				Debug.LogWarning ("\"Learn English\" not translated for " + lang);
				_learnEnglish = "Learn English";
			} else
				_learnEnglish = learnEnglishDict [lang];
		}

		public bool fitScreen { get; set; }

		public float LongLoadThreshold { get; set; }

		/// <summary>
		/// Only warns when the screen is hidden; the background is still set.
		/// </summary>
		public void SetBackground (Texture texture)
		{
			if (!visible)
				Debug.LogWarning ("Cannot set the background when screen is not visible");
			background = texture;
		}

		/// <summary>
		/// Records the url so OnDownloadComplete accepts only results it requested.
		/// </summary>
		public void SetBackground (string url)
		{
			if (!visible) {
				Debug.LogWarning ("IGNORED!!!! Setting the background url when the loading screen is not open.");
				return;
			}

			downloads.Add (url);

			texturePoolService.RequestRelativePath (url, OperationImportance.NOT_NECESSARY_IMMEDIATE);
		}

		/// <summary>
		/// A failed download still removes its url from downloads and leaves the background
		/// unchanged.
		/// </summary>
		void OnDownloadComplete (IEvent evt)
		{
			var result = evt.data as TextureResult;

			if (result != null && downloads.Contains (result.url)) {
				downloads.Remove (result.url);

				if (result.texture == null) {
					Debug.LogError ("Could not download icon");
					return;
				}

				var texture = result.texture;
				images.Add (texture);
				background = texture;
			}
		}

		/// <summary>
		/// Refused while the screen is visible. Restoring defaultBackground dispatches
		/// BACKGROUND_CHANGED before the textures and pending urls are released.
		/// </summary>
		public void CleanupTextures ()
		{
			if (visible) {
				Debug.LogWarning ("Can't cleanup textures while loading screen is visible.");
				return;
			}
			background = defaultBackground;
			foreach (var t in images)
				texturePoolService.Release (t);
			foreach (var url in downloads)
				texturePoolService.Release (url);
			images.Clear ();
			downloads.Clear ();

			fitScreen = false;
		}

		private string name = "loading";
		private HashSet<string> timings = new HashSet<string> ();
		/// <summary>
		/// Starts a timer the first time a name is seen; later calls only change the name used by
		/// Show.
		/// </summary>
		public void SetScreenName (string _name)
		{
			name = _name;
			if (!timings.Contains (name)) {
				timingService.Start (name);
				timings.Add (name);
			}
		}

		/// <summary>
		/// Called on the final Hide. Elapsed seconds are logged as milliseconds, so 2.5 becomes
		/// 2500, and zero results are skipped.
		/// </summary>
		void FinishTimings ()
		{
			name = "loading";
			foreach (var t in timings) {
				timingService.Stop (t);
				double time = timingService.GetElapsedTime (t);
				if (time > 0)
					analytics.LogTiming ("LOADING", (long)(time * 1000), "LOADING_SCREEN", t);
			}
			timings.Clear ();
		}
	}
}
