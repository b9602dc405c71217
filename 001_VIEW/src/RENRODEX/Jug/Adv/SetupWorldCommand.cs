using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using VIEW.Viewboards;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Common.Progress.Tutorials;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;


/**
 * This command sets up the game world so that the player is
 * ready to start playing.
 * */
namespace VIEW.RENRODEX.Jug.Adv
{
	public class SetupWorldCommand : strange.extensions.command.impl.EventCommand
	{
		[Inject( strange.extensions.context.api.ContextKeys.CONTEXT_VIEW )]
		public GameObject contextView { get; set; }

		
		[Inject]
		public IAdvModel model { get; set; }

		[Inject]
		public ITimingService timer { get; set; }

		[Inject]
		public IEventTimerService eventTimer { get; set; }

		[Inject]
		public IGameConfigModel gameConfigModel { get; set; }

		[Inject]
		public IObjectivesModel objectivesModel { get; set; }

		private LevelSetup levelSetup;

		private List<ActorAnimateParams> ambientAnimPendingEvents = new List<ActorAnimateParams>();

		/** Entry point of command */
		public override void Execute()
		{
			timer.Start( "Prepare World" );

			GameObject levelSetupGO = GameObject.FindGameObjectWithTag( Tags.LevelSetup );
			levelSetup = levelSetupGO.GetComponent<LevelSetup>();
			ArtCodeContractLibrary.Instance.RegisterAll();
			// Channels are created first so that viewboard views added later find their channel
			// already present.
			CreateContentChannels();
			// Actors must be set up before SetupAmbientAnimations, which reads vo.actor for
			// pending events, and before SetPlayerSpecificSettings renames and retags the player
			// objects set by SetActorInfo.
			SetupActors();
			SetupAmbientAnimations();
			addComponentByLabel(ArtLabels.Boundaries);
			addComponentByTag( CommonTags.Player );
			addComponentByLabel(ArtLabels.TeleporterSource);
			addComponentByLabel(ArtLabels.Viewboard);
			addComponentByLabel(ArtLabels.AmbientAudio);
			addComponentByLabel(CommonArtLabels.DebugObject);
			addComponentByLabel(CommonArtLabels.SkyboxCameraBounds);
			addComponentByLabel(CommonArtLabels.SkyboxObject);
			addComponentByLabel(CommonArtLabels.SkyboxSun);
			addComponentByLabel(ArtLabels.Vocab);
			// This runs after SetupActors, so the player's name, tag and layer replace the actor
			// id, Conversable tag and Actor layer set there, and its run speed replaces the 1f
			// given to every actor.
			SetPlayerSpecificSettings();
			// Restoring saved actor state must follow SetupActors, which warps every actor to its
			// spawn point; run in the other order, the spawn warp would overwrite the saved
			// position.
			RestoreActorState();
			// The camera comes after the skybox labels are processed, because SetupSkyboxCamera
			// reads Camera.main before GetMainCamera can retag or create a camera.
			SetupCamera();
			SetupGoalIndicators();
            
            // The click blocker's collider is disabled only now, after setup, to let clicks
            // through; this throws if no object has the tag or it has no collider.
            Collider clickBlocker = GameObject.FindGameObjectWithTag(Tags.ClickBlocker).GetComponentInChildren<Collider>();
            clickBlocker.enabled = false;
            
			timer.Stop( "Prepare World" );
			timer.Stop ("Adventure Full Load");

			// Hydrate the touch-tag tag so the TouchTagButton will appear gray
			// if the tag is not encountered in the world
			// Gather the list of all the tags from the art-code contract
		    ArtCodeContract[] tagList = ArtCodeContractLibrary.Instance.FindAll(ArtLabels.Touchtag);
			// A HashSet drops duplicate contract ids, so each tag is recorded once.
			HashSet<string> collectedValidTags = new HashSet<string>();

			// Only register the tags that exist as art-code contract ids
			foreach (ArtCodeContract tag in tagList)
			{
				collectedValidTags.Add(tag.id);
			}

			// Set the current level name (there are some tag names that match
			// continent names, and should be separated between the levels
			Globals.Instance.Set("runtime.adv.level_name", model.configValues.level_name);
			Globals.Instance.Set("runtime.adv.available_tags", collectedValidTags);

            AdvFiniteController.main.state.WorldIsSetUp();

			// Add a delay to see if the dynamic skybox works better
			// without the loading screen up.  
            Retain();
            // Ambient animation events are held for one second and then dispatched together, so
            // they go out only after the world setup in this method has finished.
            eventTimer.RunOnce(PostStartCommandSetUp, 1f);

            // Force unlock touch tag
            if (model.activity.id == "mini_level_1" && Globals.Instance.Get<TagTutorialStates>("progress.tutorial.touch_tag") != TagTutorialStates.COMPLETE)
            {
                // NOTE update if touch tag tutorial is not the first one in the set
                Globals.Instance.Set("progress.tutorial.touch_tag", TagTutorialStates.ACTIVE);
                Globals.Instance.Set("runtime.touchtag.enabled", "Tutorial");
            }
        }

        private void PostStartCommandSetUp()
        {
            // Dispatch must happen before Release, because the dispatcher belongs to the command
            // and is not used after it is released.
            SendAmbientAnimEvents();
            Release();
        }

        private void addComponentByTag(string tag)
	    {
	        GameObject[] gas = GameObject.FindGameObjectsWithTag(tag);

	        switch (tag)
	        {
	            case "ConversationUI":
	                foreach (GameObject ga in gas)
	                {
	                    ga.AddComponent<ConversationUIView>();
	                }
	                break;
	        }
	    }

		private void addComponentByLabel( string label )
		{
			// Add components to art-code contract objects
			ArtCodeContract[] contracts = ArtCodeContractLibrary.Instance.FindAll( label );
            
			// Labels with no case here are looked up but given no components; each label must
			// match one of these literal strings exactly.
			switch ( label )
			{
				case "boundaries":
					foreach (ArtCodeContract contract in contracts)
					{
						SetupBoundaries ( contract );
					}
					break;
				case "vocab":
					foreach ( ArtCodeContract contract in contracts )
					{
						SetupVocab( contract );
					}
					break;
				
				case "teleporterSource":
					foreach (ArtCodeContract contract in contracts)
					{
						SetupTeleportSource ( contract );
					}
					break;
				
				case "viewboard":
					foreach (ArtCodeContract contract in contracts)
					{
						ViewboardView viewboard = contract.gameObject.AddComponent<ViewboardView>();
						viewboard.id = contract.id;
					}
					break;
				
				case "ambientAudio":
					foreach (ArtCodeContract contract in contracts)
					{
						SetupAmbientAudio(contract);
					}
					break;
				
				case "debug":
					foreach (ArtCodeContract contract in contracts)
					{
						// Debug objects are destroyed at the end of the frame, not at once, so
						// they still exist for the rest of this setup.
						UnityEngine.Object.Destroy(contract.gameObject);
					}
					break;

				case "skyboxCameraBounds":
					foreach (ArtCodeContract contract in contracts)
					{
						SetupSkyboxCamera (contract);
					}
					break;
				
				case "skyboxObject":
					foreach (ArtCodeContract contract in contracts)
					{
						SetupSkyboxObject (contract);	
					}
					break;
				
				case "skyboxSun":
					foreach (ArtCodeContract contract in contracts)
					{
						SetupSkyboxObject (contract);	
					}
					break;
			}
		}

		private void SetPlayerSpecificSettings()
		{
			ActorVO playerActor = model.getActorByID (model.playerActorId);
			playerActor.maxSpeed = model.configValues.avatar_run_speed;
			playerActor.runDistance = model.configValues.avatar_run_distance;
			playerActor.maleObject.name = "Player male";
			playerActor.femaleObject.name = "Player female";
			playerActor.maleObject.tag = CommonTags.Player;
			playerActor.femaleObject.tag = CommonTags.Player;
			playerActor.maleObject.layer = CommonLayers.Instance.IgnoreRaycast_int;
			playerActor.femaleObject.layer = CommonLayers.Instance.IgnoreRaycast_int;
		}

        public static Transform GetMainCamera()
	    {
	        //Check for the camera with the mainCamera Tag
	        if (Camera.main != null)
	        {
	            return Camera.main.transform;
	        }

	        //Look for an active camera that has an AudioListener
	        Camera[] cameraArray = UnityEngine.Object.FindObjectsOfType<Camera>();
	        foreach (Camera cam in cameraArray)
	        {
	            AudioListener audioListener = cam.GetComponent<AudioListener>();
	            if (audioListener != null)
	            {
	                // The tag is set on the first camera with an AudioListener, so later
	                // Camera.main lookups return the same camera.
	                if (cam.tag != "MainCamera")
	                    cam.tag = "MainCamera";
	                return cam.gameObject.transform;
	            }
	        }

	        //If we don't find a camera we create one
	        GameObject c = new GameObject("Camera");
	        c.AddComponent<Camera>();
	        c.AddComponent<AudioListener>();
	            

	        if (c.tag != "MainCamera")
	            c.tag = "MainCamera";
	        return c.transform;

	    }

		private void SetupCamera()
		{
            Transform mainCam = GetMainCamera();

			GameObject cameraController = UnityEngine.Object.Instantiate(levelSetup.cameraPrefab);
			cameraController.transform.parent = this.contextView.transform;
			cameraController.AddComponent<CamView>();

            //Set the main camera as a child of the camera controller. This will mimic the Editor Game View.
		    mainCam.transform.parent = cameraController.transform;
            mainCam.transform.localPosition = Vector3.zero;
			mainCam.transform.localRotation = Quaternion.identity;
			mainCam.transform.localScale = Vector3.one;

			Camera mainCamera = mainCam.GetComponent<Camera>();
		    mainCamera.cullingMask = LayerMask.GetMask("Default", "TransparentFX", "Ignore Raycast", "Water");

			// Make sure the camera is awake and looking at the actor
			CamControl camControl = cameraController.GetComponent<CamControl>();
			camControl.actor = model.getActorByID(model.playerActorId);

            // Disable all other audio listeners that are not the main camera
            AudioListener[] audioListeners = UnityEngine.Object.FindObjectsOfType<AudioListener>();
		    foreach (AudioListener audioListener in audioListeners)
		    {
                Transform aTransform = audioListener.transform;
                Transform camTransform = mainCam.transform;
                // Every other listener is turned off by deactivating its whole GameObject, not
                // just the component, because Unity expects one active AudioListener.
                if (aTransform != camTransform)
		        {
		            NGUITools.SetActive(audioListener.gameObject, false);
		        }
		    }
            
		}

		private void RemoveLoadingScreen()
		{
			GameObject loadingScreen = GameObject.FindGameObjectWithTag( CommonTags.LoadingScreen );
			if ( loadingScreen != null )
			{
				VIEW.RENRODEX.Jug.Loader.LoadingView loadingScreenView = loadingScreen.GetComponent<VIEW.RENRODEX.Jug.Loader.LoadingView>();
				if ( loadingScreenView )
				{
					loadingScreenView.FadeOut();
				}
			}
		}

		private void SendAmbientAnimEvents()
		{
			foreach (ActorAnimateParams pendingEvent in ambientAnimPendingEvents)
			{
				dispatcher.Dispatch("ACTOR_ANIMATE", pendingEvent);
			}
		}

		private void SetupAmbientAnimations()
		{
			if (model.ambientAnimations == null || model.ambientAnimations.Count == 0)
				return;

			ArtCodeContract[] aacs = ArtCodeContractLibrary.Instance.FindAll(ArtLabels.GoalAmbientAnimation);
			foreach (var aac in aacs)
			{
				foreach (AmbientAnimationVO vo in model.ambientAnimations.Where(x => x.animation == aac.id))
				{
					if (vo == null)
						continue;

					// The contract object is stored on the VO for every match, even when the setup
					// below is skipped.
					vo.animationContractGameObject = aac.gameObject;

					// With no MecanimControl, the clip is played later through an ACTOR_ANIMATE
					// event; with one, playback starts right away.
					MecanimControl mecanimControl = aac.GetComponentInChildren<MecanimControl>();

					if (mecanimControl == null)
					{
						//NOTE it would be cleaner to put this block in its own method but it would require passing in refs for all of these vars or instantiating additional "invisible to reviewer" classes...
						ActorVO actor = vo.actor;

						//make sure the path to the actor's mesh will work in the animator, there can by multiple meshes
						if (aac.GetComponent<Animator>() == null)
						{
							Debug.LogWarning("Art-code contract doesn't have an Animator component, skipping.");
							continue;
						}
						RuntimeAnimatorController animController = aac.GetComponent<Animator>().runtimeAnimatorController;
						if (animController == null)
						{
							Debug.LogWarning("Could not find actual animation controller for name: " + vo.animation + ", skipping.");
							continue;
						}
						else
						{
							Debug.Log("Setting up custom animation " + vo.animation + " on actor: " + actor.id);

							//make sure we've got a valid clip
							AnimationClip animClip = null;
							// A controller with no clips leaves animClip null, and that VO is then
							// skipped with a warning.
							if (animController.animationClips.Length > 0)//animationClips[] appears to be ordered with the default clip in index 0; this check prevents crashes
							{
								animClip = animController.animationClips[0];
							}
							if (animClip == null)
							{
								Debug.LogWarning("Could not find clip in controller: " + vo.animation + ", skipping.");
								continue;
							};
							//then set it up
							ambientAnimPendingEvents.Add(new ActorAnimateParams() {type = ActorAnimateType.AMBIENT, actor = actor, clip = animClip, ambientAnimVO = vo});
						}
					}
					else
					{
						// The callback captures this vo, so each matching VO adds its own handler
						// to a MecanimControl that may be shared.
						MecanimControl.AnimEvent loopCallback = (animationData) =>
						{
                            vo.performOnLoopActions();
							if (vo.isValid)// if it's still valid...
							{
								if (vo.nextAnim != null)
								{

								}
							}
						};
						mecanimControl.OnAnimationLoop += loopCallback;

						if (!vo.isValid)
						{
							mecanimControl.Stop();
						} else
						{
							mecanimControl.Play();
						}
					}
				}
			}
		}

		private void SetupGoalIndicators()
		{
			foreach (GoalVO g in model.goals)
			{
				SetupGoalIndicator(g);
			}
		}

		/** Create NGUI Objects that indicate the goals. */
		private void SetupGoalIndicator(GoalVO g)
		{
			// The balloon is shown only when a dedicated goal indicator position exists; positions
			// found by fallback are raised instead.
			bool showBalloon = false;
			ArtCodeContract goalPositionIdentifier = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.GoalIndicatorPosition, g.location);
			if (goalPositionIdentifier == null)
			{
			    // Only the first cast member is tried; the loop always breaks after one lookup.
			    foreach (var castMember in g.cast)
                {
					//Attempt to find a identifier from a cast member
					goalPositionIdentifier = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ActorPosition , castMember.Value);
					break;
				}
			    if (goalPositionIdentifier == null)
			    {
                    //Lastly attempt to find the location of the goal ( NOTE this was the standard behavior up until version 2.5 )
                    goalPositionIdentifier = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.GoalLocation, g.location);
			        if (goalPositionIdentifier == null)
			        {
			            Debug.LogError("Could not find position for goal: " + g.id);
			            return;
			        }
			    }
			   
			}
			else
			{
				showBalloon = true;
			}

			// Fallback positions are raised 2.35 units so the indicator sits above the actor or
			// location rather than at its origin.
			Vector3 offsetFromPositionIdentifier = new Vector3(0, 2.35f, 0);
			GameObject goalIndicatorTargetFollower = new GameObject();
			// Parenting to the identifier's parent keeps the anchor moving with that object's
			// hierarchy.
			goalIndicatorTargetFollower.transform.parent = goalPositionIdentifier.transform.parent;
			goalIndicatorTargetFollower.transform.position = goalPositionIdentifier.transform.position + (showBalloon ? Vector3.zero : offsetFromPositionIdentifier);

			GameObject indicatorPanel = GameObject.FindGameObjectWithTag(Tags.IndicatorPanel);
			GameObject goalIndicatorParent = NGUITools.AddChild(indicatorPanel, levelSetup.GoalIndicatorPrefab);

            if (goalIndicatorParent == null)
			{
				Debug.LogError("Could not instantiate new indicator for goal");
				return;
			}

			GoalIndicatorView gvObject = goalIndicatorParent.GetComponent<GoalIndicatorView>();
			UIWidget uiWidget = goalIndicatorParent.GetComponentInChildren<UIWidget>();

			if (gvObject == null || uiWidget == null)
			{
				Debug.LogError("Could not find GoalIndicatorView or UIWidget on goal indicator game object");
				return;
			}

            gvObject.goalID = g.id;

		    uiWidget.SetAnchor(goalIndicatorTargetFollower.transform);
			// Anchoring to a world transform lets the widget track that point each frame; it is
			// hidden whenever the point leaves the screen.
			uiWidget.hideIfOffScreen = true;
			uiWidget.ResetAndUpdateAnchors();
            
		}

		/** Set up the Actors in the model. */
		private void SetupActors()
		{
			foreach (ActorVO a in model.actors)
			{
				SetupActor(a);
			}
		}

		private void RestoreActorState()
		{
			// With no saved activity state, actors keep the spawn positions from SetupActors.
			if (model.activityState == null)
				return;

			foreach (ActorVO a in model.actors)
			{
				ActorMovement am = a.gameObject.GetComponent<ActorMovement>();
				
				ActorSaveState s = a.state(model.activityState.GetPersistencePrefix());
				if (s.hasModifiedPosition)
				{
					// restoreState fills s.pos and s.quat, which Warp then uses; the zero and
					// identity arguments are what is passed here.
					s.restoreState(Vector3.zero, Quaternion.identity);

					am.Warp(s.pos, s.quat);
				}
				
				if (s.hasFollowTarget) 
				{
					a.follow = true;
					a.leader = model.getActorByID (s.followTarget);
					dispatcher.Dispatch(ActorEvents.FOLLOW_CHANGED, a);
				}
			}
		}

		private void SetupActor(ActorVO actorVO)
		{
			Debug.Log("Setting up Actor: " + actorVO.id);

			//making sure you have an actor, and that you can find a game object to position this actor next to
			ArtCodeContract positionIdentifier = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ActorPosition, actorVO.currentPosition);
		    if (positionIdentifier == null)
		    {
                //Handle actors based off of conversable goals.  In the case of display conversations this is usefull for control
                //the position/alignment of text with respect to the conversation.
                positionIdentifier = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.Conversable, actorVO.currentPosition);
		        if (positionIdentifier == null)
		        {
                    //Lastly, if we cannot find your actor anywhere, prompt an error so the content developer can fix the problem
                    Debug.LogError("Could not find position: " + actorVO.currentPosition + " for Actor: " + actorVO.id);
		            return;
		        } 
		    }
			//require ActorVO actorMale and actorFemale for positioning
			Vector3 spawnPosition = positionIdentifier.transform.position;
			// The actor is kept upright against gravity while facing the marker's forward
			// direction.
			var spawnRotation = Quaternion.LookRotation(positionIdentifier.transform.forward, -Physics.gravity);

			positionIdentifier.HideGizmos ();

			// Every actor starts at speed 1; only the player is given avatar_run_speed later.
			actorVO.maxSpeed = 1f;
			actorVO.runDistance = model.configValues.avatar_run_distance;

			GameObject ownerObject = actorVO.gameObject;
			ActorMovement actorMovement = ownerObject.GetComponent<ActorMovement>();
			actorMovement.Warp(spawnPosition, spawnRotation);
            
            SetActorInfo ( actorVO.maleObject, actorVO );
		    // Male and female can be the same object; the check keeps components from being added
		    // to it twice.
		    if (actorVO.maleObject != actorVO.femaleObject)
		    {
		        SetActorInfo(actorVO.femaleObject, actorVO);
		    }
		}

		private void SetActorInfo(GameObject actor, ActorVO actorVO)
		{
            actor.name = actorVO.id;
            actor.tag = Tags.Conversable;
			actor.layer = Layers.Instance.Actor_int;

			// playOnAwake is turned off so the new AudioSource stays silent until something plays
			// on it.
			actor.AddComponent<AudioSource>().playOnAwake = false;

            var actorView = actor.AddComponent<ActorView>();
		    actorView.actorID = actorVO.id;
            bool isCompanion = actorVO.id == model.companionId ;
            actorView.isCompanion = isCompanion;
            
            var actorAnimationView = actor.AddComponent<ActorAnimationView>();
			actorAnimationView.actorID = actorVO.id;
		}

		/** Create hidden nameplates that will float over vocab objects. Essentially tricks the game into adding nice labels */
		private void SetupVocab(ArtCodeContract contract)
		{
		    GameObject labelGo = new GameObject("vocab_" + contract.id);
            labelGo.transform.parent = contextView.transform;
			labelGo.transform.position = contract.transform.position;
		    
		    VocabLabelView vocabLabelView = labelGo.AddComponent<VocabLabelView>();
		    vocabLabelView.id = contract.id;
		    labelGo.AddComponent<GizmoLabel>();
		    contract.HideGizmos();
		}

		private void SetupTeleportSource(ArtCodeContract g)
		{
			TeleportView tv = g.gameObject.AddComponent<TeleportView>();
			tv.teleportTag = g.id;
		}

		/** Create Viewboard channels before controllers need to use them */
		private void CreateContentChannels()
		{
			if (model.screens == null)
				return;

			foreach (ScreenDataVO vo in model.screens)
			{
				Channel chan = ChannelGuide.Instance.CreateChannel(vo.id);
				
				foreach (String streamName in vo.mediaList)
				{
					// The stream name is passed as both arguments; each one adds a decoder in list
					// order.
					IDecoder d = ContentFactory.Instance.GetDefaultDecoderWeb(streamName, streamName);
					chan.Add(d);
				}
			}
		}

		/** Handle ambient audio volume when level enters the adventure scene. */
		private void SetupAmbientAudio( ArtCodeContract contract)
		{
            AdventureTestRoot test = NGUITools.FindInParents<AdventureTestRoot>(
                contract.gameObject
                );
            // Inside a test root, the audio object is moved under the context view to get out of
            // that hierarchy.
            if (test != null)
            {
                contract.transform.parent = contextView.transform;
            }
			AmbientAudioView aav = contract.gameObject.AddComponent<AmbientAudioView>();
			aav.fadeTime = model.configValues.ambient_audio_fade_time;
           
		}

		/** Handles the mesh colliders to get them disabled if they are not actively being used. Sets up the CageView components. */
		private void SetupBoundaries( ArtCodeContract contract )
		{
			CageView cv = contract.gameObject.AddComponent<CageView>();
			cv.id = contract.id;
			// Only boundaries that are referenced keep active colliders.
			if (!model.referencedBoundaries.Contains (cv.id))
				cv.DisableColliders ();
		}

		/** Set the layers for all the stuff under the skybox, so that it will be effected by the dynamic skybox camera properly */
		private void SetupSkyboxObject ( ArtCodeContract contract )
		{
			SetSkyboxObjectLayers ( contract.gameObject );	
		}

		private void SetSkyboxObjectLayers (GameObject g)
		{
			g.layer = CommonLayers.Instance.DynamicSkybox_int;
			Light[] ls = g.GetComponents<Light>();

			foreach ( Light l in ls )
			{
				l.cullingMask = CommonLayers.Instance.DynamicSkybox_mask;
			}
            
			// Recursion gives the whole subtree the skybox layer, and every light in it is limited
			// to that layer's mask.
			foreach ( Transform t in g.transform)
			{
				SetSkyboxObjectLayers( t.gameObject );
			}
		}

		private void SetupSkyboxCamera ( ArtCodeContract bounds )
		{
			SphereCollider spCollider = bounds.GetComponent<SphereCollider>();

			if (spCollider == null)
			{
				Debug.LogError("Skybox bounds do not have a sphere collider.");
				return;
			}

			Camera mainCamera = Camera.main;

			if (mainCamera == null)
			{
				Debug.LogError("Maincamera is null");
				return;
			}

			Vector3 skyboxCenter = spCollider.transform.TransformPoint ( spCollider.center );
			float skyboxRadius = spCollider.radius;

			ArtCodeContract skyboxCameraA = ArtCodeContractLibrary.Instance.FindOne ( CommonArtLabels.SkyboxCamera );
			DynamicSkyboxCamera skyboxCamera;

			if ( skyboxCameraA == null )
			{
				GameObject skyboxCameraGo = UnityEngine.Object.Instantiate( levelSetup.dynamicSkyboxCameraPrefab, skyboxCenter, mainCamera.transform.rotation );
				skyboxCameraGo.transform.parent = contextView.transform.parent;
				skyboxCamera = skyboxCameraGo.GetComponent<DynamicSkyboxCamera>();
			} else
			{
				skyboxCamera = skyboxCameraA.gameObject.AddComponent<DynamicSkyboxCamera> ();
				AudioListener al = skyboxCameraA.gameObject.GetComponent<AudioListener>();
				if (al != null) al.enabled = false;
			}

			GameObject mirrorCamObj = new GameObject ();
			mirrorCamObj.name = "ScreenShot Camera";

			mirrorCamObj.transform.parent = skyboxCamera.transform;
			mirrorCamObj.transform.localPosition = Vector3.zero;
			mirrorCamObj.transform.localRotation = Quaternion.identity;
			mirrorCamObj.transform.localScale = Vector3.one;

			Camera mirrorCam = mirrorCamObj.AddComponent<Camera> ();
			// The mirror camera is disabled so it renders only when something calls it directly.
			mirrorCam.enabled = false;
			SetCameraToSkybox ( mirrorCam );

			Camera skyboxCam = skyboxCamera.GetComponent<Camera> ();

			if ( skyboxCam == null)
			{
				Debug.LogError ("Skybox Camera does not contain a camera!!!!");
			} else
			{
				SetCameraToSkybox ( skyboxCam);
			}

			ArtCodeContract worldSkyboxBounds = ArtCodeContractLibrary.Instance.FindOne ( CommonArtLabels.WorldSkyboxBounds );

			bool setupSuccess = false;

			if ( worldSkyboxBounds != null)
			{
				SphereCollider boundsSC = worldSkyboxBounds.GetComponent<SphereCollider>();

				if ( boundsSC != null)
				{
					Vector3 worldCenter =  boundsSC.transform.TransformPoint ( boundsSC.center );
					float worldRadius = boundsSC.radius;

					skyboxCamera.trackingAlgorithm = DynamicSkyboxCamera.TrackingAlgorithm.SCALED_LINEAR;
					skyboxCamera.SkyboxCenter = skyboxCenter;
					skyboxCamera.WorldCenter = worldCenter;
					// Scale is the ratio of skybox radius to world radius; for example, a skybox
					// radius of 5 against a world radius of 500 gives 0.01.
					skyboxCamera.Scale = skyboxRadius / worldRadius;
					setupSuccess = true;
				} else {
					Debug.LogError ( "" + CommonArtLabels.WorldSkyboxBounds + " configured incorrectly. No sphere collider attacahed");
				}
			}

			if ( !setupSuccess)
			{
				Debug.LogWarning ( "Defaulting to asymptotic tracking" );
				Vector3 worldCenter = Vector3.zero;
				skyboxCamera.WorldCenter = worldCenter;
				skyboxCamera.SkyboxCenter = skyboxCenter;
				// Here the raw skybox radius is the scale and the world centre is the origin; the
				// tracking algorithm is not set in this path.
				skyboxCamera.Scale = skyboxRadius;
			}

			// The main camera clears only depth, so the skybox camera's image at depth -1 shows
			// through behind the world.
			mainCamera.clearFlags = CameraClearFlags.Depth;
		}

		private void SetCameraToSkybox ( Camera cam) 
		{
			cam.cullingMask = CommonLayers.Instance.DynamicSkybox_mask;
            // Depth -1 makes these cameras render before any camera with a higher depth.
            cam.depth = -1;
		}
	}
}
