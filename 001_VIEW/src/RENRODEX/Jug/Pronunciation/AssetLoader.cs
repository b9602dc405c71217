/*
 * Loads the pronunciation activity through a chain of callbacks. It merges the patched
 * pronunciation sheet into Globals, downloads the level asset bundle that sheet names, and loads
 * the bundle's first scene in place of the current one. It then sets up cameras, avatars, actor
 * spots, facial animations and ambient audio, and finally focuses the camera. Each stage is
 * started by the previous stage's callback or timer, and four of them call
 * LoadingService.FreeTokenS(1). Globals is the shared state: stages read "sheet.pronunciation.*"
 * keys, and CreateAvatars stores actors under "runtime.pronunciation.actors.<key>" for
 * PositionActors to read.
 */
using System.Collections.Generic;

using UnityEngine;

using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Adv;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class AssetLoader
	{
		/// <summary>
		/// Name of the loaded scene, set in OnLevelDownloadComplete and sent with the gather
		/// command.
		/// </summary>
		private string scene;
		/// <summary>
		/// Held from the level download until OnLoadComplete unloads it with false, which keeps the
		/// scene's loaded objects.
		/// </summary>
		private AssetBundle assetBundle;

		[Inject]
		public IJSONBlobPatchesDownloadService patchService {get;set;}

		[Inject]
		public IVariationService variationService {get;set;}

		[Inject]
		public IDownloadService service {get;set;}

		[Inject]
		public IEventTimerService eventTimerService {get;set;}

		[Inject]
		public ILoadingService loadingService {get;set;}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView {get;set;}

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher {get;set;}

		public void LoadData()
		{
			LoadingService.FreeTokenS( 1 );

			string patchSheetURL = Globals.Instance.Get<string>( "runtime.pronunciation.sheet" );

			List<string> variationPatchUrls = variationService.getPatches( patchSheetURL );

			patchService.Request( variationPatchUrls.ToArray(), patchSheetURL, OnPatchDownloadComplete );
		}

		/// <summary>
		/// If the JSON load or LoadLevel throws, the exception is logged with the result id and the
		/// chain stops here.
		/// </summary>
		private void OnPatchDownloadComplete( JSONBlobVO result )
		{
			LoadingService.FreeTokenS( 1 );

            try 
            {
                GlobalsJSONX.LoadJSON( Globals.Instance, "sheet.pronunciation", result.blob );
                LoadLevel();
            }
            catch (System.Exception e)
            {
                Debug.LogException(new System.Exception(e.Message + "\nid: " + result.id, e));
            }
		}

		public void LoadLevel()
		{
			// This key only exists after the patched sheet has been merged, so LoadLevel depends
			// on OnPatchDownloadComplete.
			string url = Globals.Instance.Get<string>( "sheet.pronunciation.Config.level_url.value");
			service.RequestRelativePath( url, OnLevelDownloadComplete );
		}
		
		private void OnLevelDownloadComplete(DownloadVO download)
		{
			LoadingService.FreeTokenS( 1 );

			try
			{
				assetBundle = download.www.assetBundle;

				string[] scenePaths = assetBundle.GetAllScenePaths();
				// Only the first scene is used, and an empty bundle throws into the catch below.
				// For example, "Assets/Scenes/Room.unity" becomes "Room".
				this.scene = System.IO.Path.GetFileNameWithoutExtension(scenePaths[0]);
				UnityEngine.SceneManagement.SceneManager.LoadScene(this.scene, UnityEngine.SceneManagement.LoadSceneMode.Single);

				// LoadScene finishes on the next frame, so setup is deferred until the new scene's
				// objects exist.
				eventTimerService.RunOnce( OnLoadComplete, 0 );
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
			}
		}


		private void OnLoadComplete()
		{
			LoadingService.FreeTokenS( 1 );

			// The null check makes a second call harmless, since the field is cleared after
			// unloading.
			if ( assetBundle != null )
			{
				assetBundle.Unload( false );
				assetBundle = null;
			}

			DestroyExistingCameras();
			CreateAvatars();
			PositionActors();
			ChooseContent();
			AmbientAudioShutoff();

			// Camera focus waits Time.maximumDeltaTime so the warped actors are in place first.
			eventTimerService.RunOnce( AfterActorsAreInPosition, Time.maximumDeltaTime );
		}

		private void AfterActorsAreInPosition()
		{
			PositionCamera();

			dispatcher.Dispatch( "COMMAND_GATHER_GAMEOBJECTS", new GatherParams { root=contextView, scene=scene } );
			loadingService.Hide();

			PronunciationAnalytics.Instance.LoadComplete();
		}

		private void DestroyExistingCameras()
		{
			// Cameras and audio listeners from earlier scenes are removed or disabled unless they
			// carry a PronunciationCamera.
			GameObject[] cameras = GameObject.FindGameObjectsWithTag( CommonTags.MainCamera );
			for (int i = 0; i < cameras.Length; i++)
			{
				if ( cameras[i].GetComponent<PronunciationCamera>() == null )
				{
					GameObject.Destroy( cameras[i] );
				}
			}

			AudioListener[] audioListeners = GameObject.FindObjectsOfType<AudioListener>();
			foreach (AudioListener listener in audioListeners)
			{
				if ( listener.gameObject.GetComponent<PronunciationCamera>() == null )
				{
					listener.gameObject.SetActive(false);
				}
			}
		}

		private void CreateAvatars()
		{
			foreach (string key in Globals.Instance.Get<HashSet<string>>( "sheet.pronunciation.Actors" ))
			{
				string appearanceKey = Globals.Instance.Get<string>( "sheet.pronunciation.Actors." + key + ".appearance" );

				// With the female preference, a non-empty appearance_alternative replaces the
				// default appearance.
				if (Globals.Instance.Get<string>( "prefs.gender" ) == "female")
				{
					string appearanceAlternative = Globals.Instance.Get<string>( "sheet.pronunciation.Actors." + key + ".appearance_alternative" );
					// if the alternative option isn't blank, use that instead.
					if (!string.IsNullOrEmpty(appearanceAlternative))
					{
						appearanceKey = appearanceAlternative;
					}
				}
				GameObject avatar = AvatarData.Instance.CreateAvatar( appearanceKey );
				// Avatars become siblings of the context view rather than children of it.
				avatar.transform.parent = contextView.transform.parent;
				Globals.Instance.Set( "runtime.pronunciation.actors." + key, avatar );
			}
		}

		private void PositionActors()
		{
			// Spots in the newly loaded scene must be registered before FindOne can return them.
			ArtCodeContractLibrary.Instance.RegisterAll();

			foreach (string key in Globals.Instance.Get<HashSet<string>>( "sheet.pronunciation.Actors" ))
			{
				string spotId = Globals.Instance.Get<string>( "sheet.pronunciation.Actors." + key + ".position" );
				
				ArtCodeContract spot = ArtCodeContractLibrary.Instance.FindOne( ArtLabels.ActorPosition, spotId );
				Vector3 position = spot.transform.position;
				// Using minus gravity as the up direction keeps the actor upright while it faces
				// the spot's forward direction.
				Quaternion orientation = Quaternion.LookRotation( spot.transform.forward, -Physics.gravity );
				
				spot.HideGizmos();

				GameObject actor = Globals.Instance.Get<GameObject>( "runtime.pronunciation.actors." + key );
				// Actual Position and orientation
				ActorMovement actorMovementCouldNotCraftCLassName = actor.GetComponent<ActorMovement>();
				actorMovementCouldNotCraftCLassName.Warp( position, orientation );
			}
		}

		private void ChooseContent()
		{
			HashSet<string> pronounciations = Globals.Instance.Get<HashSet<string>>( "sheet.pronunciation.Pronunciation" );

			DownloadFacialAnimations();

			Data.Set(0);
		}

		private void PositionCamera()
		{
			Dispatcher.Instance.Dispatch( "FOCUS_ACTOR", "COMPANION" );
		}

		private void DownloadFacialAnimations()
		{

			foreach (string key in Globals.Instance.Get<HashSet<string>>( "sheet.pronunciation.Pronunciation" ))
			{

				string key_scriptContent = Globals.Instance.Get<string>( "sheet.pronunciation.Pronunciation." + key + ".content_id" );

				// This assumes that there is no repeating content listed in the sheet
				string animationFile = Globals.Instance.Get<string>( "sheet.pronunciation.ScriptContent." + key_scriptContent + Data.AudioContentID( key_scriptContent ) );

				string animationURL = "assets/media/animation/en/adventure/" + animationFile + ".xml";
				// An empty animation name skips the request, even though the URL is built before
				// the check.
				if (!string.IsNullOrEmpty(animationFile))
				{
					service.RequestRelativePath( animationURL, 
					                       OnFacialAnimationDownloaded, 
					                       OperationImportance.BACKGROUND);
				}
			}
		}

		private void OnFacialAnimationDownloaded(DownloadVO download)
		{
			try
			{
				// The file name without its extension becomes the animation key, matching the name
				// taken from the sheet.
				string fileName = System.IO.Path.GetFileNameWithoutExtension(download.url);
				string content = SubtitleVoiceCommand.GetTextWithoutBOM(download.www);
				Data.AddAnimation( fileName, content );
			}
			catch
			{
				// Any failure while reading or adding the animation is logged with the URL and
				// otherwise ignored.
				Debug.LogError( "Failed to load: " + download.url );
			}
		}

		private void AmbientAudioShutoff()
		{
			ArtCodeContract[] ambient = ArtCodeContractLibrary.Instance.FindAll(ArtLabels.AmbientAudio);

			foreach (ArtCodeContract contract in ambient)
			{
				var source = contract.gameObject.GetComponent<AudioSource>();
				// Setting playOnAwake to false keeps the source from starting again when its
				// object is re-enabled.
				source.playOnAwake = false;
				if (source.isPlaying)
				{
					source.Stop();
				}
			}
		}
	}
}
