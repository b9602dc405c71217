/*
 * Keeps a UI widget framed around a 3D target every frame. It takes the eight corners of the
 * target's BoxCollider, projects them into viewport space with the main camera, and resizes and
 * moves the widget to cover their bounding rectangle. If the target has no BoxCollider, the widget
 * is left unchanged.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class ReticleView : View
    {
        public UIWidget widget;
        public UIPanel panel;
        public Transform target;

        public void init()
        {
            if(target == null)
            {
                Debug.LogError("Must provide a target Transform refernce to " + GetType());
            }

            if(panel == null)
            {
                Debug.LogError("Must provide a UIPanel refernce to " + GetType());
            }

            if(widget == null)
            {
                Debug.LogError("Must provide a UIWidget refernce to " + GetType());
            }
        }

        public void Update()
        {
            MoveButtonToTrackTarget();
        }

        private void MoveButtonToTrackTarget()
        {
            BoxCollider col = target.GetComponent<BoxCollider>();

            if(col != null)
            {
                // Half the collider size; scaling the unit-cube corners by it gives the box
                // corners in the target's local space.
                Vector3 extents = col.size * 0.5f;
                Vector3[] points = new Vector3[8];

                points[0] = new Vector3(-1, -1, -1);
                points[1] = new Vector3(-1, -1,  1);
                points[2] = new Vector3(-1,  1, -1);
                points[3] = new Vector3(-1,  1,  1);
                points[4] = new Vector3( 1, -1, -1);
                points[5] = new Vector3( 1, -1,  1);
                points[6] = new Vector3( 1,  1, -1);
                points[7] = new Vector3( 1,  1,  1);

                for(int p = 0; p < points.Length; p++)
                {
                    points[p] = new Vector3(points[p].x * extents.x, points[p].y * extents.y, points[p].z * extents.z);
                }

                for(int p = 0; p < points.Length; p++)
                {
                    // Converts each corner to world space before projection.
                    points[p] = target.transform.TransformPoint(points[p]);
                }
                
                Camera camera = Camera.main;
                Bounds bounds;

                bounds = new Bounds();

                for(int p = 0; p < points.Length; p++)
                {
                    points[p] = camera.WorldToViewportPoint(points[p]);

                    if(p == 0)
                    {
                        // The bounds start at the first projected corner instead of the default
                        // zero-size box at the origin, so the origin is not pulled into the
                        // rectangle.
                        bounds.center = points[p];
                    }
                    else
                    {
                        bounds.Encapsulate(points[p]);
                    }
                }

                float screenRatio = (float)Screen.width / (float)Screen.height;

                // Viewport coordinates run from 0 to 1 with 0.5 at the screen middle, so
                // subtracting 0.5 makes the center relative to that middle; a center at (0.75,
                // 0.5) becomes (0.25, 0).
                bounds.center = bounds.center - Vector3.one * 0.5f;

                // Viewport size is doubled and divided by this object's world scale, and x is also
                // multiplied by width over height. For example, on a 1.5 aspect screen with
                // lossyScale 0.002, a viewport width of 0.1 gives 1.5*2*0.1/0.002 = 150.
                widget.SetDimensions((int)(screenRatio * 2 * bounds.size.x / transform.lossyScale.x),
                                     (int)(      2 * bounds.size.y / transform.lossyScale.y));

                // Position uses the same scaling as the size, truncated to whole units with z set
                // to 0.
                widget.transform.localPosition = new Vector3((int)(screenRatio *  2 * bounds.center.x / transform.lossyScale.x),
                                                              (int)(       2 * bounds.center.y / transform.lossyScale.y), 0);
            }
        }
    }
}
