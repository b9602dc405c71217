using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class Face : MonoBehaviour
	{
		private bool init  = false;

        /// <summary>
        /// The first LateUpdate publishes the face position and size before the object hides
        /// itself; SetPosition runs only while the object is active.
        /// </summary>
        void LateUpdate()
        {
			SetPosition();
			if(!init)
			{
				gameObject.SetActive(false);
				init = true;
			}
		}
		
		private void SetPosition()
        {
			UIWidget widget = GetComponent<UIWidget>();

			// Set the pivot point position to the data
			Vector3 worldCenter = widget.worldCenter;
			Vector3 viewport = widget.anchorCamera.WorldToViewportPoint(worldCenter);
			// Shifts the viewport position so the screen centre is (0,0) and the values run from
			// -0.5 to 0.5.
			viewport.x -= .5f;
			viewport.y -= .5f;

			Globals.Instance.Set(PronunciationVars.FACE_POSITION, viewport);

			// Set the bounding box size to the data
			Vector3[] corners = widget.worldCorners;
            
            // worldCorners are counter clockwise starting at bottom left
            // objects in the data file have the same coordinate system as viewport
            Vector3 topRight   = widget.anchorCamera.WorldToViewportPoint(corners[2]);
            Vector3 bottomLeft = widget.anchorCamera.WorldToViewportPoint(corners[0]);
            Vector3 size = topRight - bottomLeft;

			// The size is kept positive whichever way the camera projects the corners.
			size.x = Mathf.Abs(size.x);
			size.y = Mathf.Abs(size.y);
			size.z = Mathf.Abs(size.z);

			Globals.Instance.Set(PronunciationVars.FACE_SIZE, size);
		}
	}
}
