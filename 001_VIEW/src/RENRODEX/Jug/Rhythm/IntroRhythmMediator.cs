/*
 * Shows the intro panel when START_INTRO arrives on the context dispatcher. When the view reports
 * FINISHED, it dispatches COMMAND_START_MUSIC, so the music is started only after the player
 * confirms the intro.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class IntroRhythmMediator : EventMediator
	{
		[Inject]
		public IntroRhythmView view { get; set; }

		[Inject]
		public IRhythmModel model { get; set; }

		public override void OnRegister()
		{
			view.init();

			dispatcher.AddListener(RhythmGameEvents.START_INTRO, OnStartIntro);
			view.dispatcher.AddListener (IntroRhythmView.FINISHED, OnIntroComplete);
		}

		public override void OnRemove ()
		{
			dispatcher.RemoveListener(RhythmGameEvents.START_INTRO, OnStartIntro);
			view.dispatcher.RemoveListener (IntroRhythmView.FINISHED, OnIntroComplete);
		}

		void OnStartIntro()
		{
			view.ShowIntro();
		}

		void OnIntroComplete()
		{

			dispatcher.Dispatch(RhythmGameEvents.COMMAND_START_MUSIC);

		}
	}
}
