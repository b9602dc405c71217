/*
 * Adds a particle highlight to the widget named by args[1], with optional fill and shape names
 * after it. Fields not given keep their ParticlesVO defaults.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using UnityEngine;

namespace VIEW.RENRODEX.Tutorial {
	public class ParticlesCommand : EventCommand {

		[Inject]
		public ITutorialService tutorialService {get;set;}

		[Inject]
		public IWidgetService widgetService {get;set;}

		public override void Execute() {
			var args = evt.data as string[];

			if(args == null || args.Length == 0) {
				Debug.LogError("Must provide args to "+GetType());
				return;
			}

			// With three entries only fill is set; a fourth also sets shape.
			if(args.Length < 2 || args.Length > 4){
				Debug.LogError("Incorrect number of args\nUsage: "+args[0]+" [widget name] [fill: FILL EDGE] [shape: RECT CIRCLE]");
				return;
			}

			var name = args[1];

			var pVO = new ParticlesVO();

			if(args.Length >= 3){
				// Enum.Parse without ignoreCase matches names case-sensitively and throws
				// ArgumentException on an unknown name.
				pVO.fill = (ParticleFill) System.Enum.Parse(typeof(ParticleFill), args[2]);
			}

			if(args.Length >= 4){
				pVO.shape = (ParticleShape) System.Enum.Parse(typeof(ParticleShape), args[3]);
			}

			tutorialService.AddHighlight(HighlightStyle.PARTICLES, widgetService.Get(name), pVO);
		}
	}
}
