/*
 * Drives the pre-launch confirmation popup for one activity. On register it wires view and
 * Facebook invite events, loads the leaderboard, sets the energy cost and works out which mods are
 * gated behind invites. Playing either spends energy and dispatches COMMAND_LAUNCH_ADVENTURE, or
 * queues an energy popup followed by a reopen of this screen. A gated mod starts an invite
 * instead; when the invite completes, the gates are recomputed and the remembered mod is retried.
 * lastModClicked is shared between the click, the invite title and the result handlers.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Common;
using System;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Map
{

	public class MapConfirmMediator : EventMediator, IDataListener
	{
		public static string CONTINUE_ADV = "continue_adv";
		public static string RESTART_ADV  = "restart_adv";

		[Inject]
		public MapConfirmView view { get; set; }

		[Inject]
		public IObjectivesModel objectivesModel { get; set; }

		[Inject]
		public IMapModel mapModel { get; set; }
		
		[Inject]
		public IStringIndirectionService stringService { get; set; }

		[Inject]
		public IPopupFactoryService popupFactory { get; set; }

		[Inject]
		public IResourceModel resourceModel { get; set; }
		
		[Inject]
		public IConfigDataService configDataService { get; set; }

		[Inject]
		public VIEW.RENRODEX.Common.IConsoleService consoleService { get; set; }

		[Inject(VIEW.RENRODEX.Common.AnalyticsServiceType.ALL)]
		public VIEW.RENRODEX.Common.IAnalyticsService analytics { get; set; }
		
		public UIDataProvider dataProvider {get;set;}

		private ActivityState activityState;
		private ActivityVO activity;
		/// <summary>
		/// Maps each gated mod type to its required recipient count, stored as a string, for the
		/// invite title; ungated mods have no entry.
		/// </summary>
		private Dictionary<string, string> modGateRequirements;
		/// <summary>
		/// Mod chosen before an invite. It is read when building the invite title and when the
		/// result arrives, and cleared after either outcome.
		/// </summary>
		private string lastModClicked;
		/// <summary>
		/// Key for the persisted invite flag; for example, mod type "x" and activity id "a1" give
		/// FACEBOOK_INVITE_KEY_x_a1.
		/// </summary>
		private string fbInviteModResourceIDTemplate = "FACEBOOK_INVITE_KEY_{0}_{1}"; //0: mod type, //1: adv id
	
		public override void OnRegister()
		{
			Util.InjectProvider(this);
			view.init();

			// Must exist before RecalculateModGates, which clears and refills it.
			modGateRequirements = new Dictionary<string, string>();
			
			view.dispatcher.AddListener(MapConfirmView.PLAY, OnPlay);
			view.dispatcher.AddListener(CONTINUE_ADV, OnContinue);
			view.dispatcher.AddListener(RESTART_ADV, OnPlay);
			view.dispatcher.AddListener(MapConfirmView.EXIT, OnExit);
			
			view.dispatcher.AddListener(MapConfirmView.PLAY_SPEED_MOD, OnPlaySpeedMod);
			view.dispatcher.AddListener(MapConfirmView.PLAY_ACCURACY_MOD, OnPlayAccuracyMod);
			view.dispatcher.AddListener(MapConfirmView.PLAY_DUAL_MOD, OnPlayDualMod);
			
			FacebookService.instance.dispatcher.AddListener("FACEBOOK_INVITE_COMPLETE", OnInviteComplete);
            FacebookService.instance.dispatcher.AddListener("FACEBOOK_INVITE_FAILED", OnInviteFailed);
			// fetch this activity's leaderboard
			activity = view.activity;
			LeaderBoard.Instance.LoadData(activity.id);
			
			activityState = view.activityState;
			// getCost reads activityState, which is why activityState is assigned on the line
			// above.
			view.cost = getCost();
			
			RecalculateModGates();
			LogScreen();
		}
		
		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(MapConfirmView.PLAY, OnPlay);
			view.dispatcher.RemoveListener(RESTART_ADV, OnPlay);
			view.dispatcher.RemoveListener(CONTINUE_ADV, OnContinue);
			view.dispatcher.RemoveListener(MapConfirmView.EXIT, OnExit);
			
			view.dispatcher.RemoveListener(MapConfirmView.PLAY_SPEED_MOD, OnPlaySpeedMod);
			view.dispatcher.RemoveListener(MapConfirmView.PLAY_ACCURACY_MOD, OnPlayAccuracyMod);
			view.dispatcher.RemoveListener(MapConfirmView.PLAY_DUAL_MOD, OnPlayDualMod);
			
			FacebookService.instance.dispatcher.RemoveListener("FACEBOOK_INVITE_COMPLETE", OnInviteComplete);
            FacebookService.instance.dispatcher.RemoveListener("FACEBOOK_INVITE_FAILED", OnInviteFailed);
		}

		/// <summary>
		/// Handles both PLAY and RESTART_ADV. It resets the active mod to accuracy and takes the
		/// energy-checked launch path.
		/// </summary>
		void OnPlay()
		{
			activityState.SetActiveMod(ActivityState.ACCURACY);
			startAdventure();
		}

		/// <summary>
		/// Resumes without a reset and without spending energy. The reset flag is cleared in both
		/// the data provider and the activity before launching.
		/// </summary>
		void OnContinue()
		{
			activityState.SetActiveMod(ActivityState.ACCURACY);
			dataProvider.Set("this.runtime.reset_on_start", false);
			activity.reset_on_start = false;
			OnExit();
			dispatcher.Dispatch("COMMAND_LAUNCH_ADVENTURE", activity.id);
		}
		
		void startAdventure()
		{
			// With no_locks set, Energy.use is not called at all because of short-circuit
			// evaluation.
			if( PersistenceModel.main.no_locks || resourceModel.Energy.use(getCost()))
			{
				OnExit();
				dataProvider.Set("this.runtime.reset_on_start", true);
				activity.reset_on_start = true;

				dispatcher.Dispatch("COMMAND_LAUNCH_ADVENTURE", activity.id);
			}
			else
			{
				// Without enough energy the popup still closes, and the shell queues the
				// WaitForEnergy popup followed by a command that reopens this confirm screen for
				// the same activity.
				OnExit();
				Shell shell = new Shell();
				shell.Queue("show_popup WaitForEnergy");
				shell.Queue("map_confirm " + activity.id);
			}
		}

		/// <summary>
		/// A goal total of zero selects the first-play price and any other total the replay price.
		/// int.Parse throws if the config value is not numeric.
		/// </summary>
		int getCost()
		{
			if( activityState.GetGoalsTotal() == 0)
			{
				return int.Parse(configDataService.Get("adv_energy_firstplay"));
			}
			
			return int.Parse(configDataService.Get("adv_energy_replay"));
		}

		void OnExit()
		{
			this.view.Close();
		}
		
		// ***** mods
		void PlayMod(string modType)
		{
			// Stored before the branch so getInviteTitle and the invite result handlers know which
			// mod to report or retry.
			lastModClicked = modType;
			
			// Gated mods open an invite using InviteParams, whose title depends on the
			// lastModClicked value set above.
			if (view.modInvitedGatedByType[modType])
			{
				FacebookService.instance.Invite(InviteParams);
			}
			else
			{
				activityState.SetActiveMod(modType);
	
				// An activity with a timer shows purchase options instead of launching.
				if(!activityState.HasTimer())
				{
					startAdventure();
				}
				else
				{
					view.ShowTimoutPurchaseOptions();
				}
			}
		}
		
		void OnPlaySpeedMod()
		{
			PlayMod( ActivityState.SPEED );
		}
		
		void OnPlayAccuracyMod()
		{
			PlayMod( ActivityState.ACCURACY );
		}
		
		void OnPlayDualMod()
		{
			PlayMod( ActivityState.DUAL );
		}
		
		//***** INVITE GATE LOGIC
		private void RecalculateModGates()
		{
			// Must be cleared because ProcessInviteGate uses Add, which throws on a duplicate key
			// when gates are recomputed after an invite.
			modGateRequirements.Clear();

			view.modInvitedGatedByType[ActivityState.SPEED] 	= ProcessInviteGate(ActivityState.SPEED);
			view.modInvitedGatedByType[ActivityState.ACCURACY] 	= ProcessInviteGate(ActivityState.ACCURACY);
			view.modInvitedGatedByType[ActivityState.DUAL] 		= ProcessInviteGate(ActivityState.DUAL);
			
			view.SetModGates();
		}
		
		/// <summary>
		/// Reads the first gate parameter as the required recipient count; for example, params
		/// ["3"] give 3. No params, or an empty first param, give 0.
		/// </summary>
		private int parseInviteRecipientsNeeded(string modType)
		{
			int inviteRecipientsNeeded = 0;
			
			string requirementString = string.Empty;
			string[] gateParams = activity.getGateParamsForMod(modType);
			
			if(gateParams != null && gateParams.Length > 0)
			{
				requirementString = gateParams[0];//again, the first param will be require recipient count
			}
			
			if(!string.IsNullOrEmpty(requirementString))
			{
				inviteRecipientsNeeded = int.Parse(requirementString);
			}
			
			return inviteRecipientsNeeded;
		}
		
		//returns boolean indiciating whether the mod is gated by invite
		private bool ProcessInviteGate(string modType)
		{
			bool retValue = false;
			
			// Only FBINVITE gates are evaluated; any other gate type leaves the mod ungated here.
			ModGateType gateType = activity.getGateTypeForMod(modType);

			if(gateType == ModGateType.FBINVITE)
			{
				int inviteRecipientsNeeded = parseInviteRecipientsNeeded(modType);
				string resourceID = string.Format(fbInviteModResourceIDTemplate, modType, activity.id);
				
				//is there still an outstanding quota?
				bool inviteQuotaFulfilled = CheckInviteQuota(modType, resourceID, inviteRecipientsNeeded);
				// An unmet quota records the count for the invite title. A met quota is persisted
				// under resourceID, so CheckInviteQuota can pass from the stored flag alone.
				if(!inviteQuotaFulfilled)
				{
					retValue = true;
					modGateRequirements.Add(modType, inviteRecipientsNeeded.ToString());
				}
				else
				{
					// make sure the setting is recorded, this //should// have been handled by the facebook service...
					PersistenceModel.main.setBool(resourceID, true);
				}
			}
			
			return retValue;
		}
		
		/// <summary>
		/// Passes when this session's invite total reaches the requirement or the flag was stored
		/// earlier, and a requirement of 0 always passes. For example, required 3 with 2 invited
		/// and no flag fails. The session total is one count, not tracked per mod.
		/// </summary>
		private bool CheckInviteQuota(string modType, string rID, int required = 0)
		{
			int numberInvited = FacebookService.instance.TotalInvitesThisSession;
			bool b = PersistenceModel.main.getBool(rID);
			return (required <= numberInvited) || b;
		}
		
		void OnInviteComplete(IEvent evt)
		{
			SocialInviteSuccessPayload data = evt.data as SocialInviteSuccessPayload;
			
			int numberInvited = data.invitedUserIDs.Count;
			UnityEngine.Debug.Log("Invite complete! " + numberInvited + " users were invited.");
			
			// Gates are recomputed with the new session total before checking whether the
			// remembered mod is now open; if it is, PlayMod runs again.
			RecalculateModGates();
			if(!view.modInvitedGatedByType[lastModClicked])
			{
				PlayMod(lastModClicked);
			}
			//not worried if the last gate for speed mode, we'll go ahead with starting adventure for accuracy too...
			lastModClicked = null;
		}
		
		void OnInviteFailed(IEvent evt)
		{
			SocialInviteErrorPayload data = evt.data as SocialInviteErrorPayload;
			string error = data.isCancelled ? "Cancelled" : data.errorMsg;
			
			UnityEngine.Debug.Log("Invite Failure! Reason: " + error);
			
			// Only real failures show the error popup; a cancellation just clears lastModClicked.
			if( !data.isCancelled)//throw an error window up
			{
				GameObject confirmCancelWindow = popupFactory.createAndAddPopup("AdvConfirmCancelWindow");
				ConfirmCancelView view = confirmCancelWindow.GetComponent<ConfirmCancelView>();
				if(view != null)
				{
					view.SetParams(new ConfirmParameters
					{
						message = stringService.Get("facebook_invite_gate_invite_error"), 
						buttonLabel = stringService.Get("ok_button")
					});
				}
				else
				{
					UnityEngine.Debug.LogError("MapConfirmMediator: OnInviteFailed: Couldn't find ConfirmView on popup");
				}
			}
			//else, player cancelled, don't bother them...
			lastModClicked = null;
		}
		
		string getInviteTitle()
		{
			// Returns null when no mod is remembered or that mod has no recorded requirement.
			if(string.IsNullOrEmpty(lastModClicked) || !modGateRequirements.ContainsKey(lastModClicked))
			{
				UnityEngine.Debug.LogWarning("MapConfirmMediator: when getting InviteParams, getInviteTitle() could not find the mod selected, or no recipient requirements exist for that mod type");
				return null;
			}
			
			int recipients = System.Convert.ToInt32(modGateRequirements[lastModClicked]);
			// Falls back to a generic phrase when the strings sheet has no entry for this activity
			// name.
			string adventureTitle = VIEW.RENRODEX.Common.Model.Globals.Instance.Get<string>("sheet.strings." + activity.name + ".text") ?? stringService.Get("facebook_invite_gate_this_adventure");
			string title = stringService.Get("facebook_invite_gate_title");
			
			// Formats with the recipient count as argument 0 and the adventure name as argument 1.
			return string.Format(title, recipients, adventureTitle);
		}
		
		/// <summary>
		/// Built fresh on each read, so the title reflects lastModClicked at the moment the invite
		/// starts.
		/// </summary>
		public SocialInviteParams InviteParams
		{
			get{
				return new SocialInviteParams()
				{
					inviteTitle = getInviteTitle(),
					inviteMessage = stringService.Get("facebook_invite_gate_msg"),
					invitePayload = null
				};
			}
		}

		private void LogScreen()
		{
			// For example, id a1 completed by a user whose adventure is not a new-user one logs
			// adv_prelaunch_a1_speed_acuracy_domninion_go; otherwise it logs adv_prelaunch_a1_go.
			string campaingId = "_go";
			if (activityState.IsComplete() && !activityState.IsNewUserAdv()) {
				campaingId = "_speed_acuracy_domninion_go";
			}	

			analytics.LogScreen("adv_prelaunch_"+activity.id + campaingId, null);
		}
	}
}
