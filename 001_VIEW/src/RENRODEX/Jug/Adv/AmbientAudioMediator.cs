/*
 * Connects the ambient audio view to configuration and events. Registration pushes the ducked and
 * loading volumes from the model's config into the view and initialises it, then listens for fade
 * events, the sfxEnabled preference and loading-screen visibility. Fade events only record the
 * ducked flag and re-run the preference check, which silences the sound entirely when effects are
 * disabled.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class AmbientAudioMediator : EventMediator
	{
		/// <summary>
		/// Set by FADE_OUT_AMBIENT and cleared by FADE_IN_AMBIENT; when sound is enabled it selects
		/// the ducked level.
		/// </summary>
		private bool ducked = false;

		[Inject]
		public AmbientAudioView view{get;set;}

		[Inject]
		public IAdvModel model{get;set;}

		[Inject]
		public VIEW.RENRODEX.Jug.Common.IGameConfigModel gameConfigModel{get;set;}

		[Inject]
		public ILoadingService loadingService{get;set;}

		public override void OnRegister()
		{
			view.duckedVolume = model.configValues.ducked_ambient_volume;
			view.loadingVolume = model.configValues.loading_ambient_volume;
			view.init();
			dispatcher.AddListener("FADE_OUT_AMBIENT", FadeOut);
			dispatcher.AddListener("FADE_IN_AMBIENT", FadeIn);
			Globals.Instance.AddListener("prefs.sfxEnabled", OnSoundSettingsChanged, true);
			loadingService.dispatcher.AddListener (LoadingScreenEvents.VISIBILITY_CHANGED, OnLoaderVisibilityChanged);
		}
		
		public override void OnRemove()
		{
			dispatcher.RemoveListener("FADE_OUT_AMBIENT", FadeOut);
			dispatcher.RemoveListener("FADE_IN_AMBIENT", FadeIn);
			Globals.Instance.RemoveListener("prefs.sfxEnabled", OnSoundSettingsChanged);
			loadingService.dispatcher.RemoveListener (LoadingScreenEvents.VISIBILITY_CHANGED, OnLoaderVisibilityChanged);
		}

		private void OnLoaderVisibilityChanged()
		{
			view.setLoading (loadingService.visible);
			// Runs after setLoading, so a disabled sfx preference overrides the loading or
			// original target with silence.
			if (!Globals.Instance.Get<bool>("prefs.sfxEnabled"))
			{
				view.FadeOut(true);
			}
		}

		private void OnSoundSettingsChanged()
		{
			if (Globals.Instance.Get<bool>("prefs.sfxEnabled"))
			{
				view.FadeIn(ducked);
			}
			else
			{
				view.FadeOut(true);
			}
		}

		private void FadeOut()
		{
			ducked = true;
			OnSoundSettingsChanged();
		}

		private void FadeIn()
		{
			ducked = false;
			OnSoundSettingsChanged();
		}
	}
}
