/*
 * Blocks the screen around one widget with four blocker pieces, one on each side, under a child
 * object named Blocker. SetButton clears any earlier frame before building a new one, so at most
 * one frame exists. init destroys every existing child of this view.
 */
using System;
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class ModalView : View
	{
		public GameObject blocker;
		GameObject current;
		UIWidget target;

		public void init()
		{
			foreach(Transform child in this.transform)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		public void SetButton(UIWidget button)
		{
			if(target != null || current != null)
			{
				Clear();
			}

			SetTransform(button);
		}

		public void Clear()
		{
			if(current != null)
			{
				GameObject.Destroy(current);
				current = null;
			}

			target = null;
		}

		ParticlesVO GetDefaultConfig()
		{
			return new ParticlesVO()
			{
				fill = ParticleFill.EDGE,
				shape = ParticleShape.RECT
			};
		}

		void SetTransform(UIWidget button)
		{
			Vector3[] corners = button.worldCorners;
			// Dividing by this view's lossy scale turns world lengths into the local units that
			// widget width and height use.
			float height = (corners[1] - corners[0]).magnitude / this.transform.lossyScale.y;
			float width = (corners[2] - corners[1]).magnitude / this.transform.lossyScale.x;

			current = new GameObject();
			current.transform.parent = this.transform;
            current.transform.localPosition = Vector3.zero;
            current.transform.localScale = Vector3.one;
			current.name = "Blocker";
			current.layer = this.gameObject.layer;

			float ratio = (float)Screen.width / (float)Screen.height;
			// Example: with lossy scale 0.002 on both axes and a 16:9 screen, 500 + 888.9 + 1
			// truncates to 1389, which the next line doubles to 2778.
			int size = (int)(1.0f / current.transform.lossyScale.y 
				+ 1.0f / current.transform.lossyScale.x * ratio 
				+ 1.0f);

			size *= 2;

			// TOP
			GameObject t = NGUITools.AddChild(current, blocker);
			t.name = "top";
			UIWidget piece = t.GetComponent<UIWidget>();
			// Bottom pivot at the middle of the widget's top edge makes this piece extend upward
			// from it.
			piece.pivot = UIWidget.Pivot.Bottom;
			piece.width = (int)(width + 1.0f);
			piece.height = size;
			piece.transform.position = (corners[2] + corners[1]) * 0.5f;
			piece.transform.rotation = button.transform.rotation;

			// BOTTOM
			GameObject bo = NGUITools.AddChild(current, blocker);
			bo.name = "bottom";
			piece = bo.GetComponent<UIWidget>();
			// Top pivot at the middle of the bottom edge makes this piece extend downward.
			piece.pivot = UIWidget.Pivot.Top;
			piece.width = (int)(width + 1.0f);
			piece.height = size;
			piece.transform.position = (corners[0] + corners[3]) * 0.5f;
			piece.transform.rotation = button.transform.rotation;

			// RIGHT
			GameObject r = NGUITools.AddChild(current, blocker);
			r.name = "right";
			piece = r.GetComponent<UIWidget>();
			piece.pivot = UIWidget.Pivot.Left;
			piece.width = size;
			// The side pieces are size*2 taller than the widget. This also covers the corner areas
			// that the top and bottom pieces leave open, since those are only as wide as the
			// widget.
			piece.height = size * 2 + (int)(height + 1.0f);
			piece.transform.position = (corners[2] + corners[3]) * 0.5f;
			piece.transform.rotation = button.transform.rotation;

			// LEFT
			GameObject l = NGUITools.AddChild(current, blocker);
			l.name = "left";
			piece = l.GetComponent<UIWidget>();
			piece.pivot = UIWidget.Pivot.Right;
			piece.width = size;
			piece.height = size * 2 + (int)(height + 1.0f);
			piece.transform.position = (corners[0] + corners[1]) * 0.5f;
			// Each piece copies the widget's rotation, so the frame follows a rotated widget.
			piece.transform.rotation = button.transform.rotation;
		}
	}
}
