/*
 * Starts lip-sync playback for the current pronunciation audio as soon as it is constructed.
 * Animation data stored under the audio file's base name is played on the actor's LipSync with the
 * given clip. Without such data, PLAY_AUDIO_FOR_ANIMATION is dispatched instead.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using RogoDigital.Lipsync;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class AnimationRequest
	{
		private LipSync 		lipSync;
		private AudioClip		clip;
		private string 			animXML;
		
		public AnimationRequest( AudioClip _clip )
		{
			clip = _clip;
			
			string target = Globals.Instance.Get<string>("runtime.pronunciation.actor");
			string audio_file = Globals.Instance.Get<string>("runtime.pronunciation.data.audio");
			// For example, a path of voice/hello.ogg gives the key hello.
			string key = System.IO.Path.GetFileNameWithoutExtension(audio_file);
			var anim = Data.GetAnimation(key);
			
			if (!string.IsNullOrEmpty(anim))
			{
				lipSync = GetLipSyncController(target);
				OnAnimationComplete(Data.GetAnimation(key));
			}
			else
			{
				Dispatcher.Instance.Dispatch("PLAY_AUDIO_FOR_ANIMATION");
			}
		}
		
		private LipSync GetLipSyncController(string target)
		{	
			GameObject actor = Globals.Instance.Get<GameObject>("runtime.pronunciation.actors." + target);
			return actor.GetComponentInChildren<LipSync>();
		}
		
		private void OnAnimationComplete( string animXML )
		{
			lipSync.Play(animXML, clip);
		}
	}
}
