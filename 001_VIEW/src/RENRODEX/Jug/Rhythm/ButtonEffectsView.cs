/*
 * Animates the reticle after each press. Press starts a countdown of pressTime seconds. While it
 * runs, Update shrinks the reticle toward hitSize and blends its color from scoreColor back to the
 * original, then resets both when the timer runs out. Wrong, Miss and Correct pick the blended
 * color. While the immortality powerup lasts, the immortal color overrides everything. init must
 * run before Update, because it captures the original color.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class ButtonEffectsView : View
	{
		[Inject]
		public ISequenceModel sequence { get; set; }

		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IPowerupModel powerupModel { get; set; }


		public UITexture reticle;


		public float pressTime = 0.3f;
		public float hitSize = 0.9f;
		float timer;

		Color original;
		Color scoreColor;

		public Color correct;
		public Color wrong;
		public Color miss;
		public Color immortal;

		public void init()
		{
			original = reticle.color;
			scoreColor = reticle.color;
			
		}

		public void Update()
		{
			if (timer > 0)
			{
				timer -= Time.deltaTime;
			}


			// Idle frames also reset scoreColor. A Wrong or Miss color set while no pulse is
			// running is therefore overwritten on the next frame.
			if (timer <= 0) // reset
			{
				reticle.transform.localScale = Vector3.one;
				reticle.color = original;
				scoreColor = original;
			}
			else // pulse
			{

				// Squaring makes the return ease out. For example, with pressTime 0.3, hitSize 0.9
				// and timer 0.15: t=0.25 and t2=0.75, so scale=0.975 and color is 75% original
				// plus 25% scoreColor. Right after Press, t2=0, which gives scale 0.9 and pure
				// scoreColor.
				float t = timer/pressTime;
				t *= t;
				float t2 = 1-t;
				reticle.transform.localScale = Vector3.one * (t2*(1-hitSize)+hitSize);
				reticle.color = t2*original + (1-t2)*scoreColor;
			}

			// This is checked last so it wins over both the pulse and the reset colors.
			if (powerupModel.immortalTime > model.time)
			{
				reticle.color = immortal;
			}
		}

		public void Press()
		{
			timer = pressTime;
			// The scale restarts from 1 here, and the next Update applies the pulse from its
			// full-strength start.
			reticle.transform.localScale = Vector3.one;
		}

		public void Correct()
		{
			scoreColor = correct;

		}

		public void Wrong()
		{
			scoreColor = wrong;

		}

		public void Miss()
		{
			scoreColor = miss;

		}


	}
}
