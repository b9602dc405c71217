/*
 * Plays a triggered animation looked up by ID in the art-code contract library. With an actor, it
 * dispatches ACTOR_ANIMATE for that actor; with no actor, it starts the MecanimControl found under
 * the contract. With waitForCompletion set, the action stays open until ACTOR_ANIMATION_COMPLETE
 * arrives for that actor, or until the MecanimControl end callback fires. Otherwise it finishes
 * right after starting. Finish always unregisters the completion listener.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.ACC;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionPlayAnimation : ScriptActionBase
	{
		public const string ActionKey = "play_animation";

		public ScriptActionPlayAnimation(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5)
		{
			theAnimationID = p1.String;
			theActor = p2.Actor;
			waitForCompletion = p3.Boolean;


			// The contract and its controller are resolved once, at construction. The controller
			// stays null when the contract is missing or has no Animator.
			contract = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.GoalTriggeredAnimation, theAnimationID);
			if (contract != null && contract.GetComponent<Animator>() != null)
			{
				controller = contract.GetComponent<Animator>().runtimeAnimatorController;
			}
		}

		/// <summary>
		/// Parameter slots: 0 is the animation ID string, 1 the target actor, 2 whether to wait for
		/// completion.
		/// </summary>
		public static Type GetActionParamType(int index)
		{
			switch (index)
			{
				case 0:
					return typeof(string);
				case 1:
					return typeof(ActorVO);
				case 2:
					return typeof(bool);
				default:
					return null;
			}
		}

		private string theAnimationID { get; set; }
		private ActorVO theActor { get; set; }
		private bool waitForCompletion { get; set; }
		RuntimeAnimatorController controller;
		ArtCodeContract contract;

		protected override bool ValidateParams()
		{
			// Needs an ID plus either an actor or a contract. An actor alone passes here, and
			// Execute then stops on the missing controller.
			return !string.IsNullOrEmpty(theAnimationID) && (theActor != null || contract != null);
		}

		protected override bool Execute()
		{
			if(theActor != null)
			{
				if(controller == null)
				{
					Debug.LogError("ScriptActionPlayAnimation: Could not find animator controller on Animator for animation id: "+theAnimationID);
					Finish();
					return false;
				}
				// Only the first clip of the controller is played.
				var clip = controller.animationClips[0];
				if(clip == null)
				{
					Debug.LogWarning("ScriptActionPlayAnimation: Could not find clip in controller: "+controller.name);
					Finish();
					return false;
				}
				// Registered even when not waiting; the immediate Finish below removes it again.
				RegisterListeners();
				AnimationProperties prop = contract.GetComponent<AnimationProperties>();
			
				dispatcher.Dispatch("ACTOR_ANIMATE", new ActorAnimateParams {type = ActorAnimateType.TRIGGERED, actor = theActor, clip = clip, properties = prop});
				if(!waitForCompletion)
				{
					Finish();
				}
			}else{
				MecanimControl mControl = contract.GetComponentInChildren<MecanimControl>();
				if(mControl == null)
				{
					Debug.LogWarning("ScriptActionPlayAnimation: Could not find MecanimControl on the Art-Code Contract with ID: "+contract.id);
					Finish();
					return false;
				}
				mControl.Play();
				if(waitForCompletion){
					mControl.OnAnimationEnd += delegate (AnimationData animationData) {
						Finish();
						return;
					};
				} else{
					Finish();
				}

			}

			return true;
		}

		void onAnimComplete(IEvent evt)
		{
			var p = evt.data as ActorAnimateParams;
			// Completion events for other actors are ignored, so only this action's actor ends the
			// wait.
			if(p.actor.id != theActor.id)
			{
				return;
			}
			Finish();
			return;
		}

		private void RegisterListeners()
		{
			if (!dispatcher.HasListener("ACTOR_ANIMATION_COMPLETE", onAnimComplete))
			{
				dispatcher.AddListener("ACTOR_ANIMATION_COMPLETE", onAnimComplete);
			}

		}


		private void RemoveListeners()
		{
			if (dispatcher.HasListener("ACTOR_ANIMATION_COMPLETE", onAnimComplete))
			{
				dispatcher.RemoveListener("ACTOR_ANIMATION_COMPLETE", onAnimComplete);
			}

		}

		protected override void Finish()
		{
			RemoveListeners();
			// After an abort the listener is still removed, but the base finish is skipped.
			if (!aborted)
			{
				base.Finish();
			}
		}
	}
}
