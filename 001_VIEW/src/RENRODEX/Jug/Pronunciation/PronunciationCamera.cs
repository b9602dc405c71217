/*
 * Moves and turns this camera every frame so the face of the actor named by the last FOCUS_ACTOR
 * event appears at a set place and size in view. The actor is read from Globals under
 * runtime.pronunciation.actors plus the id, and its ear transforms give the face midpoint and
 * width. The face position and size in Globals act as fractions of the near clip plane's width and
 * height. A failure in a frame is caught, and only the first one is logged with context.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;


namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class PronunciationCamera : MonoBehaviour
    {
        private Camera cam;
        /// <summary>
        /// Actor id from FOCUS_ACTOR; while it is null or empty, Update does nothing.
        /// </summary>
        private string target;
        /// <summary>
        /// Set after the first logged failure and never cleared, so later failures are not logged.
        /// </summary>
        private bool threwException;

        void Awake()
        {
            cam = GetComponent<Camera>();
            Dispatcher.Instance.AddListener<string>("FOCUS_ACTOR", OnFocus);
        }

        void OnFocus(string id)
        {
            target = id;
        }

        void Update()
        {
            string t = "not assigned";
            GameObject actor = null;

            try
            {
                if (string.IsNullOrEmpty(target))
                {
                    return;
                }

                t = "runtime.pronunciation.actors." + target;
                actor = Globals.Instance.Get<GameObject>(t);
                Globals.Instance.Set(t, actor);

                Vector3 position = Globals.Instance.Get<Vector3>("runtime.pronunciation.face.position");
                Vector3 size = Globals.Instance.Get<Vector3>("runtime.pronunciation.face.size");

                Transform earLeft = actor.transform.FindChildRecursively("EarLeft", true);
                Transform earRight = actor.transform.FindChildRecursively("EarRight", true);

                if (earLeft == null || earRight == null)
                {
                    return;
                }

                Vector3[] worldCorners = NGUITools.GetWorldCorners(this.cam, this.GetComponent<Camera>().nearClipPlane);

                // The corners lie on the near plane, so vert and horz span its height and width.
                Vector3 vert = worldCorners[1] - worldCorners[0];
                Vector3 horz = worldCorners[3] - worldCorners[0];

                float magVert = vert.magnitude;
                float magHorz = horz.magnitude;

                float dist = cam.nearClipPlane;
                Vector3 dir1 = new Vector3(0, 0, dist);
                // dir2 points to the spot on the near plane given by the face position fractions;
                // rotating it onto the view axis dir1 turns the camera by the angle that shifts
                // the face that far from the center.
                Vector3 dir2 = new Vector3(magHorz * position.x, magVert * position.y, dist);

                Quaternion rotation = Quaternion.FromToRotation(dir2.normalized, dir1.normalized);

                //rotate in world space about t
                //E1,E2 in word space
                //V in world space
                //s = ((V) dot (E2 - E1)) * d / ( |E2 - E1| * |E2 - E1| * m )
                float moveDist = UnityEngine.Vector3.Distance(earLeft.position, earRight.position);
                // Similar triangles: for the ear span to cover size.x of the near-plane width, the
                // distance is near * earSpan / (size.x * width). Example: near 0.3, width 0.6,
                // size.x 0.25 and ear span 0.15 give 0.045 / 0.15 = 0.3.
                float sizeX = this.cam.nearClipPlane * moveDist / (size.x * magHorz);

                Vector3 pModel = (earLeft.position + earRight.position) / 2;

                // The camera sits in front of the ear midpoint along the actor's forward, looks
                // back at it, and is then tilted by the offset rotation.
                this.transform.position = pModel + actor.transform.forward * sizeX;
                this.transform.rotation = Quaternion.LookRotation(-actor.transform.forward, UnityEngine.Vector3.up) * rotation;
            }
            catch (Exception ex)
            {
                if(!threwException)
                {
                    this.threwException = true;
                    string s = "Trying to focus camera, but failed. Target: " + t;
                    if(actor!= null)
                    {
                        s += " obj: " + actor.name;
                    }
                    s += " activity " + Globals.Instance.Get<string>("runtime.pronunciation.activity");
                    s += " index " + Globals.Instance.Get<string>("runtime.pronunciation.data.current");
                    Exception newEx = new Exception(s, ex);
                    Debug.LogException(newEx);
                }
            }
        }
    }
}
