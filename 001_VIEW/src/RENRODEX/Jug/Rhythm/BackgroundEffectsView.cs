/*
 * Turns on only the effect group whose index equals the given value and turns off every other
 * group. The groups are read from the injected scene model.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class BackgroundEffectsView : View
	{

		[Inject]
		public IRhythmModel model{get; set; }

		[Inject]
		public IBackgroundSceneModel scene { get; set; }

		public void init()
		{

		}


		public void SetEffects(int effect)
		{
			if (scene.effects == null)
			{
				return;
			}

			// For example, with four groups and effect 2, group 2 goes on and groups 0, 1 and 3 go
			// off. An effect outside 0..Length-1 switches every group off.
			for (int i = 0; i < scene.effects.Length; i++)
			{
				if (i == effect)
				{
					SetEffectsActive(scene.effects[i], true);
				}
				else
				{
					SetEffectsActive(scene.effects[i], false);
				}
			}
		}

		void SetEffectsActive(GameObject[] effects, bool on)
		{
			// A null group is skipped, so a scene may leave some combo levels without effects.
			if (effects == null)
			{
				return;
			}

			foreach (GameObject obj in effects)
			{
				obj.SetActive(on);
			}
		}

	}
}
