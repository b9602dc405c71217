/*
 * Moves a dolly along its local z axis with vertical drags, then lets it coast to a stop. init
 * publishes this instance through the static scroller for MapScrollForwarder. OnDrag moves the
 * dolly directly, OnDragEnd sets a deceleration, and Update applies the coasting while no drag is
 * active.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapScrollView : View
	{	
		public static MapScrollView scroller;
		
		public Transform dolly;
		public float sensitivity;
		public float slideTime = 0.5f;
		
		private float deceleration;
		private float speed;
		private bool direction;
		private bool dragging;
		
		public void init()
		{
			scroller = this;
		}
		
		public void GetCameraEvents()
		{
			UICamera.fallThrough = gameObject;
		}
		
		public void OnDragEnd()
		{
			dragging = false;
			// Makes the last drag speed run out after slideTime seconds. For example, speed 2 with
			// slideTime 0.5 gives 4 per second, so coasting stops after 0.5 s.
			deceleration = speed / slideTime;
		}
		
		public void OnDrag(Vector2 v)
		{
			dragging = true;
			
			float forward = sensitivity * v.y;
			speed = Mathf.Abs(forward);
			direction = forward > 0;
			
			dolly.localPosition += new Vector3(0,0,1) * forward;
		}
		
		void Update()
		{	
			if (!dragging)
			{
				deceleration = Mathf.Abs(deceleration);
				speed -= deceleration * Time.deltaTime;
				if (speed < 0) {
				    speed = 0;
				}
				else {
					if (direction)
					{
						dolly.localPosition += new Vector3(0,0,1) * speed;
					}
					else
					{
						dolly.localPosition -= new Vector3(0,0,1) * speed;
					}
				}
			}
		}
	}
}
