/*
 * Shows the adventure reward popup, and SetParams must run before init. SetParams stores the
 * AdventureRewardPopupParameters, fills the count labels, toggles sections and lights stars and a
 * trophy. init reads those parameters when icon is linked, wires the replay and return buttons,
 * shows the menu and hides the return-to-map section. Leaving goes out as RETURN_PRESSED, either
 * from the buttons or when lifetime runs out in Update. onSkipAll steps through two skip stages
 * that restart delayed tweens.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class AdventureRewardPopupView : BaseMenuView, VIEW.RENRODEX.Jug.Common.ISocialShareable
	{
		/// <summary>
		/// These are the skip stages advanced by onSkipAll: noSkip, then skip1, then skip2, which
		/// stays until ResetSkipState.
		/// </summary>
		private enum skipStates { noSkip, skip1, skip2 };
		
		public static readonly string REPLAY_PRESSED = "REPLAY_PRESSED";
		public static readonly string RETURN_PRESSED = "RETURN_PRESSED";

		private AdventureRewardPopupParameters p;

		public UILabel newWordsNumLabel;
		public UILabel conversationsNumLabel;
		public UILabel accuracyLabel;
		public UILabel elapsedTimeLabel;
		
		public GameObject accuracySection;
		public GameObject speedSection;
		public GameObject trophySection;
		public GameObject modsSection;
		public GameObject newlyLearnedSection;
		public GameObject tutorialReturnButtonSection;
		public UISprite accuracyStar1;
		public UISprite accuracyStar2;
		public UISprite accuracyStar3;
		public UISprite speedStar1;
		public UISprite speedStar2;
		public UISprite speedStar3;
		public UISprite trophyBronze;
		public UISprite trophySilver;
		public UISprite trophyGold;
		public UIButton replayActivityButton;
		public UIButton returnToMapButton;
		public UIButton tutorialReturnToMapButton;
		public GameObject replayButtonSection;
		public GameObject returnToMapButtonSection;
		public UITexture icon;

		/// <summary>
		/// Seconds before Update dispatches RETURN_PRESSED on its own; a negative value turns the
		/// timeout off.
		/// </summary>
		public float lifetime = 8f;

		public TweenReferences mapButtonTweenReference;
		public TweenReferences[] otherTweenReference;
		private skipStates curSkipStage;
		
		public int xpCount {get;set;}
		public string activityID {get;set;}

		public UIButton facebookShare;
		public UIButton facebookInvite;
		public GameObject facebookShareInProgress;
		public GameObject facebookShareComplete;
		
		private UISprite[] accuracyStars;
		private UISprite[] speedStars;
		private UISprite[] trophies;
		
		private float timer;
		/// <summary>
		/// Copied from the parameters; it decides what the replay button does.
		/// </summary>
		private bool failed;
		
		public int cost;
		
		public override void init()
		{
			// The click handler is added only if both return buttons are linked, though only
			// returnToMapButton's click gets it.
			if( returnToMapButton != null && tutorialReturnToMapButton != null )
			{
				EventDelegate.Add(returnToMapButton.onClick, onReturnToMap);
			}
			else
			{
				Debug.LogError("UI gameobject links not setup properly in AdventureRewardsPopupView");
			}

			if( replayActivityButton != null )
			{
				EventDelegate.Add(replayActivityButton.onClick, onReplayActivity);
			}
			else
			{
				Debug.LogError("UI gameobject links not setup properly in AdventureRewardsPopupView");
			}
			
			base.init();
			base.Show();

			if(icon != null && !string.IsNullOrEmpty(p.iconURL))
			{
			}
			
			curSkipStage = skipStates.noSkip;
			returnToMapButtonSection.SetActive(false);
		}
		
		public override void SetParams(object parameters)
		{
			p = parameters as AdventureRewardPopupParameters;
			
			if(p != null)
			{
				//Shared params
				if(accuracyStars == null)
				{
					// Slot 0 is null, so a count of n lights slots 1 to n; the arrays are built on
					// the first call and reused afterwards.
					accuracyStars = new UISprite[] { null, accuracyStar1, accuracyStar2, accuracyStar3 };
					speedStars = new UISprite[] { null, speedStar1, speedStar2, speedStar3 };
					// Levels 0 and 1 both map to bronze, then come silver and gold, so trophyLevel
					// must be 0 to 3.
					trophies = new UISprite[] { trophyBronze, trophyBronze, trophySilver, trophyGold };
				}
				
				newWordsNumLabel.text = p.newWordsNum.ToString();
				conversationsNumLabel.text = p.conversationsNum.ToString();
				failed = p.failed;
				
				// On a failed run the speed and trophy sections keep whatever active state they
				// already had.
				if(!p.failed)
				{
					accuracyLabel.text = p.accuracyPercentage.ToString();
					elapsedTimeLabel.text = p.speedElapsedTime;
					
					NGUITools.SetActive(speedSection, p.showSpeed);
					NGUITools.SetActive(trophySection, p.showTrophy);
				}
				
				accuracySection.SetActive(p.showAccuracy);
				NGUITools.SetActive(accuracySection, p.showAccuracy);
				NGUITools.SetActive(modsSection, p.showMods);
				
				// Hides every star and trophy first, so stars from an earlier call don't linger.
				resetStarsAndTrophies();
				
				// The loop is inclusive: accuracyStarsCount 2 visits slot 0 (null, skipped), then
				// 1 and 2, lighting two stars, so counts must be 0 to 3.
				for(int i = 0; i <= p.accuracyStarsCount; i++)
				{
					UISprite s = accuracyStars[i];
					
					if(s != null)
					{
						NGUITools.SetActive(s.gameObject, true);
					}
				}		
				
				for(int i = 0; i <= p.speedStarsCount; i++)
				{
					UISprite s = speedStars[i];
					
					if(s != null)
					{
						NGUITools.SetActive(s.gameObject, true);
					}
				}					
				
				NGUITools.SetActive(trophies[p.trophyLevel].gameObject, true);
			}
		}
		
		private void resetStarsAndTrophies()
		{
			foreach(UISprite s in accuracyStars)
			{
				if(s != null)
				{
					NGUITools.SetActive(s.gameObject, false);
				}
			}
			
			foreach(UISprite s in speedStars)
			{
				if(s != null)
				{
					NGUITools.SetActive(s.gameObject, false);
				}
			}
			
			foreach(UISprite s in trophies)
			{
				if(s != null)
				{
					NGUITools.SetActive(s.gameObject, false);
				}
			}
		}
		
		private void onReplayAccuracy()
		{
			dispatcher.Dispatch(REPLAY_PRESSED, ActivityState.ACCURACY);
		}
		
		private void onReplaySpeed()
		{
			dispatcher.Dispatch(REPLAY_PRESSED, ActivityState.SPEED);
		}
		
		private void onReplayBoth()
		{
			dispatcher.Dispatch(REPLAY_PRESSED, ActivityState.DUAL);
		}
		
		/// <summary>
		/// A failed run replays in accuracy mode; a passed one acts the same as returning to the
		/// map.
		/// </summary>
		private void onReplayActivity()
		{
			if(failed)
			{
				dispatcher.Dispatch(REPLAY_PRESSED, ActivityState.ACCURACY);
			}
			else
			{
				onReturnToMap();
			}
		}
		
		public void onReturnToMap()
		{	
			ResetSkipState();
			dispatcher.Dispatch(RETURN_PRESSED);
		}
		
		void ResetSkipState()
		{
			curSkipStage = skipStates.noSkip;
		}
		
		/// <summary>
		/// The first call plays each otherTweenReference's tweensIn. Every later call is at skip2,
		/// which plays tweensOut and also the map button's tweensIn; the early return leaves the
		/// map button tweens untouched before skip2.
		/// </summary>
		public void onSkipAll() 
		{
			switch (curSkipStage)
			{
				case skipStates.noSkip:
					curSkipStage = skipStates.skip1;
					break;
				case skipStates.skip1:
					curSkipStage = skipStates.skip2;
					break;
			}
			if (otherTweenReference.Length > 0)
				foreach (TweenReferences tweenReferences in otherTweenReference)
			{

				if (curSkipStage == skipStates.skip1)
				{
					ResetDelayAndPlayTweens(tweenReferences.tweensIn);
				}
				else if (curSkipStage == skipStates.skip2)
				{
					ResetDelayAndPlayTweens(tweenReferences.tweensOut);
				}
			}
			if (mapButtonTweenReference != null)
			{
				if (curSkipStage != skipStates.skip2) return;
				UITweener[] mapButtonTweens = mapButtonTweenReference.tweensIn;
				if (mapButtonTweens.Length > 0)
				{
					foreach (UITweener tween in mapButtonTweens)
					{
						SetTweenToEnd(tween);
					}
				}

			}
		}
		
		void ResetDelayAndPlayTweens(UITweener[] tweens)
		{
			UITweener[] tw = tweens;
			if (tw.Length > 0)
			{
				foreach(UITweener t in tw)
				{
					SetTweenToEnd(t);
				}
			}
		}
		
		/// <summary>
		/// Acts only on tweens with a positive delay, clearing the delay and restarting the tween
		/// forward from its beginning; tweens without a delay are left alone.
		/// </summary>
		void SetTweenToEnd(UITweener t)
		{
			if(t.delay>0)
			{
				t.delay = 0;
				t.PlayReverse();
				t.ResetToBeginning();
				t.PlayForward();
			}
		}
		
		public override void Update() 
		{
			base.Update();
			// The timer stops counting once it reaches lifetime, so RETURN_PRESSED fires once;
			// with lifetime 8 that is the first frame where the accumulated time reaches 8
			// seconds.
			if (lifetime >= 0f && timer < lifetime)
			{
				timer += Time.deltaTime;
				if (timer >= lifetime)
				{
					dispatcher.Dispatch(RETURN_PRESSED);
				}
			}
		}
		
		public bool ShareReady
		{
			get { return true; }
		}
		
		public UIButton ShareButton
		{
			get { return facebookShare; }
		}
			
		public GameObject ShareInProgressGameObject
		{
			get { return facebookShareInProgress; }
		}
			
		public GameObject ShareCompleteGameObject
		{
			get { return facebookShareComplete; }
		}
			
		/// <summary>
		/// Both share callbacks only log the outcome.
		/// </summary>
		public Action OnShareComplete
		{
			get { return () => { Debug.Log("Share complete!"); }; }
		}
					
		public Action<SocialShareErrorPayload> OnShareFail
		{ 	
			 get { return (SocialShareErrorPayload payload) => 
			 	{ 
			 		// A cancelled share logs "Cancelled" instead of the payload's error message.
			 		string errorMessage = payload.isCancelled ? "Cancelled" : payload.errorMsg;
			 		Debug.Log("Share Failure! Reason: " + errorMessage); 
			 	}; 
			 }
		}
		
		public SocialShareParams ShareParams
		{
			// Built fresh on each read, passing xpCount as text alongside activityID.
			get { return new SocialShareParams { shareMessage = "adventure_reward_window_fb_share_message", activityID = activityID, xp = xpCount.ToString(), actionType = "COMPLETED_ADVENTURE"}; }
		}
	}
}
