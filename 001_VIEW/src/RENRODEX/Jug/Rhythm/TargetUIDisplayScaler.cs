/*
 * Keeps a camera's viewport rect matched to an NGUI widget's on-screen area every frame, in the
 * editor as well as in play mode.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	
	[ExecuteInEditMode]
	public class TargetUIDisplayScaler : MonoBehaviour
	{
		
		public Camera cam;
		public UIWidget widget;
		
		private void Update () {
			if ( cam != null && widget != null ) {
				
				Vector3[] corners = widget.worldCorners;
				
				Vector3 bl = corners[0];
				Vector3 tr = corners[2];
				
				// The corners are read as world coordinates spanning -aspect..aspect horizontally
				// and -1..1 vertically. At aspect 16/9, bl.x of -1.78 maps to viewport x 0 and a y
				// of 1 maps to 1.
				float aspectRatio = (float)Screen.width / (float)Screen.height;
				
				bl = new Vector3((bl.x / aspectRatio + 1f) / 2f, (bl.y + 1f) / 2f, bl.z);
				tr = new Vector3((tr.x / aspectRatio + 1f) / 2f, (tr.y + 1f) / 2f, tr.z);
				
				Rect rect = new Rect(bl.x, bl.y, tr.x-bl.x, tr.y-bl.y);
				cam.rect = rect;
			}
		}
		
	}
}
