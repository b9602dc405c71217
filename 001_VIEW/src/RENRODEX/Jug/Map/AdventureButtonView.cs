/*
 * Shows one adventure button on the map from an ActivityState. init finds the
 * AdventureButtonChallengeElements and hooks the click. setState pushes icons, lock and purchase
 * markers, achievement stars and the timer corner into those elements, then dispatches
 * REGISTER_BUTTON with the activity id. Clicks dispatch PRESSED and setting adventure dispatches
 * CHANGED, both through the inherited dispatcher.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Map
{
	public class AdventureButtonView : BaseMenuView
	{	
		public static readonly string PRESSED = "PRESSED";
		public static readonly string CHANGED = "CHANGED";
		public static readonly string REGISTER_BUTTON = "REGISTER_BUTTON";

		private string _adventure;
		/// <summary>
		/// Last URLs downloaded into the colour and black-and-white icons; each is compared against
		/// the incoming URL so a repeat download is skipped.
		/// </summary>
		private string url;
		private string disabledUrl;

		public AdventureButtonChallengeElements elements;
		
		public AdventureButtonView ()
		{
		}

		public string adventure {
			get{
				return _adventure;
			}
			set{
				_adventure = value;
				// Dispatched on every assignment, even when the value is unchanged.
				dispatcher.Dispatch( CHANGED );
			}
		}
		
		public override void init()
		{			
			elements = GetComponent<AdventureButtonChallengeElements>();
			// A missing elements component or progress label is only logged. The click is hooked
			// only when both elements and its button exist.
			if(elements == null)
			{
				Debug.LogError("Could Not find elements");
			}
			else if (elements.progress == null)
			{
				Debug.LogError("Must provide a progress label reference to " + GetType());
			}
			if (elements != null && elements.button != null)
			{
				EventDelegate.Add(elements.button.onClick, OnButtonClick);
			}
			
			// Finish the initialization
			base.init();
		}
		
		public void OnButtonClick()
		{
			dispatcher.Dispatch(PRESSED);
		}
		
		public void setState( ActivityState state )
		{
			ActivityVO v = state.activity;
			bool purchasableNow = v.IsPurchasableNow();
			bool requiresPurchase = v.RequiresPurchase();
			bool isOwned = v.IsOwned();
			bool justPurchased = state.CheckJustPurchasd();

			// Background Color			
			SetColor(v.backgroundColor);
			
			// Icon			
			SetIcon(v.iconURL);
			SetBWIcon(v.bwIconURL);
			 
			// Title
			SetTitle(Globals.Instance.Get<string>("sheet.strings." + v.name + ".text"));
			
			// How many goals done
			int completed = state.IsComplete() ? state.GetGoalsTotal() : state.GetGoalsCompleted();
			// A complete activity reports total over total whatever the recorded count. For
			// example, 3 of 5 recorded on a complete activity gives 5 and 5.
			SetProgress(completed, state.GetGoalsTotal());

			// Locked + purchasing owned
			SetUnlocked(purchasableNow, isOwned, requiresPurchase, justPurchased);
			ShowPurchasable(purchasableNow);
			
			// Achievements
			bool complete = state.IsComplete();
			// Shown only for complete activities that allow mods; otherwise the achievement
			// display is hidden.
			if(complete && state.activity.AllowMods() )
			{
				NGUITools.SetActive(elements.AchievementDisplay, true);
				ShowAchievements(state);
			}
			else
			{
				NGUITools.SetActive(elements.AchievementDisplay, false);
			}
			
			// Show Timer
			if(state.HasTimer())
			{
				ShowTimer();
			}
			
			//Register
			dispatcher.Dispatch(REGISTER_BUTTON, state.activity.id);	
		}

		/// <summary>
		/// Accuracy and speed light their sprites cumulatively up to three, so speed 2 enables
		/// speed1 and speed2. Total enables exactly one achieve sprite, so total 2 enables only
		/// achieve2. Accuracy 0 deactivates the accuracy objects instead of disabling their
		/// sprites.
		/// </summary>
		public void ShowAchievements(ActivityState state)
		{
			int accuracy = state.GetAchievementAcc();
			int speed = state.GetAchievementSpeed();
			int total = state.GetAchievementTotal();

			if(accuracy == 0)
			{
				NGUITools.SetActive(elements.accuracy1.gameObject, false);
				NGUITools.SetActive(elements.accuracy2.gameObject, false);
				NGUITools.SetActive(elements.accuracy3.gameObject, false);
			}
			else
			{
				NGUITools.SetActive(elements.accuracy1.gameObject, true);
				NGUITools.SetActive(elements.accuracy2.gameObject, true);
				NGUITools.SetActive(elements.accuracy3.gameObject, true);

				elements.accuracy1.enabled = accuracy >= 1;
				elements.accuracy2.enabled = accuracy >= 2;
				elements.accuracy3.enabled = accuracy >= 3;
			}

			elements.achieve1.enabled = total == 1;
			elements.achieve2.enabled = total == 2;
			elements.achieve3.enabled = total == 3;
		
			elements.speed1.enabled = speed >= 1;
			elements.speed2.enabled = speed >= 2;
			elements.speed3.enabled = speed >= 3;
		}

		/// <summary>
		/// Not owned with no outstanding requirement shows the bought-but-locked marker and hides
		/// progress. Purchasable now hides both. Otherwise the marker is hidden, and progress is
		/// hidden only when not owned. Progress is never reactivated here, and the purchase effect
		/// is turned on whenever justPurchased is set, in every branch.
		/// </summary>
		public void SetUnlocked(bool isPurchasableNow, bool owned, bool hasUnpurchasedReq, bool justPurchased)
		{
			if( !owned && !hasUnpurchasedReq)
			{
				NGUITools.SetActive(elements.BoughtButLocked, true);
				NGUITools.SetActive(elements.progress, false);
			}
			else if( isPurchasableNow )
			{
				NGUITools.SetActive(elements.BoughtButLocked, false);
				NGUITools.SetActive(elements.progress, false);
			}
			else
			{
				NGUITools.SetActive(elements.BoughtButLocked, false);

				if(!owned)
				{
					NGUITools.SetActive(elements.progress, false);
				}
			}
			if(justPurchased)
			{
				NGUITools.SetActive(elements.Purchase_FX, true);//show fx for buying
			}	
		}
		
		public void SetHighlight(bool _enabled)
		{
			elements.highlight.enabled = _enabled;
		}
		
		public void SetProgress(int completed, int total)
		{

		}
		
		public void SetColor(Color col)
		{
		}
		
		/// <summary>
		/// Returns early when there are no icon textures or the URL matches the cached one, so
		/// repeated setState calls do not re-download. SetBWIcon does the same for bw_icons with
		/// its own cache.
		/// </summary>
		public void SetIcon(string imageUrl)
		{
			if( elements.icons == null || elements.icons.Length == 0)
			{
				UnityEngine.Debug.Log("We don't need to download an icon at all...");
				return;
			}

			if( url == imageUrl)
			{
				return;
			}

			url = imageUrl;
			SetAllIcons(imageUrl, elements.icons);
		}

		public void SetBWIcon(string imageUrl)
		{
			if( elements.bw_icons == null || elements.bw_icons.Length == 0)
			{
				UnityEngine.Debug.Log("We don't need to download an icon at all...");
				return;
			}

			if(disabledUrl == imageUrl)
			{
				return;
			}

			disabledUrl = imageUrl;
			SetAllIcons(imageUrl, elements.bw_icons);
		}
		
		public void SetTitle(string t)
		{
		}

		void SetAllIcons(string imageUrl, UITexture[] textures)
		{
			foreach(UITexture tex in textures)
			{
				DownloadImage(imageUrl, tex);
			}
		}
		
		/// <summary>
		/// False only deactivates the corner and leaves the store and timer flags as they were.
		/// setState calls ShowTimer after this, so a timer takes over the corner even when the
		/// activity is purchasable.
		/// </summary>
		public void ShowPurchasable(bool showPurchasable)
		{
			NGUITools.SetActive(elements.corner, showPurchasable);
			
			if(showPurchasable)
			{
				elements.store.enabled = true;
				elements.timer.enabled = false;
			}		
		}

		public void ShowTimer()
		{
			NGUITools.SetActive(elements.corner, true);
			elements.store.enabled = false;
			elements.timer.enabled = true;
		}
	}
}
