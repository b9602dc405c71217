/*
 * Marks the round as lost by setting model.failed and clearing model.playing. RhythmEndCommand
 * later reads failed to set results.victory to false; the injected view, sequence and score are
 * not touched here.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class LoseCommand : EventCommand
	{
		public LoseCommand()
		{
		}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public IRhythmModel model { get; set; }
		
		[Inject]
		public ISequenceModel sequence { get; set; }

		[Inject]
		public IScoreModel score { get; set; }

		public override void Execute()
		{
			model.failed = true;
			model.playing = false;
		}
	}
}
