/*
 * Shows a subtitle, loads its voice clip and face animation, and starts playback once both are
 * ready. Execute puts the text in the model and then, for each side, either requests a download or
 * completes that side at once. Each completion handler sets its flag and calls Finish, which acts
 * only when both flags are set and then releases the command. A null or non-SubtitleVO payload
 * instead clears the subtitle, the audio and the face animation and returns without retaining.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using System.IO;
using RogoDigital.Lipsync;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class SubtitleVoiceCommand : EventCommand
	{
		[Inject]
		public IAdvModel model { get; set; }
		[Inject]
		public IAudioDownloadService audioService { get; set; }
		[Inject]
		public IDownloadService downloadService { get; set; }
		[Inject]
		public EnvModel envModel { get; set; }

		/// <summary>
		/// These two flags are where the audio and animation paths meet; Finish does nothing until
		/// both are true.
		/// </summary>
		private bool audioDownloadComplete;
		private bool animationDownloadComplete;
		private SubtitleVO subtitle;
		private string animUrl;
		private string animName;
		private LipSync lipSync;
		private string animation;

		override public void Execute()
		{
			subtitle = evt.data as SubtitleVO;
			if (subtitle == null)
			{
				model.subtitle = null;
				dispatcher.Dispatch("COMMAND_CLEAR_AUDIO");
				dispatcher.Dispatch("COMMAND_RESET_FACE_ANIM");
				return;
			}

			// Retain keeps the command alive across the downloads. Both sides must reach their
			// completion handler, because Release is only called from Finish.
			Retain();
			model.subtitle = subtitle.text;
			model.faceCameraPosition = new Vector2(-0.18f, 0);
			if (!string.IsNullOrEmpty(subtitle.url))
			{
				// DOWNLOAD_COMPLETE is raised for every request on the service, so the handler
				// filters by URL and removes itself only on a match.
				audioService.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnAudioDownloadComplete);
				audioService.RequestRelativePath(subtitle.url, null, OperationImportance.NECESSARY);
			}
			else
			{
				// With no audio URL the audio side completes at once with no clip. This still
				// destroys the previous clip held in the model.
				OnAudioComplete(null);
			}
			if (subtitle.faceAnimActor != null)
			{
				lipSync = subtitle.faceAnimActor.gameObject.GetComponentInChildren<LipSync>();
			}
			// lipSync is only looked up when there is a face actor. The animation is requested
			// only if that actor has a LipSync in its children; otherwise the face is reset and
			// the animation side completes immediately.
			if (!string.IsNullOrEmpty(subtitle.faceAnimURL) && lipSync != null)
			{
				downloadService.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnAnimationDownloadComplete);
				// The requested URL is the subtitle path plus the environment's extension, and the
				// handler compares against this full string, so both must be built the same way.
				animUrl = subtitle.faceAnimURL + envModel.faceAnimFileExtension;
				downloadService.RequestRelativePath(animUrl, OperationImportance.NECESSARY);
			}
			else
			{
				OnAnimationComplete(null);
			}
		}

		private void OnAudioDownloadComplete(IEvent evt)
		{
			DownloadVO audioDownloadVO = evt.data as DownloadVO;
			// Events for other URLs leave the listener in place, so another download finishing
			// cannot complete this command.
			if (audioDownloadVO != null && audioDownloadVO.url == subtitle.url)
			{
				audioService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnAudioDownloadComplete);
				AudioClip clip = null;
				if (audioDownloadVO.www != null)
				{
					// If the response has no www or the clip cannot be made, clip stays null. The
					// error is logged, and Finish then takes the no-audio branch.
					clip = audioDownloadVO.www.GetAudioClip(false, false);
				}
				if (clip == null)
				{
					Debug.LogError("Could not download voice clip " + subtitle.url);
				}
				OnAudioComplete(clip);
			}
		}

		private void OnAudioComplete(AudioClip clip)
		{
			// The old clip is swapped out of the model before it is destroyed, so model.lastAudio
			// never refers to a destroyed clip. showReplay is only ever set to true here, never
			// cleared.
			AudioClip lastClip = model.lastAudio;
			model.lastAudio = clip;
			if (clip != null)
				model.showReplay = true;
			if (lastClip != null)
				UnityEngine.Object.Destroy(lastClip);
			audioDownloadComplete = true;
			Finish();
		}

		private void OnAnimationDownloadComplete(IEvent evt)
		{
			DownloadVO animationDownloadVO = evt.data as DownloadVO;
			if (animationDownloadVO != null && animationDownloadVO.url == animUrl)
			{
				downloadService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnAnimationDownloadComplete);
				animName = null;
				try
				{
					// If reading the bytes throws, the catch passes null on, so the face is reset
					// and the animation flag is still set.
					animation = GetTextWithoutBOM(animationDownloadVO.www);
					OnAnimationComplete("Test");
				}
				catch
				{
					OnAnimationComplete(null);
				}
			}
		}

		/// <summary>
		/// StreamReader is built with BOM detection, so a leading UTF-8, UTF-16 or UTF-32 byte
		/// order mark is dropped from the text; without a mark the bytes are read as UTF-8.
		/// </summary>
		public static string GetTextWithoutBOM(WWW www)
		{
			MemoryStream s = new MemoryStream(www.bytes);
			StreamReader r = new StreamReader(s, true);

			string output = r.ReadToEnd();

			r.Close();
			s.Close();
			return output;
		}


		private void OnAnimationComplete(String name)
		{
			animName = name;
			// A non-empty name records the actor, URL and animation text in the model. A null or
			// empty name resets the face of this actor only.
			if (!string.IsNullOrEmpty(animName))
			{
				model.lastFaceAnimActor = subtitle.faceAnimActor;
				model.lastFaceAnimURL = animUrl;
				model.lastFaceAnimation = animation;
			}
			else
			{
				FaceAnimationParams p = new FaceAnimationParams();
				p.actor = subtitle.faceAnimActor;
				dispatcher.Dispatch("COMMAND_RESET_FACE_ANIM", p);
			}
			animationDownloadComplete = true;
			Finish();
		}

		private void Finish()
		{
			if (audioDownloadComplete && animationDownloadComplete)
			{
				// Once both sides are done there are three outcomes. A clip and a name play the
				// lip sync with that clip. A clip alone raises PLAY_AUDIO_FOR_SUBTITLE on the
				// global dispatcher. No clip raises RESPONSE_AUDIO_COMPLETE.
				if (model.lastAudio != null && animName != null)
				{
					model.animName = animName;
					try
					{
						// Exceptions from Play are logged rather than rethrown, so Release below
						// still runs.
						lipSync.Play(animation, model.lastAudio);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				else if (model.lastAudio != null)
				{
					Dispatcher.Instance.Dispatch("PLAY_AUDIO_FOR_SUBTITLE");
				}
				else
				{
					dispatcher.Dispatch("RESPONSE_AUDIO_COMPLETE");
				}
				Release();
			}
		}

	}
}
