/*
 * Drives the confirm screen shown before an activity is played. SetParams must run before init,
 * because init reads the activity for colours, strings, images and vocabulary. init wires the
 * buttons, fills the labels, starts the image downloads and then fades the background image in.
 * Update counts down any replay timer and advances the fade. Button presses go out as string
 * events on the dispatcher, and ActivityState supplies completion, stars and times.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapConfirmView : BaseMenuView
	{
		/// <summary>
		/// Event names that the click handlers below send on the view's dispatcher.
		/// </summary>
		public static readonly string PLAY = "PLAY";
		public static readonly string EXIT = "EXIT";
		public static readonly string PLAY_SPEED_MOD = "PLAY_SPEED_MOD";
		public static readonly string PLAY_ACCURACY_MOD = "PLAY_ACCURACY_MOD";
		public static readonly string PLAY_DUAL_MOD = "PLAY_DUAL_MOD";


		[Inject]
		public IConfigDataService configService { get; set; }

		public UIButton exitButton;
		public UIButton playButton;
		public UILabel description;
		public UILabel title;
		public UILabel progress;
		public GameObject progressDisplay;
		public UITexture icon;
		public UISprite background;
		public UITexture backgroundImage;
		public UIButton facebookReplay;
		public UIButton purchaseReplay;
		public UILabel replayClock;
		public GameObject TimeoutDisplay;
		public GameObject Mods;
		public UIButton SpeedMod;
		public UISprite speedModFacebookCornerSprite;
		public UISprite accuracyModFacebookCornerSprite;
		public UISprite dualModFacebookCornerSprite;
		public UIButton AccuracyMod;
		public UIButton dualMod;
		public UIButton replayButton;
		public GameObject mainPanel;
		public UIPanel vocabPanel;
		public GameObject vocabBox;
		public GameObject vocabLabel;
		public UIGrid vocabGrid;
		public UISprite accStar1;
		public UISprite accStar2;
		public UISprite accStar3;
		public UISprite speedStar1;
		public UISprite speedStar2;
		public UISprite speedStar3;
		public UISprite dualTrophy1;
		public UISprite dualTrophy2;
		public UISprite dualTrophy3;
		public UILabel accPercentage;
		public UILabel speedResult;
		public UILabel previousUnplayedWarning;
		public UILabel grammarConcept;
		public GameObject grammarConceptParent;
		public GameObject connectionWarning;

		public int cost = 0;
		public float fadeTime = 0.3f; 
		/// <summary>
		/// Frames to wait after downloads finish before the fade begins.
		/// </summary>
		private int fadeDelayFrames = 2;
		public Dictionary<string, bool> modInvitedGatedByType = new Dictionary<string, bool>();

		ActivityVO _activity;
		public ActivityVO activity{set{_activity = value;}get{return _activity;}}
		ActivityState _activityState;
		public ActivityState activityState {set{_activityState = value;}get{return _activityState;}}
		bool _previous_played;
		public bool previous_played{set{_previous_played = value;}get{return _previous_played;}}
		float fadeTimer;
		bool bgDownloadStarted;
		

		public override void SetParams(object p)
		{
			// Non-MapConfirmParams input gives null here, and the next line then throws.
			MapConfirmParams param = p as MapConfirmParams;
			activity = param.activity;
			previous_played = param.previous_played;
			_activityState = new ActivityState(activity);

			// set the parent for the sub-elements
			GameObject parent = gameObject;
			// Data-provider key paths for this activity, each ending in the activity id, handed to
			// the child elements through their parent.
			Dictionary<string, string> keys = new Dictionary<string, string> ();
			keys.Add("sheet", "sheet.activities." + activity.id);
			keys.Add("state", "state.activities." + activity.id);
			keys.Add("progress", "progress.activities." + activity.id);
			keys.Add("runtime", "runtime.activities." + activity.id);
			VIEW.RENRODEX.Common.Views.Util.SetDataProviderParent(parent, keys);
		}
		
		public override void init ()
		{
			// exitButton alone is subscribed without a null check, so it must be assigned.
			EventDelegate.Add(exitButton.onClick, OnExit);
			if(playButton != null){
				EventDelegate.Add(playButton.onClick, OnPlay);
			}

			if(SpeedMod != null){
				EventDelegate.Add(SpeedMod.onClick, OnPlaySpeed);
			}
			if(AccuracyMod != null){
				EventDelegate.Add(AccuracyMod.onClick, OnPlayAccuracy);
			}
			if(dualMod != null){
				EventDelegate.Add(dualMod.onClick, OnPlayDual);
			}
			if(replayButton != null){
				EventDelegate.Add(replayButton.onClick, OnPlay);
			}
			if(purchaseReplay != null){
				EventDelegate.Add(purchaseReplay.onClick, OnClearTimer);
			}
			// Runs after the handlers are subscribed and before any activity data is written into
			// the labels.
			base.init();
			if(background != null){
				background.color = activity.backgroundColor;
			}
			description.text = Globals.Instance.Get<string>("sheet.strings."+activity.description+".text");
			title.text = LanguageService.Instance.HandleText(Globals.Instance.Get<string>("sheet.strings."+activity.name+".text"), title, -1, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
			if(grammarConcept != null)
			{
				grammarConcept.text = Globals.Instance.Get<string>("sheet.strings."+activity.grammarConcept+".text");
			}
			if(icon != null && !string.IsNullOrEmpty(activity.iconURL) && configService.GetBool("use_activity_icon_for_screens"))
			{
				DownloadImage(activity.iconURL, icon);
			}
			if(!string.IsNullOrEmpty(activity.loadingImage))
			{
				DownloadImage(activity.loadingImage, backgroundImage);
			}
			// Set whether or not a download began, so Update's fade is gated only by the base
			// view's downloadingIcons flag.
			bgDownloadStarted = true;
			if(activity.totalQuests == 0)
			{
				NGUITools.SetActive(progressDisplay, false);
			}

			SetVocab (activity.words_learned);


			if(!previous_played){
				Debug.LogWarning("Player is trying to enter a level before playing the previous one");
			}
			if(connectionWarning != null){
				// Shown for any connection other than local-area network, including no connection.
				connectionWarning.SetActive(Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork);
			}
			UpdateUI();
			Show();

			// Starts at full fade; Update lowers it to 0 over fadeTime.
			SetBGFade(1);
		}

		private void UpdateText(){
		}

		public override void Update ()
		{
            base.Update();
			if(activityState == null){
				return;
			}
			if(activityState.HasTimer ())
			{
				int remaining = activityState.GetTimerRemainingSeconds();
				// When the timer runs out, the layout is rebuilt and this frame's fade step is
				// skipped.
				if(remaining == 0)
				{
                    UpdateUI();
				    return;
				}
				replayClock.text = activityState.GetTimeFormat(remaining); 
			}
			if(bgDownloadStarted && !downloadingIcons) {
                if(fadeDelayFrames > 0) {
                    fadeDelayFrames--;
                } else {
    				// Example with fadeTime 0.3: fadeTimer 0.15 gives fade 0.5 and _Fade 0.5, and
    				// _Fade reaches 0 once fadeTimer passes 0.3.
    				float fade = fadeTimer / fadeTime;
    				if(fade > 1) fade = 1;
    				SetBGFade(1 - fade);
    				if(fade < 1)
    					fadeTimer += Time.deltaTime;
    				// Refreshes the panel each frame so the material change shows.
    				if(backgroundImage.panel != null){
    					backgroundImage.panel.Refresh();
    				}
                }
			}
		}
		
		public void RemoveTimer()
		{
			NGUITools.SetActive(TimeoutDisplay, false);
			if(playButton != null){
				NGUITools.SetActive(playButton.transform.parent.gameObject, true);
			}
			NGUITools.SetActive(Mods, true);
		}
		
		void UpdateUI()
		{
			// Mods appear only for a completed activity that allows them; the play button's parent
			// is shown in both branches.
			if(activityState.IsComplete() && activity.AllowMods())
			{
				if(playButton != null){
					NGUITools.SetActive(playButton.transform.parent.gameObject, true);
				}
				NGUITools.SetActive(Mods, true);
				SetModGates();
			}
			else
			{
				if(playButton != null){
					NGUITools.SetActive(playButton.transform.parent.gameObject, true);
				}
				NGUITools.SetActive(Mods, false);
			}
			UpdateStars();
			NGUITools.SetActive(TimeoutDisplay, false);

		}

		public void ShowTimoutPurchaseOptions()
		{
			NGUITools.SetActive(TimeoutDisplay, true);
			NGUITools.SetActive(Mods, false);
			if(playButton != null){
				NGUITools.SetActive(playButton.transform.parent.gameObject, false);
			}
		}
		
		/// <summary>
		/// Accuracy and speed stars add up, so 2 lights stars 1 and 2; a dual trophy shows alone,
		/// so a total of 2 lights trophy 2 only. The accuracy stars have no null check and must be
		/// assigned.
		/// </summary>
		public void UpdateStars()
		{
			int acc = _activityState.GetAchievementAcc();
			int sp = _activityState.GetAchievementSpeed();
			int total = _activityState.GetAchievementTotal();
			
			accStar1.gameObject.SetActive(acc >= 1);
			accStar2.gameObject.SetActive(acc >= 2);
			accStar3.gameObject.SetActive(acc >= 3);

			if(dualTrophy1 != null && dualTrophy2 != null && dualTrophy3 != null)
			{
				dualTrophy1.enabled = (total == 1);
				dualTrophy2.enabled = (total == 2);
				dualTrophy3.enabled = (total == 3);
			}
			if(speedStar1 != null && speedStar2 != null && speedStar3 != null)
			{
				speedStar1.enabled = sp >= 1;
				speedStar2.enabled = sp >= 2;
				speedStar3.enabled = sp >= 3;
			}
			int accPerc = _activityState.GetAccuracyPerc();
			if(accPercentage != null){
				// A zero percentage or zero time leaves the label empty rather than showing "0%".
				accPercentage.text = accPerc == 0? string.Empty : accPerc + "%";
			}
			int recordedTime = _activityState.GetRecordedTime();
			if(speedResult != null){
				speedResult.text = recordedTime == 0 ? string.Empty : _activityState.GetTimeFormat(recordedTime);
			}


		}

		public void SetVocab(Dictionary<string, WordsLearned> words)
		{
			// Vocabulary shows only while the activity is incomplete and has words; otherwise the
			// box is hidden and mainPanel is moved to world x 0.
			if(!activityState.IsComplete() && words != null && words.Count > 0)
			  {
				vocabPanel.gameObject.SetActive(true);
				vocabBox.SetActive(true);
				foreach(KeyValuePair<string, WordsLearned> kv in words)
				{
					GameObject vocab = NGUITools.AddChild(vocabGrid.gameObject, vocabLabel);
					UILabel wordLabel = vocab.GetComponent<UILabel>();
					wordLabel.text = LanguageService.Instance.HandleText(Globals.Instance.Get<string>("sheet.practice_words." + kv.Value.id+".foreign"), wordLabel, -1, 1);
					// The method is bound by name; parameters[0] and [1] must follow
					// ShowTranslation's order (label object, word).
					EventDelegate ed = new EventDelegate(this, "ShowTranslation");
					ed.parameters[0].value = vocab;
					ed.parameters[1].value = kv.Value;
					vocab.GetComponent<UIButton>().onClick.Add(ed);
					vocabGrid.Reposition();
				}
			}
			else
			{
				vocabBox.SetActive(false);
				vocabPanel.gameObject.SetActive(false);
				if(mainPanel != null) mainPanel.transform.position = new Vector3(0,mainPanel.transform.position.y, mainPanel.transform.position.z);
			}

		}

		/// <summary>
		/// Toggles a vocabulary label between the foreign word and its native translation, swapping
		/// button colours on each switch. The label is matched against the raw foreign string
		/// first, then, with newlines removed, against the formatted native string. A label that
		/// matches neither is logged and reset to the foreign word.
		/// </summary>
		public void ShowTranslation(GameObject vocab, WordsLearned word)
		{
			UILabel wordLabel = vocab.GetComponent<UILabel>();
			string shownWord = wordLabel.text;
			UIButton button = vocab.GetComponent<UIButton>();
			if(wordLabel.text == Globals.Instance.Get<string>("sheet.practice_words." + word.id+".foreign"))
			{
				if(!string.IsNullOrEmpty(Globals.Instance.Get<string>("sheet.practice_words." + word.id+".native")))
				{
					wordLabel.text = LanguageService.Instance.HandleText(Globals.Instance.Get<string>("sheet.practice_words." + word.id+".native"), wordLabel, -1, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
					SwitchColors(button);
				}
				else
				{
					Debug.LogWarning("No native translation supplied - "+Globals.Instance.Get<string>("sheet.practice_words." + word.id+".foreign"));
				}
			}
			else if((Regex.Replace(wordLabel.text, @"\n", string.Empty)) == LanguageService.Instance.HandleText(Globals.Instance.Get<string>("sheet.practice_words." + word.id+".native"), wordLabel, 0, 1))
			{
				wordLabel.text = LanguageService.Instance.HandleText(Globals.Instance.Get<string>("sheet.practice_words." + word.id+".foreign"), wordLabel, -1, 1);
				SwitchColors(button);
			}
			else
			{
				Debug.LogWarning("Practice Translation broken - "+Globals.Instance.Get<string>("sheet.practice_words." + word.id+".foreign"));
				wordLabel.text = LanguageService.Instance.HandleText(Globals.Instance.Get<string>("sheet.practice_words." + word.id+".foreign"), wordLabel, -1, 1);
			}

		}

		private void SwitchColors(UIButton button)
		{
			// Swaps the default and pressed colours, so a second call restores them; a translated
			// word therefore looks pressed.
			Color defaultColor = button.defaultColor;
			button.defaultColor = button.pressed;
			button.pressed = defaultColor;
			button.UpdateColor(true);
		}

		public void SetModGates()
		{
		}

		public void OnExit()
		{
			dispatcher.Dispatch(EXIT);
		}

		private void OnPlay(){
			dispatcher.Dispatch(PLAY);
		}
		private void OnPlaySpeed(){
			dispatcher.Dispatch(PLAY_SPEED_MOD);
		}
		private void OnPlayAccuracy(){
			dispatcher.Dispatch(PLAY_ACCURACY_MOD);
		}
		private void OnPlayDual(){
			dispatcher.Dispatch(PLAY_DUAL_MOD);
		}

		/// <summary>
		/// Clears the timer before sending PLAY, so the play request follows the cleared state.
		/// </summary>
		private void OnClearTimer(){
			_activityState.ClearTimer();
			dispatcher.Dispatch(PLAY);
		}

		private void SetBGFade(float f) {
			// Writes the background material's _Fade shader float: 1 at init, falling to 0 in
			// Update.
			backgroundImage.material.SetFloat("_Fade", f);
		}

	}
}
