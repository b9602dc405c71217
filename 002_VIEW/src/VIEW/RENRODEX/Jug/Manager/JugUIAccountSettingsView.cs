/*
 * Settings menu view that turns each registered button press into a named event on its dispatcher
 * and mirrors settings through the on and off children of each SettingsToggle. init maps the
 * buttons to their event strings, shows or hides the QA tools, and assigns callbacks that dispatch
 * OPEN and CLOSE. Callers push state back through the Set methods, which overwrite the on and off
 * children, while a click flips them locally at once. The Facebook login and logout buttons swap
 * with the logged-in state and show in-progress labels while a toggle is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using System.Collections;
using VIEW;
using VIEW.RENRODEX;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIAccountSettingsView : BaseMenuView
	{

		public static readonly string CLOSE = "CLOSE";
		public static readonly string OPEN = "OPEN";
		public static readonly string CREATE_ACCOUNT = "CREATE_ACCOUNT";
		public static readonly string ACCOUNT_INFO = "ACCOUNT_INFO";
		public static readonly string SIGN_OUT = "SIGN_OUT";
		public static readonly string VOICE = "VOICE";
		public static readonly string SFX = "SFX";
		public static readonly string PRACTICE = "PRACTICE";
		public static readonly string SOCIAL = "SOCIAL";
		public static readonly string GAMEPLAY = "GAMEPLAY";
		public static readonly string GENDER = "GENDER";
		public static readonly string COURSE = "COURSE";
		public static readonly string CONFIRM_SKILL = "CONFIRM_SKILL";
		public static readonly string INCREASE_SKILL = "INCREASE_SKILL";
		public static readonly string DECREASE_SKILL = "DECREASE_SKILL";
		public static readonly string SKILL_DISABLED_CLICK = "SKILL_DISABLED_CLICK";
		public static readonly string RESET_SAVE = "RESET_SAVE";
		public static readonly string UNLOCK_ALL = "UNLOCK_ALL";
		public static readonly string SEND_REMOTE_LOG = "SEND_REMOTE_LOG";
		public static readonly string SHOW_QA_UI = "SHOW_QA_UI";
		public static readonly string SHOW_CONSOLE = "SHOW_CONSOLE";
		public static readonly string CHEAT = "CHEAT";
		public static readonly string RESTORE = "RESTORE";
		public static readonly string TOGGLE_FB_LOGIN = "TOGGLE_FB_LOGIN";
		public static readonly string SHOW_QA_SECRET = "SHOW_QA_SECRET";
		public static readonly string FORCE_STAGING = "FORCE_STAGING";
		public static readonly string SYNC_AUTO = "SYNC_AUTO";
		public static readonly string SYNC_NOW = "SYNC_NOW";
		private static readonly string SHOW_SKILL_SELECT = "show_skill_select";

		// UI References
		public UIButton close;
		public UIScrollView menuScroll;

		// Facebook
		public GameObject facebookUI;
		public UIButton facebookLoginBtn;
		public UIButton facebookLogoutBtn;

		public SettingsToggle voice;
		public SettingsToggle sfx;
		public SettingsToggle practice;
		public SettingsToggle social;
		public SettingsToggle gameplay;
		public SettingsToggle gender;
		public UIButton restoreTransactions;

		public SettingsToggle syncButton;
		public UIButton syncNowButton;

		public GameObject qaToolsParent;
		public SettingsToggle unlockAllToggle;
		public UIButton remoteLogButton;
		public UIButton resetSaveButton;
		public SettingsToggle showQAUIToggle;
		public UIButton showConsoleButton;
		public SettingsToggle stagingToggle;

		public UIButton secretQAButton;
		public UIButton cheatButton;

		/// <summary>
		/// Links each registered button to the event string dispatched on its click; only
		/// SetupButton fills it.
		/// </summary>
		private Dictionary<UIButton, string> buttonEventMap = new Dictionary<UIButton, string>();

		public override void init()
		{
			// Uses the injected env, so injection must happen before init.
			UnityEngine.Screen.sleepTimeout = env.screenTimeOutSeconds;

			// Replaces the serialized menuScroll with the first UIScrollView found under this
			// object, then scrolls it back to its start.
			menuScroll = gameObject.GetComponentInChildren<UIScrollView>();
			menuScroll.ResetPosition();	
			
			// Setup Settings
			SetupButton(close, CLOSE);
			// Each call also flips that button's SettingsToggle once; passing the same button
			// twice makes Dictionary.Add throw.
			SetupButton(voice.button, VOICE);
			SetupButton(sfx.button, SFX);
			SetupButton(practice.button, PRACTICE);
			SetupButton(social.button, SOCIAL);
			SetupButton(gameplay.button, GAMEPLAY);
			SetupButton(gender.button, GENDER);
			SetupButton(unlockAllToggle.button, UNLOCK_ALL);
			SetupButton(remoteLogButton, SEND_REMOTE_LOG);
			SetupButton(resetSaveButton, RESET_SAVE);
			SetupButton(showQAUIToggle.button, SHOW_QA_UI);
			SetupButton(showConsoleButton, SHOW_CONSOLE);
			SetupButton(stagingToggle.button, FORCE_STAGING);
			SetupButton(cheatButton, CHEAT);
			SetupButton(restoreTransactions, RESTORE);
			SetupButton(syncButton.button, SYNC_AUTO);
			SetupButton(syncNowButton, SYNC_NOW);
			SetupButton(secretQAButton, SHOW_QA_SECRET);
			// Shows or hides the QA group by qaModel.allowQATools, the same flag the QA setters
			// below check.
			SetQAToolsVisible();

			// SelfHide and SelfOpen only dispatch CLOSE and OPEN; they are assigned before
			// base.init() runs.
			hideMeCallback = SelfHide;
			showMeCallback = SelfOpen;
			base.init();

		}
		[Inject] public IManagerModel model { get; set;	}
		[Inject] public EnvModel env { get; set; }
		[Inject] public IQAModel qaModel { get; set; }
		[Inject] public IConfigDataService configs { get; set; }

		private int uiDirty = -1;

		public void setDelayedUpdate()
		{
			if (uiDirty == 0)
			{
				return;
			}
			uiDirty = 1;
		}

		public override void Update()
		{
			base.Update();
		}
		
		private void SetupButton(UIButton button, string eventType)
		{
			if (button != null)
			{	
				EventDelegate.Add(button.onClick, OnButtonPressed);
				buttonEventMap.Add(button, eventType);
			}
			// Inverts the on child's active state at setup, so it holds until a Set method
			// overwrites it.
			ToggleButton(button);
		}

		private void OnButtonPressed()
		{
			// All registered buttons share this handler; UIButton.current tells which one fired.
			UIButton button = UIButton.current;
			if(buttonEventMap.ContainsKey(button))
			{
				dispatcher.Dispatch(buttonEventMap[button]);
			}
			// Flipping after the dispatch shows the new state at once, without waiting for a Set
			// call.
			ToggleButton(button);
			
		}

		public void SetLoggedIn(bool loggedIn)
		{			
		}

		public void SetFacebookLoggedIn(bool loggedIn)
		{
			// Shows the whole Facebook group, then only the button for the next action: logout
			// when logged in, login otherwise.
			NGUITools.SetActive(facebookUI, true);

			NGUITools.SetActive(facebookLoginBtn.gameObject, !loggedIn);
			NGUITools.SetActive(facebookLogoutBtn.gameObject, loggedIn);


			// Re-enables both buttons that ToggleFacebookLogin disabled and restores the idle
			// labels.
			facebookLoginBtn.isEnabled = true;
			facebookLogoutBtn.isEnabled = true;

			SetFacebookLabels(true);
		}

		public void SetSyncEnabled(bool b)
		{
			// Changes the component's enabled flag, not the isEnabled used by the Enable methods.
			syncNowButton.enabled = b;
		}


		public void ToggleFacebookLogin()
		{
			// When already logged in, the logout coroutine restores the buttons after 0.2 seconds;
			// otherwise they stay disabled until SetFacebookLoggedIn is called.
			if(FB.IsLoggedIn)
			{
				StartCoroutine(FacebookLogout());
			}

			// The labels switch to their in-progress texts and both buttons are disabled, so a
			// second press cannot start another toggle.
			SetFacebookLabels(false);
			facebookLoginBtn.isEnabled = false;
			facebookLogoutBtn.isEnabled = false;
			dispatcher.Dispatch(TOGGLE_FB_LOGIN);
		}

		IEnumerator FacebookLogout()
		{
			// The 0.2 second delay keeps the in-progress labels on screen before
			// SetFacebookLoggedIn(false) swaps the buttons.
			yield return new WaitForSeconds(.2f);
			SetFacebookLoggedIn(false);
		}

		private void SetFacebookLabels(bool done)
		{
			UILabel loginLabel = facebookLoginBtn.GetComponentInChildren<UILabel>();
			UILabel logoutLabel = facebookLogoutBtn.GetComponentInChildren<UILabel>();
			// Picks the localization key; for example, done set to false gives
			// sheet.strings.logging_in_to_facebook.text for the login label.
			string loginMatch = done ? "log_into_facebook" : "logging_in_to_facebook";
			string logoutMatch = done ? "log_out" : "logging_out_of_facebook";

			// A button with no UILabel child keeps its text.
			if(loginLabel != null && loginMatch != null)
			{
				loginLabel.text = Globals.Instance.Get<string>("sheet.strings." + loginMatch + ".text");
			}
			if (logoutLabel != null && logoutMatch != null)
			{
				logoutLabel.text = Globals.Instance.Get<string>("sheet.strings." + logoutMatch + ".text");
			}
		}

		public void SetSoundSettings(bool sfxOn, bool voiceOn)
		{
			SetButton(sfx.button, sfxOn);
			SetButton(voice.button, voiceOn);
		}

		public void SetPracticeStatus(bool practiceRemindersEnabled)
		{
			SetButton(practice.button, practiceRemindersEnabled);
		}

		public void SetGender(bool isMale)
		{
			SetButton(gender.button, isMale);
		}

		public void SetUnlockAll(bool unlocked)
		{
			// QA-only toggles update only while QA tools are allowed, which matches the visibility
			// set in SetQAToolsVisible.
			if(qaModel.allowQATools)
			{
				SetButton(unlockAllToggle.button, unlocked);
			}

		}

		public void SetSyncAuto(bool b)
		{
			SetButton(syncButton.button, b);
		}

		public void SetShowQAUI(bool show)
		{
			if(qaModel.allowQATools)
			{
				SetButton(showQAUIToggle.button, show);
			}
		}

		public void OnUsingStagingChanged(bool usingStaging)
		{
			if(qaModel.allowQATools)
			{
				SetButton(stagingToggle.button, usingStaging);
			}
		}

		public void SetQAToolsVisible()
		{
			NGUITools.SetActive(qaToolsParent, qaModel.allowQATools);
		}

		public void EnableGenderButton(bool enabled)
		{
			gender.button.isEnabled = enabled;
		}

		public void EnableQAUIButton(bool enabled)
		{
			showQAUIToggle.button.isEnabled = enabled;
		}

		public void EnableChangeCourseButton(bool enabled)
		{
		}

		private void SetButton(UIButton togglable, bool val)
		{
			// The SettingsToggle must sit on the button's own GameObject; without one the call
			// does nothing.
			SettingsToggle setting = togglable.GetComponent<SettingsToggle>();
			if(setting == null)
			{
				return;
			}
			// Exactly one of the on and off children stays active.
			NGUITools.SetActive(setting.on.gameObject, val);
			NGUITools.SetActive(setting.off.gameObject, !val);
		}
		
		private void ToggleButton(UIButton togglable)
		{
			SettingsToggle setting = togglable.GetComponent<SettingsToggle>();
			if(setting == null)
			{
				return;
			}
			// Reads the current state from the on child: if the on child is active, on becomes
			// false and the off child is shown.
			bool on = !setting.on.gameObject.activeSelf;
			NGUITools.SetActive(setting.on.gameObject, on);
			NGUITools.SetActive(setting.off.gameObject, !on);
		}

		private void SelfOpen()
		{
			dispatcher.Dispatch(OPEN);
		}

		private void SelfHide()
		{
			dispatcher.Dispatch(CLOSE);
			
		}
		
	}
}
