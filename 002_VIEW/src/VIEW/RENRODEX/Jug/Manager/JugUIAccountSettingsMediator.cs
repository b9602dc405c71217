/*
 * Connects the account settings view to the app's models, services and command bus. Button events
 * from the view become dispatched commands or direct model writes, and change events from the
 * models and the login service push fresh values back into the view. The remote sync feature is a
 * chain of listeners on PersistenceModel.main: a confirm popup leads to a remote load, then a
 * push, and each step removes the previous step's listeners before ending in an info popup. A
 * rapid tap counter on one view event opens a hidden QA menu.
 */
using UnityEngine; 
using System.Collections;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using WWW = UnityEngine.WWW;
using AudioType = UnityEngine.AudioType;
using Object = UnityEngine.Object;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIAccountSettingsMediator : EventMediator
	{
		/// <summary>
		/// Time.time of the first tap in the current QA tap sequence. A sequence stays open for 5
		/// seconds from this moment.
		/// </summary>
		private float firstQAPress;
		/// <summary>
		/// Taps counted in the current sequence. It is set to 1 when a new sequence starts and to 0
		/// after the QA menu opens.
		/// </summary>
		private int qaPresses;

		[Inject]
		public JugUIAccountSettingsView view { get; set;}
		
		[Inject]
		public IManagerModel model {get;set;}

		[Inject]
		public IGameConfigModel gameConfigModel {get;set;}

		[Inject]
		public IQAModel qaModel {get;set;}
		
		[Inject]
		public IObjectivesModel objectivesModel {get;set;}

		[Inject]
		public IManagerConfigModel managerConfigModel {get;set;}

		[Inject]
		public IStringIndirectionService stringIndirectionService {get;set;}

		[Inject]
		public IPopupFactoryService popupFactory {get;set;}

		[Inject]
		public IMenuService menuService {get;set;}

		[Inject]
		public EnvModel envModel {get;set;}

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analytics { get; set; }
		
		/// <summary>
		/// view.init runs before any listener or setter touches the view. The listeners only react
		/// to later changes, so the setter calls after them push the current state into the view
		/// once.
		/// </summary>
		public override void OnRegister()
		{
			view.init();
			dispatcher.AddListener("MODEL_ACCOUNT_SETTINGS_MENU_VISIBILITY_CHANGED", OnVisibilityChange);
			dispatcher.AddListener("MODEL_LOGGED_IN_CHANGED", OnLoggedInChange);
			// The login service is reached through its static instance, not through injection, so
			// its dispatcher is shared beyond this mediator.
			FacebookService.instance.dispatcher.AddListener("FACEBOOK_LOGIN_STATE_CHANGED", OnFacebookLoginStateChanged);
			view.dispatcher.AddListener(JugUIAccountSettingsView.CLOSE, OnClose);
			view.dispatcher.AddListener(JugUIAccountSettingsView.OPEN, OnOpen);
			view.dispatcher.AddListener(JugUIAccountSettingsView.CREATE_ACCOUNT, OnCreateAccount);
			view.dispatcher.AddListener(JugUIAccountSettingsView.ACCOUNT_INFO, OnAccountInfo);
			view.dispatcher.AddListener(JugUIAccountSettingsView.COURSE, OnChangeCourse);
			view.dispatcher.AddListener(JugUIAccountSettingsView.SIGN_OUT, OnSignOut);
			view.dispatcher.AddListener(JugUIAccountSettingsView.VOICE, OnVoice);
			view.dispatcher.AddListener(JugUIAccountSettingsView.SFX, OnSFX);
			view.dispatcher.AddListener(JugUIAccountSettingsView.GENDER, OnGender);
			view.dispatcher.AddListener(JugUIAccountSettingsView.INCREASE_SKILL, OnIncreaseSkill);
			view.dispatcher.AddListener(JugUIAccountSettingsView.DECREASE_SKILL, OnDecreaseSkill);
			view.dispatcher.AddListener(JugUIAccountSettingsView.SKILL_DISABLED_CLICK, OnSkillDisabledClick);
			view.dispatcher.AddListener (JugUIAccountSettingsView.SYNC_AUTO, OnSyncAutoClick);
			view.dispatcher.AddListener (JugUIAccountSettingsView.SYNC_NOW, OnSyncNowClick);
			view.dispatcher.AddListener(JugUIAccountSettingsView.TOGGLE_FB_LOGIN, OnToggleFacebookLogin);
			view.dispatcher.AddListener(JugUIAccountSettingsView.UNLOCK_ALL, OnUnlockAll);
			view.dispatcher.AddListener(JugUIAccountSettingsView.RESET_SAVE, OnResetSave);
			view.dispatcher.AddListener(JugUIAccountSettingsView.SEND_REMOTE_LOG, OnRemoteLog);
			view.dispatcher.AddListener(JugUIAccountSettingsView.SHOW_QA_UI, OnShowQAUIChanged);
			view.dispatcher.AddListener(JugUIAccountSettingsView.SHOW_CONSOLE, OnShowConsole);
			view.dispatcher.AddListener(JugUIAccountSettingsView.SHOW_QA_SECRET, OnQASecret);
			view.dispatcher.AddListener(JugUIAccountSettingsView.CHEAT, OnCheat);
			view.dispatcher.AddListener(JugUIAccountSettingsView.RESTORE, OnRestore);			
			gameConfigModel.dispatcher.AddListener("PRACTICE_ENABLED_CHANGED", SetPracticeStatus);
			qaModel.dispatcher.AddListener("ALLOW_QA_TOOLS_CHANGED", SetQAToolsVisible);
			qaModel.dispatcher.AddListener("FORCE_STAGING_CHANGED", OnUsingStagingChanged);
			managerConfigModel.dispatcher.AddListener(ManagerConfigEvents.ENABLE_GENDER_BUTTON_CHANGED, OnGenderEnabledChanged);
			managerConfigModel.dispatcher.AddListener(ManagerConfigEvents.ENABLE_CHANGE_COURSE_CHANGED, OnChangeCourseEnabledChanged);
			managerConfigModel.dispatcher.AddListener(ManagerConfigEvents.ENABLE_QA_UI_CHANGED, OnQAUIEnabledChanged);
			objectivesModel.dispatcher.AddListener ("READY", OnDataReady);
			
			// From here on, each call copies one piece of current model or preference state into
			// the matching view control.
			view.SetVisible (model.showAccountSettingsMenu);
			// A null event skips the error popup and only schedules the delayed login check.
			OnFacebookLoginStateChanged(null);
			SetSoundSettings ();
			SetGender();
			OnDataReady ();
			OnGenderEnabledChanged();
			OnChangeCourseEnabledChanged();
			OnQAUIEnabledChanged();
			SetUnlock();
			SetSyncAuto ();
			SetShowQAUI();
			SetQAToolsVisible();
			OnUsingStagingChanged();
			SetPracticeStatus();
		}

		/// <summary>
		/// Detaches the listeners named here so that events raised after removal no longer call
		/// into this mediator or its view.
		/// </summary>
		public override void OnRemove()
		{
			dispatcher.RemoveListener("MODEL_ACCOUNT_SETTINGS_MENU_VISIBILITY_CHANGED", OnVisibilityChange);
			dispatcher.RemoveListener("MODEL_LOGGED_IN_CHANGED", OnLoggedInChange);
			FacebookService.instance.dispatcher.RemoveListener("FACEBOOK_LOGIN_STATE_CHANGED", OnFacebookLoginStateChanged);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.CLOSE, OnClose);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.OPEN, OnOpen);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.CREATE_ACCOUNT, OnCreateAccount);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.ACCOUNT_INFO, OnAccountInfo);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.COURSE, OnChangeCourse);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.SIGN_OUT, OnSignOut);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.VOICE, OnVoice);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.SFX, OnSFX);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.GENDER, OnGender);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.INCREASE_SKILL, OnIncreaseSkill);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.DECREASE_SKILL, OnDecreaseSkill);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.SKILL_DISABLED_CLICK, OnSkillDisabledClick);
			view.dispatcher.RemoveListener (JugUIAccountSettingsView.SYNC_AUTO, OnSyncAutoClick);
			view.dispatcher.RemoveListener (JugUIAccountSettingsView.SYNC_NOW, OnSyncNowClick);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.SHOW_QA_UI, OnShowQAUIChanged);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.SHOW_CONSOLE, OnShowConsole);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.SHOW_QA_SECRET, OnQASecret);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.CHEAT, OnCheat);
			view.dispatcher.RemoveListener(JugUIAccountSettingsView.RESTORE, OnRestore);

			managerConfigModel.dispatcher.RemoveListener(ManagerConfigEvents.ENABLE_GENDER_BUTTON_CHANGED, OnGenderEnabledChanged);
			managerConfigModel.dispatcher.RemoveListener(ManagerConfigEvents.ENABLE_CHANGE_COURSE_CHANGED, OnChangeCourseEnabledChanged);
			managerConfigModel.dispatcher.RemoveListener(ManagerConfigEvents.ENABLE_QA_UI_CHANGED, OnQAUIEnabledChanged);
			gameConfigModel.dispatcher.RemoveListener("PRACTICE_ENABLED_CHANGED", SetPracticeStatus);
			qaModel.dispatcher.RemoveListener("ALLOW_QA_TOOLS_CHANGED", SetQAToolsVisible);
			objectivesModel.dispatcher.RemoveListener ("READY", OnDataReady);
		}

		private void OnClose()
		{
			dispatcher.Dispatch("COMMAND_SET_ACCOUNT_SETTINGS_VISIBILITY", false);
		}

		private void OnOpen()
		{
			dispatcher.Dispatch("COMMAND_SET_ACCOUNT_SETTINGS_VISIBILITY", true);
		}

		private void OnVoice()
		{
			// Sends the opposite of the stored preference, so each tap flips it. The same pattern
			// is used for SFX below.
			dispatcher.Dispatch("COMMAND_SET_VOICE", ! Globals.Instance.Get<bool>("prefs.voiceEnabled"));
		}

		private void OnSFX()
		{
			dispatcher.Dispatch("COMMAND_SET_SFX", ! Globals.Instance.Get<bool>("prefs.sfxEnabled"));	
		}

		private void OnGender()
		{
			// Sends the opposite of the current gender flag, so each tap flips it.
			dispatcher.Dispatch("COMMAND_SET_GENDER", ! gameConfigModel.isMale);
		}

		private void OnCheat()
		{
			gameConfigModel.cheat = true;
		}

		private void OnRestore()
		{
			VIEW.RENRODEX.Jug.Common.InAppPurchase.main.Restore();
		}
		
		private void OnCreateAccount()
		{
			dispatcher.Dispatch("COMMAND_SET_CREATE_ACCOUNT_VISIBILITY", true);
		}
		
		private void OnAccountInfo()
		{
			dispatcher.Dispatch("COMMAND_CHANGE_ACCOUNT_INFO");
		}

		private void OnSignOut()
		{
			dispatcher.Dispatch("COMMAND_CONFIRM_SIGN_OUT");	
		}
		
		private void OnChangeCourse()
		{
			dispatcher.Dispatch("COMMAND_CONFIRM_SIGN_OUT");	
		}

		/// <summary>
		/// An analytics screen view is logged each time the menu turns visible, not when it hides.
		/// </summary>
		private void OnVisibilityChange()
		{
			if(model.showAccountSettingsMenu)
			{
				view.Show();
				analytics.LogScreen("AccountSettings", null);		
			}
			else
			{
				view.Hide();
			}
		}

		private void OnUnlockAll()
		{
			crossDispatcher.Dispatch("COMMAND_UNLOCK_ALL");
		}

		private void OnShowQAUIChanged()
		{
			dispatcher.Dispatch ("COMMAND_SET_QA_UI_VISIBLE", !qaModel.qaUIVisible);
		}
		
		/// <summary>
		/// Broadcasts a restart, clears the native language and runs the sign_out shell command. It
		/// then resets the persisted data and saves it immediately, and only after that starts the
		/// first-time menu module.
		/// </summary>
		private void OnResetSave()
		{
			crossDispatcher.Dispatch("RESTART");
			gameConfigModel.nativeLanguage = string.Empty;
			VIEW.RENRODEX.Common.ShellExecuter.Instance.Execute("sign_out", null);
			VIEW.RENRODEX.Common.PersistenceModel.main.reset();
			VIEW.RENRODEX.Common.PersistenceModel.main.saveImmediate();
			// The payload array carries the command name as its first element and the module name
			// as its second.
			dispatcher.Dispatch ("COMMAND_START_MODULE", new string[] {"COMMAND_START_MODULE", "FirstTimeMenu"});
		}

		private void OnRemoteLog()
		{
			crossDispatcher.Dispatch("COMMAND_GET_SAVE");
		}

		private void OnSyncAutoClick()
		{
			toggleSyncAuto ();
		}

		/// <summary>
		/// If auto-sync is on, this clears the flag and refreshes the toggle. If it is off, the
		/// user is asked to confirm and OK runs one sync without turning auto-sync on.
		/// </summary>
		private void OnSyncNowClick()
		{
			bool on = PersistenceModel.main.getBool (PersistenceModel.REMOTE_SYNC_ON_LOGIN);

			if (on) {
				PersistenceModel.main.setBool (PersistenceModel.REMOTE_SYNC_ON_LOGIN, false);
				SetSyncAuto ();
			} else {
				getSyncConfirmPopUp ().AddListener (ConfirmParameters.OK, confirmSyncOnce);
			}
		}

		/// <summary>
		/// Only OK gets a listener, so Cancel leaves the flag off. OK goes through confirmAutoSync,
		/// which sets the flag and then syncs.
		/// </summary>
		private void toggleSyncAuto()
		{
			bool on = PersistenceModel.main.getBool (PersistenceModel.REMOTE_SYNC_ON_LOGIN);

			if (on) {
				PersistenceModel.main.setBool (PersistenceModel.REMOTE_SYNC_ON_LOGIN, false);
				SetSyncAuto ();
			} else {
				getSyncConfirmPopUp ().AddListener (ConfirmParameters.OK, confirmAutoSync);
			}			
		}

		/// <summary>
		/// The flag is stored before the sync starts, so it stays set whether or not the sync
		/// succeeds.
		/// </summary>
		private void confirmAutoSync ()
		{
			PersistenceModel.main.setBool (PersistenceModel.REMOTE_SYNC_ON_LOGIN, true);
			confirmSyncOnce ();
		}

		/// <summary>
		/// The sync button stays disabled until a complete or fail handler turns it back on. The
		/// listeners are attached before startRemoteStrategy, so an event raised during that call
		/// still reaches them.
		/// </summary>
		public void confirmSyncOnce()
		{
			view.SetSyncEnabled (false);
			PersistenceModel.main.dispatcher.AddListener (PersistenceModel.REMOTE_LOAD_COMPLETE, syncLoadComplete);
			PersistenceModel.main.dispatcher.AddListener (PersistenceModel.REMOTE_FAIL, showSyncFail);
			PersistenceModel.main.startRemoteStrategy ();
		}

		/// <summary>
		/// After the load stage, this drops the load-stage listeners and attaches save-stage ones,
		/// so REMOTE_FAIL maps to one handler at a time. RemotePush then starts the save stage.
		/// </summary>
		public void syncLoadComplete()
		{
			PersistenceModel.main.dispatcher.RemoveListener (PersistenceModel.REMOTE_LOAD_COMPLETE, syncLoadComplete);
			PersistenceModel.main.dispatcher.RemoveListener (PersistenceModel.REMOTE_FAIL, showSyncFail);
			PersistenceModel.main.dispatcher.AddListener (PersistenceModel.REMOTE_SAVE_COMPLETE, syncSaveComplete);
			PersistenceModel.main.dispatcher.AddListener (PersistenceModel.REMOTE_FAIL, showSyncFail);
			PersistenceModel.main.RemotePush ();
		}

		/// <summary>
		/// It can fire during either stage, so it removes the listeners of both stages. It then
		/// re-enables the sync button and picks the failure text by androidMarketItems.
		/// </summary>
		public void showSyncFail()
		{
			PersistenceModel.main.dispatcher.RemoveListener (PersistenceModel.REMOTE_LOAD_COMPLETE, syncLoadComplete);
			PersistenceModel.main.dispatcher.RemoveListener (PersistenceModel.REMOTE_FAIL, showSyncFail);
			PersistenceModel.main.dispatcher.RemoveListener (PersistenceModel.REMOTE_SAVE_COMPLETE, syncSaveComplete);
			view.SetSyncEnabled (true);

			if (envModel.androidMarketItems) {
				showInfoMessage(stringIndirectionService.Get("settings_sync_complete_fail_1"));
			} else {
				showInfoMessage(stringIndirectionService.Get("settings_synce_icloud_fail"));
			}
		}

		/// <summary>
		/// The success end of the chain: this removes the save-stage listeners, re-enables the
		/// button and shows the pass message.
		/// </summary>
		public void syncSaveComplete()
		{
			PersistenceModel.main.dispatcher.RemoveListener (PersistenceModel.REMOTE_SAVE_COMPLETE, syncSaveComplete);
			PersistenceModel.main.dispatcher.RemoveListener (PersistenceModel.REMOTE_FAIL, showSyncFail);
			view.SetSyncEnabled (true);
			showInfoMessage(stringIndirectionService.Get ("settings_sync_complete_pass"));
		}

		/// <summary>
		/// Creates a popup with a single OK button and sets msg as its text. If the prefab has no
		/// ConfirmCancelView, the popup is still created but gets no parameters, and an error is
		/// logged.
		/// </summary>
		public void showInfoMessage(string msg)
		{
			GameObject popup = popupFactory.createAndAddPopup ("AdvConfirmCancelWindow", null, true);
			ConfirmCancelView confirmCancelView = popup.GetComponent<ConfirmCancelView>();
			
			if (confirmCancelView != null)
			{
				ConfirmParameters parameters = new ConfirmParameters();
				parameters.message = msg;
				parameters.buttonLabel = stringIndirectionService.Get("ok_button");
				confirmCancelView.SetParams(parameters);
			}
			else
			{
				Debug.LogError("JugUIAccountSettingsMediator: OnSkillDisabledClick: Couldn't find ConfirmView on popup");
			}
		}

		/// <summary>
		/// Builds a two-button choice popup whose text key depends on androidMarketItems. It
		/// returns the popup's dispatcher so the caller can attach its own OK handler, while Cancel
		/// raises CANCEL, which no caller in this file listens for.
		/// </summary>
		private IEventDispatcher getSyncConfirmPopUp()
		{
			popupFactory.RegisterResource("ChoiceWindow");
			string localizedMessage = envModel.androidMarketItems ?  "settings_sync_GPGS" :  "settings_sync_icloud";

			ConfirmCancelParameters parameters = new ConfirmCancelParameters();
			parameters.message = stringIndirectionService.Get(localizedMessage);
			parameters.buttonLabel = stringIndirectionService.Get("ok_button");
			parameters.buttonCancelLabel = stringIndirectionService.Get("cancel_button");
			parameters.exitEventType = ConfirmParameters.CANCEL;
			parameters.confirmEventType = ConfirmParameters.OK;

			GameObject popup = popupFactory.createAndAddPopup ("ChoiceWindow", parameters, true);
			ChoiceWindowView confirmCancelView = popup.GetComponent<ChoiceWindowView>();
			// The component is enabled, then initialised, then shown, all before its dispatcher is
			// handed out.
			confirmCancelView.enabled = true;
			confirmCancelView.init ();
			confirmCancelView.Show ();
			return confirmCancelView.simpleDispatcher;
		}

		private void OnLoggedInChange()
		{
			view.SetLoggedIn(model.loggedIn);
		}

		/// <summary>
		/// A non-null event may carry an error string as its data, and a non-empty one shows the
		/// error popup. The login state is re-read whether or not the event had an error.
		/// </summary>
		private void OnFacebookLoginStateChanged(IEvent evt)
		{
			if(evt != null)
			{
				string error = evt.data as string;

				if(!string.IsNullOrEmpty(error))
				{
					showInfoMessage(Globals.Instance.Get<string>("sheet.strings.facebook_action_error_msg.text"));
				}
			}

			view.StartCoroutine(WaitAndCheckFacebook());
		}

		/// <summary>
		/// Runs on the view's coroutine runner and reads the SDK login flag two frames later rather
		/// than at once.
		/// </summary>
		IEnumerator WaitAndCheckFacebook()
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			view.SetFacebookLoggedIn (Facebook.Unity.FB.IsLoggedIn);
		}

		private void SetSoundSettings ()
		{
			view.SetSoundSettings (Globals.Instance.Get<bool> ("prefs.sfxEnabled"), Globals.Instance.Get<bool> ("prefs.voiceEnabled"));
		}

		private void SetPracticeStatus()
		{
			view.SetPracticeStatus(gameConfigModel.practiceReminderEnabled);
		}
		
		private void SetGender ()
		{
			view.SetGender (gameConfigModel.isMale);
		}

		private void SetUnlock ()
		{
			view.SetUnlockAll(PersistenceModel.main.no_locks);
		}

		private void SetSyncAuto ()
		{
			view.SetSyncAuto(PersistenceModel.main.getBool (PersistenceModel.REMOTE_SYNC_ON_LOGIN));
		}
		
		private void SetShowQAUI ()
		{
			view.SetShowQAUI(qaModel.qaUIVisible);
		}

		private void OnUsingStagingChanged()
		{
			view.OnUsingStagingChanged(qaModel.ForceStagingManifest);
		}
		
		private void SetQAToolsVisible()
		{
			view.SetQAToolsVisible ();	
		}

		private void OnDataReady()
		{

		}

		private void OnToggleFacebookLogin()
		{
			FacebookService.instance.ToggleLogin ();
		}

		/// <summary>
		/// IndexOf gives -1 when the current level is not in the list, which makes the next level
		/// index 0, so the first level is sent. For example, with levels [1,2,3]: current level 1
		/// gives index 0 and sends 2, while current level 3 gives index 2, which is not below 2, so
		/// nothing is sent.
		/// </summary>
		private void OnIncreaseSkill()
		{
			if(objectivesModel.skillLevels != null)
			{
				int index = objectivesModel.skillLevels.IndexOf(gameConfigModel.skillLevel);

				if(index < objectivesModel.skillLevels.Count - 1)
				{
					index++;

					dispatcher.Dispatch("COMMAND_CHANGE_SKILL_LEVEL", objectivesModel.skillLevels[index]);
				}
			}
		}
		
		/// <summary>
		/// At index 0 or when the level is missing (-1), the check fails and nothing is sent. With
		/// levels [1,2,3] and current level 3, this sends 2.
		/// </summary>
		private void OnDecreaseSkill()
		{
			if(objectivesModel.skillLevels != null)
			{
				int index = objectivesModel.skillLevels.IndexOf(gameConfigModel.skillLevel);
				
				if(index > 0)
				{
					index--;
					
					dispatcher.Dispatch("COMMAND_CHANGE_SKILL_LEVEL", objectivesModel.skillLevels[index]);
				}
			}
		}

		/// <summary>
		/// Shows a single-button alert explaining that the skill control is disabled. It uses its
		/// own text keys rather than showInfoMessage.
		/// </summary>
		private void OnSkillDisabledClick()
		{
			GameObject popup = popupFactory.createAndAddPopup ("AdvConfirmCancelWindow", null, true);
			ConfirmCancelView confirmCancelView = popup.GetComponent<ConfirmCancelView>();
			
			if (confirmCancelView != null)
			{
				ConfirmParameters parameters = new ConfirmParameters();
				parameters.message = stringIndirectionService.Get("skill_level_disabled_alert");
				parameters.buttonLabel = stringIndirectionService.Get("skill_level_disabled_ok");
				confirmCancelView.SetParams(parameters);
			}
			else
			{
				Debug.LogError("JugUIAccountSettingsMediator: OnSkillDisabledClick: Couldn't find ConfirmView on popup");
			}
		}

		/// <summary>
		/// Changing the QA button's enabled state also refreshes the QA UI toggle and the staging
		/// indicator, since they are shown with that button.
		/// </summary>
		private void OnQAUIEnabledChanged()
		{
			view.EnableQAUIButton(managerConfigModel.enableQAUIButton);
			SetShowQAUI();
			OnUsingStagingChanged();
		}

		private void OnGenderEnabledChanged()
		{
			view.EnableGenderButton(managerConfigModel.enableGenderButton);
		}

		private void OnChangeCourseEnabledChanged()
		{
			view.EnableChangeCourseButton(managerConfigModel.enableChangeCourseButton);
		}

		private void OnShowConsole()
		{
			crossDispatcher.Dispatch ("COMMAND_TOGGLE_CONSOLE");
		}

		/// <summary>
		/// A tap more than 5 seconds after firstQAPress starts a new sequence, and any other tap
		/// adds to the count. For example, with taps at t=20.0, 20.5 and so on up to 23.5, the 8th
		/// tap makes qaPresses 8, which is above 7, so the menu opens.
		/// </summary>
		private void OnQASecret()
		{
			if(Time.time > firstQAPress + 5)
			{
				firstQAPress = Time.time;
				qaPresses = 1;
			}
			else
			{
				qaPresses++;
			}

			if(qaPresses > 7)
			{
				menuService.Show("secret_qa");
				// Only the count is reset and firstQAPress is kept, so further taps within the
				// same 5-second window count up from 0 again.
				qaPresses = 0;
			}
		}
	}
}
