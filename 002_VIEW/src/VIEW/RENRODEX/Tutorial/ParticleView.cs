/*
 * Creates particle effects around highlighted widgets for the shared effect base class.
 * CreateEffect picks one of four prefabs by ParticlesVO shape and fill, defaulting to a rectangle
 * edge. It attaches a RenderQueueModifier so the particles draw in front of the widget.
 * ReconfigureEffect moves, rotates and scales the effect to cover the widget.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class ParticleView : TutorialEffectView
	{
		public GameObject circleFillPrefab;
		public GameObject circleEdgePrefab;
		public GameObject rectFillPrefab;
		public GameObject rectEdgePrefab;

		protected override GameObject CreateEffect(UIWidget button, object config)
		{
			ParticlesVO vo = config as ParticlesVO;
			if(vo == null)
			{
				vo = GetDefaultConfig();
			}

			GameObject particle = GetConfigured(vo);
			RenderQueueModifier modifier = particle.AddComponent<RenderQueueModifier>();
			// FRONT keeps the particles one render queue above the widget's draw call.
			modifier.SetTarget(button, RenderQueueModifier.RenderType.FRONT);
			return particle;
		}

		protected override void ReconfigureEffect(UIWidget button, GameObject obj, object config)
		{
			ParticlesVO vo = config as ParticlesVO;
			if(vo == null)
			{
				vo = GetDefaultConfig();
			}

			SetTransform(button, obj);
		}

		ParticlesVO GetDefaultConfig()
		{
			return new ParticlesVO()
			{
				fill = ParticleFill.EDGE,
				shape = ParticleShape.RECT
			};
		}

		/// <summary>
		/// Each prefab is added as a child of this view. A shape and fill pair that matches none of
		/// the four cases returns null.
		/// </summary>
		GameObject GetConfigured(ParticlesVO config)
		{
			if(config.shape == ParticleShape.CIRCLE)
			{
				if(config.fill == ParticleFill.FILL)
				{
					return NGUITools.AddChild(this.gameObject, circleFillPrefab);
				}
				else if(config.fill == ParticleFill.EDGE)
				{
					return NGUITools.AddChild(this.gameObject, circleEdgePrefab);
				}
			}
			else if(config.shape == ParticleShape.RECT)
			{
				if(config.fill == ParticleFill.FILL)
				{
					return NGUITools.AddChild(this.gameObject, rectFillPrefab);
				}
				else if(config.fill == ParticleFill.EDGE)
				{
					return NGUITools.AddChild(this.gameObject, rectEdgePrefab);
				}
			}

			return null;
		}

		void SetTransform(UIWidget button, GameObject obj)
		{
			// Centred on the widget and turned to match its rotation.
			obj.transform.position = button.worldCenter;
            obj.transform.localRotation = button.transform.rotation;
			Vector3[] corners = button.worldCorners;
			float height = (corners[1] - corners[0]).magnitude;
			float width = (corners[2] - corners[1]).magnitude;

			// Scale is in this view's local units. A widget 200 by 80 world units under a view
			// with lossy scale 2 gets local scale 100 by 40.
			Vector3 scale = new Vector3(
				width / this.transform.lossyScale.x,
				height / this.transform.lossyScale.y,
				1.0f
			);

			obj.transform.localScale = scale;
		}
	}
}
