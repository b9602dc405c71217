/*
 * Connects the rhythm model's music state to the music view. It loads new music and then announces
 * VIEW_MUSIC_LOADED. It mirrors pitch, play and stop, pause and volume ducking. It reports the
 * view's FINISHED as VIEW_MUSIC_FINISHED. Only pitch is applied at registration; the other
 * settings reach the view only when their events fire.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class MusicMediator : EventMediator
	{
		[Inject]
		public MusicView view { get; set; }

		[Inject]
		public IRhythmModel model {get; set; }

		[Inject]
		public IScoreModel score { get; set; }

		public override void OnRegister()
		{
			view.init();

			model.dispatcher.AddListener("MUSIC_CHANGED", OnChange);
			model.dispatcher.AddListener(RhythmGameEvents.PITCH_CHANGED, OnPitch);
            model.dispatcher.AddListener(RhythmGameEvents.MUSIC_DUCKING_CHANGED, OnDuck);

			view.dispatcher.AddListener(MusicView.FINISHED, OnFinish);
			model.dispatcher.AddListener(RhythmGameEvents.PLAYING_CHANGED, OnPlayingChanged);
			model.dispatcher.AddListener(RhythmGameEvents.PAUSE_CHANGED, OnPauseChanged);
			OnPitch ();
		}

		public override void OnRemove()
		{
			model.dispatcher.RemoveListener("MUSIC_CHANGED", OnChange);
			model.dispatcher.RemoveListener(RhythmGameEvents.PITCH_CHANGED, OnPitch);
            model.dispatcher.RemoveListener(RhythmGameEvents.MUSIC_DUCKING_CHANGED, OnDuck);

			view.dispatcher.RemoveListener(MusicView.FINISHED, OnFinish);
			model.dispatcher.RemoveListener(RhythmGameEvents.PLAYING_CHANGED, OnPlayingChanged);
			model.dispatcher.RemoveListener(RhythmGameEvents.PAUSE_CHANGED, OnPauseChanged);

		}

		void OnChange()
		{
			// The loaded event is dispatched only after view.Set returns, so listeners see the new
			// music already set.
			view.Set(model.music);
			dispatcher.Dispatch(RhythmGameEvents.VIEW_MUSIC_LOADED);
		}

		void OnPitch()
		{
			view.SetPitch (model.pitch);
		}

		void OnPlayingChanged()
		{
			if (!model.playing) {
				view.Stop();
			} else {
                view.Play();
                // Volume is reapplied on every Play, so a duck set while stopped still holds after
                // playback starts.
                OnDuck();
			}
		}
        
        void OnDuck()
        {
            // duckMusicVolume is a fraction of the maximum. For example, max 0.8 and duck 0.5 give
            // 0.4.
            float volume = model.maxMusicVolume;
            float duckVolume = model.duckMusicVolume * model.maxMusicVolume;
            
            // Ducking only ever lowers the volume. With max 0.8 and a duck factor of 1.2,
            // duckVolume is 0.96, which is not below 0.8, so the full 0.8 is used.
            if (model.duckMusic && volume > duckVolume)
            {
                view.SetVolume(duckVolume);
            }
            else
            {
                view.SetVolume(volume);
            }
        }

		void OnFinish()
		{
			dispatcher.Dispatch(RhythmGameEvents.VIEW_MUSIC_FINISHED);
		}

		void OnPauseChanged()
		{
			view.SetPause(model.pause);
		}
	}
}
