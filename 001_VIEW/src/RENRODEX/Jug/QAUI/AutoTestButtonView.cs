/*
 * A one-shot button: the first key or mouse press anywhere checks whether the pointer lies over
 * the button area, dispatches CLICK if so, and then destroys the button either way.
 */
using VIEW.RENRODEX.Common;
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.QAUI
{
	public class AutoTestButtonView : BaseMenuView
	{
		public const string CLICK = "CLICK";

		public UIWidget buttonArea;

		public override void init()
		{
			base.init();

            SetVisible(true);
		}

		public override void Update ()
		{
			if (Input.anyKeyDown)
			{
				Vector3 height = new Vector3(0, Screen.height, 0);

				// The center is worldCenter scaled by the screen height, e.g. (0.5, 0.5, 0) on a
				// 1080-pixel-high screen gives (540, 540, 0); the size is the widget's local size.
				Bounds bounds = new Bounds(buttonArea.worldCenter * height.y, buttonArea.localSize);

				if (bounds.Contains(Input.mousePosition)) // Clicked on primary button
				{
					dispatcher.Dispatch(CLICK);
				}

				// Unity defers Destroy to the end of the frame, so base.Update below still runs
				// this frame.
				Destroy(gameObject);
			}

			base.Update();
		}
	}
}
