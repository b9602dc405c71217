using UnityEngine;
using VIEW.RENRODEX.ACC;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
	/// <summary>
	/// Mutes ambient audio under the passed GameObject while loading screens show, keeping the
	/// volumes to restore.
	/// </summary>
	public class SetAmbientAudioLoadingLevelsCommand : EventCommand 
	{
		/* ------------------------------------------
		 * The ambient audio needs to not be heard during the loading 
		 * screens.
		 * 
		 * This class sets a loading level for the ambient audio to be played during
		 * the loading screens. It marks each ambient audio source with
		 * SoundProperties, which holds the original and loading volumes, and
		 * adds an AmbientAudioInitialRamp so the audio fades in instead of
		 * popping during load time. The source itself starts muted.
		 * 
		 */
		
		#region member data
		[Inject] public IAdvModel model { get; set; }
		#endregion
		
		
		public override void Execute()
		{
			GameObject loadObj = evt.data as GameObject;
			
			if( loadObj == null )
			{
				Debug.LogError( "Must pass GameObject to " + typeof(SetAmbientAudioLoadingLevelsCommand) );
				return;
			}	
			
				
			float loadLevel = model.configValues.loading_ambient_volume;
			// True includes inactive children, so sources not yet enabled are muted too.
			AudioSource[] audios = loadObj.GetComponentsInChildren<AudioSource>( true );
			
			foreach( AudioSource audio in audios )
			{
				ArtCodeContract ac = audio.gameObject.GetComponentInChildren<ArtCodeContract>();

				// Only sources carrying an AmbientAudio contract are changed; others keep their
				// volume.
				if( ac == null )
					continue;
				
				if (ac.label != ArtLabels.AmbientAudio)
					continue;
				
				SoundProperties soundProps = audio.gameObject.GetComponent<SoundProperties>();
				if( soundProps == null )
				{
					soundProps = audio.gameObject.AddComponent<SoundProperties>();
				}
				
				if( audio.gameObject.GetComponent<AmbientAudioInitialRamp>() == null )
				{
					audio.gameObject.AddComponent<AmbientAudioInitialRamp>();
				}
				
				// Read before muting, since a second run would store 0 as the original volume.
				soundProps.originalVolume = audio.volume;
				soundProps.loadingVolume  = loadLevel;
				audio.volume = 0.0f;
			}
		}
	}
}
