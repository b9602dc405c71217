/*
 * Works out, at most once per frame, how far the label is from the main camera and whether
 * anything blocks the line between them. Reading distance or occluded triggers the calculation,
 * and later reads in the same frame return the cached values. Occlusion is recomputed only within
 * maxDistance, so beyond that range occluded keeps its last value.
 */
using VIEW.RENRODEX.Common;
using UnityEngine;
using System.Diagnostics;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Views;
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class VocabLabelView : strange.extensions.mediation.impl.View
    {
        [Inject]
        public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

        public string id;
        public float maxDistance = 10;
        public float insideObjectsDistance = .25f;

        public float distance
        {
            get
            {
                CalculateDepthParams();
                return _distance;
            }
        }

        public bool occluded
        {
            get
            {
                CalculateDepthParams();
                return _occluded;
            }
        }

        /// <summary>
        /// The frame of the last calculation; 0 until the first calculation runs.
        /// </summary>
        private int prevFrameCount = 0;
        private float _distance = 0;
        private bool _occluded = false;
        Camera cam = null;

        public void init()
        {
            cam = Camera.main;
        }

        private void CalculateDepthParams()
        {
            // Unity's overloaded equality makes a destroyed label compare equal to null, so reads
            // then return the stale cached values.
            if (this == null)
            {
                return;
            }

            // Without init, cam stays null and both properties return their initial values of 0
            // and false.
            if (cam == null)
            {
                return;
            }

            if (Time.frameCount == prevFrameCount)
            {
                return;
            }

            prevFrameCount = Time.frameCount;

            _distance = Vector3.Distance(cam.transform.position, transform.position);

            if (_distance <= maxDistance)
            {

                Vector3 dir = cam.transform.position - transform.position;
                Ray ray = new Ray(transform.position, dir);
                // ~(1 << 2) leaves out layer 2, Unity's Ignore Raycast layer, and trigger
                // colliders are skipped as well.
                RaycastHit[] objectsInDirectionOfView = Physics.RaycastAll(ray, _distance, ~(1 << 2)
                    , QueryTriggerInteraction.Ignore);
                UnityEngine.Debug.DrawLine(transform.position, cam.transform.position, Color.black);

                // For example, with the default insideObjectsDistance of 0.25, a single hit at 0.1
                // leaves the label visible, while a single hit at 0.5 occludes it.
                if (objectsInDirectionOfView.Length == 0)
                {
                    _occluded = false;
                }
                else if (objectsInDirectionOfView.Length > 1)//we only care about what is between us and the destination, there should only be one object
                {
                    _occluded = true;
                }
                else if (objectsInDirectionOfView[0].distance > insideObjectsDistance)//inside this distance it is fine to have an object that contains us --
                {                                   // as it might be a bounding box, volumetric object, etc
                    _occluded = true;
                }
                else
                {
                    _occluded = false;
                }
            }
        }
    }
}
