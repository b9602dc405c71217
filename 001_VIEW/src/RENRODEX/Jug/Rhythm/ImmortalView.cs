/*
 * Tints the target widget with the immortal color while powerupModel.immortalTime is later than
 * model.time. Otherwise it restores the color captured in init, so init must run before Update.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class ImmortalView : View
	{
		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IPowerupModel powerupModel { get; set; }

		public UIWidget target;
		public Color immortal;
		Color original;

		public void init()
		{
			original = target.color;
		}

		public void Update()
		{
			if (powerupModel.immortalTime > model.time)
			{
				target.color = immortal;
			}
			else
			{
				target.color = original;
			}
		}
	}
}
