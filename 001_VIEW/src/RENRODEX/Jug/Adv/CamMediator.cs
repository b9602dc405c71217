/*
 * Points the adventure camera from model events and tracks player idleness. Actor, script element
 * and goal changes, and also CONTINUE_GOAL, re-run onEngage, which passes the active actor, camera
 * type and optional goal camera transform to CamView. GOAL_DISENGAGED falls back to the default
 * camera, and CHANGE_FOCUS aims at a given actor. currentTarget and currentCamType hold what was
 * last sent, so onDisengage and onChangeFocus can skip repeats.
 */
using System;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.ACC;

using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Manager;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class CamMediator : EventMediator
	{
		private float timer;
		/// <summary>
		/// Seconds without activity before UI_IDLE is sent.
		/// </summary>
		public float idleTime = 8f;
		/// <summary>
		/// Limits UI_IDLE to one dispatch until the timer resets.
		/// </summary>
		private bool idleTriggered = false;
		
		private ActorVO currentTarget;
		public CamType currentCamType;
		
		[Inject]
		public IAdvModel model{get;set;}

		[Inject]
		public IManagerModel managerModel {get;set;}

		[Inject]
		public ILoadingService loadingService{get;set;}

		[Inject]
		public CamView view{get;set;}
			
		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher{get;set;}
		
		public override void OnRegister()
		{
			dispatcher.AddListener("MODEL_ACTOR_CHANGED", onEngage);
			dispatcher.AddListener("MODEL_SCRIPT_ELEMENT_CHANGED", onEngage);
			dispatcher.AddListener("MODEL_GOAL_CHANGED", onEngage);
			dispatcher.AddListener("GOAL_DISENGAGED", onDisengage);
			dispatcher.AddListener("CHANGE_FOCUS", onChangeFocus);
			dispatcher.AddListener("CONTINUE_GOAL", onEngage);
			view.dispatcher.AddListener(CamView.CLICK_NAVIGATE, onClickNavigate);
			view.dispatcher.AddListener(CamView.UI_EVENT, resetTimer);
			model.dispatcher.AddListener("CAMERA_CENTER_CHANGED", onCameraCenterChanged);	
			view.init();
			// Applies the current face camera position once at registration, before any change
			// event arrives.
			onCameraCenterChanged();
		}
		
		public override void OnRemove()
		{
			dispatcher.RemoveListener("MODEL_ACTOR_CHANGED", onEngage);
			dispatcher.RemoveListener("MODEL_SCRIPT_ELEMENT_CHANGED", onEngage);
			dispatcher.RemoveListener("MODEL_GOAL_CHANGED", onEngage);
			dispatcher.RemoveListener("GOAL_DISENGAGED", onDisengage);
			dispatcher.RemoveListener("CHANGE_FOCUS", onChangeFocus);
			dispatcher.RemoveListener("CONTINUE_GOAL", onEngage);
			view.dispatcher.RemoveListener(CamView.CLICK_NAVIGATE, onClickNavigate);
			view.dispatcher.RemoveListener(CamView.UI_EVENT, resetTimer);
			model.dispatcher.RemoveListener("CAMERA_CENTER_CHANGED", onCameraCenterChanged);	
		}
		
		void Update()
		{
			// A visible loader, a moving player, an open game menu or an active goal each count as
			// activity and hold the timer at zero.
			bool resetTimerFlag = false;
			
			if (loadingService.visible)
			{
				resetTimerFlag = true;
			}
			else if (model.isPlayerMoving)
			{
				resetTimerFlag = true;
			}
			else if (managerModel.showGameMenu)
			{
				resetTimerFlag = true;
			}
			else if (model.activeGoal != null)
			{
				resetTimerFlag = true;
			}
			
			
			if (resetTimerFlag)
			{
				resetTimer();
			}
			else
			{
				// The check comes before the frame time is added, so with idleTime 8 UI_IDLE goes
				// out on the frame after timer passes 8 seconds.
				if (timer > idleTime && !idleTriggered)
				{
					crossDispatcher.Dispatch ("UI_IDLE");
					idleTriggered = true;
				}
				timer += UnityEngine.Time.deltaTime;
			}
		}
		
		/// <summary>
		/// Also runs on each UI_EVENT from the view.
		/// </summary>
		private void resetTimer()
		{
			timer = 0;
			idleTriggered = false;
		}
		
		private void onEvent()
		{
			resetTimer();
		}

		private void onEngage()
		{
			// Without an active goal, an active actor or the actor's GameObject, the camera
			// returns to the default.
			if (model.activeGoal == null || model.activeActor == null || model.activeActor.gameObject == null)
			{
				onDisengage();
			}
			else
			{
				ActorVO actor = model.activeActor;
				// FACE is used when there is no active script element.
				CamType type = CamType.FACE;
				UnityEngine.Transform goalCameraPosition = null;
				
				//find out what we should focus on
				ScriptElementVO scriptElement = model.activeScriptElement;
				if (scriptElement != null)
				{
					type = scriptElement.cameraType;
					// The named position is looked up in ArtCodeContractLibrary under
					// GoalCameraPosition; when none is found, a warning is logged and the view
					// gets a null position.
					if(!String.IsNullOrEmpty(scriptElement.cameraPosition))
					{
						ArtCodeContract contract = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.GoalCameraPosition, scriptElement.cameraPosition);
						if (contract != null)
						{
							goalCameraPosition = contract.transform;
						}
						else
						{
							UnityEngine.Debug.LogWarning("Could not find ArtCodeContract goal camera position for " + scriptElement.cameraPosition); 
						}
					}
				}

				view.SetInfo(actor, goalCameraPosition, type);
				currentTarget = actor;
				currentCamType = type;
			}
		}

		private void onDisengage()
		{
			// Acts only when something is targeted, so repeated disengages don't resend the
			// default.
			if (currentTarget != null)
			{
				view.SetInfo(null, null, CamType.DEFAULT);
				currentTarget = null;
				currentCamType = CamType.DEFAULT;
			}
		}
        private void onChangeFocus(IEvent evt)
        {

            FocusParams focusParams = evt.data as FocusParams;
            if (focusParams == null)
            {
                UnityEngine.Debug.LogError("CamMediator: onChangeFocus: could not get FocusParams");
                return;
            }

            // With neither an actor nor an item, the active goal is re-engaged; a focus naming
            // only an item changes nothing here.
            if (focusParams.actor == null && focusParams.item == null)
            {
                
                onEngage ();
            }            
            if (focusParams.actor != null)
            {
                // Skips SetInfo when the same actor and camera type are already set.
                if (currentTarget != focusParams.actor || currentCamType != focusParams.camType)
                {
                    view.SetInfo(focusParams.actor, null, focusParams.camType);
                    currentTarget = focusParams.actor;
                    currentCamType = focusParams.camType;
                }
            }
            

        }
		private void onCameraCenterChanged()
		{
			view.SetFaceCameraPosition (model.faceCameraPosition);
		}	
		
		private void onClickNavigate (IEvent evt)
		{
			// Acts only when free navigation is enabled; evt.data must be a boxed Vector3, which
			// is sent as the player's MOVE_TO target with direction ignored.
			if (model.configValues.free_navigation_enabled)
			{
				dispatcher.Dispatch("MOVE_TO", new NavigateParams() { actorID = model.playerActorId, position = (UnityEngine.Vector3)evt.data, ignoreDirection = true});
			}
		}
}
}
