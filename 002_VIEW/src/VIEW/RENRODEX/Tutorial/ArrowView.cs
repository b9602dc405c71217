/*
 * Places arrow prefabs around highlighted widgets for the shared effect base class. CreateEffect
 * adds an arrow as a child of this view. ReconfigureEffect positions and rotates it from an
 * ArrowVO, and uses angle 0 and offset 1 when no ArrowVO is given.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class ArrowView : TutorialEffectView
	{
		public GameObject arrowPrefab;

		protected override GameObject CreateEffect(UIWidget button, object config)
		{
			return NGUITools.AddChild(this.gameObject, arrowPrefab);
		}

		protected override void ReconfigureEffect(UIWidget button, GameObject obj, object config)
		{
			ArrowVO vo = config as ArrowVO;
			if(vo == null)
			{
				vo = GetDefaultConfig();
			}

			ConfigureArrow(button, obj, vo);
		}

		ArrowVO GetDefaultConfig()
		{
			return new ArrowVO() 
			{
				angle = 0.0f,
				offset = 1.0f
			};
		}

		void ConfigureArrow(UIWidget button, GameObject arrow, ArrowVO config)
		{
			Vector3 intersection;

			Vector3 center = button.worldCenter;
			Vector3[] corners = button.worldCorners;
			// No point of the widget is farther from its centre than half this diagonal, so a
			// sample a full diagonal away lies outside the widget.
			Vector3 saturation = corners[0] - corners[2];
			float sample_range = saturation.magnitude;

			Vector3 sample = button.worldCenter + new Vector3(Mathf.Cos(config.angle), Mathf.Sin(config.angle), button.worldCenter.z) * sample_range;

			GetIntersection(button, center, sample, out intersection);

			// Offset 1 puts the arrow at the intersection, 2 puts it twice as far from the centre,
			// and 0.5 halfway.
			Vector3 final = (intersection - center) * config.offset + center;
			// The angle in radians is turned into degrees about the z axis, so the arrow points
			// the same way as the sample direction.
			arrow.transform.rotation = Quaternion.AngleAxis(config.angle * Mathf.Rad2Deg, new Vector3(0.0f, 0.0f, 1.0f));
			arrow.transform.position = final;
		}
	}
}
