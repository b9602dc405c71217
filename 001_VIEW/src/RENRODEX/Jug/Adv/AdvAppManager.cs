/*
 * Three injected services used by the activity screen. VocabLabelModel keeps the registered label
 * objects, the subset switched on and a native-or-foreign language flag, and dispatches
 * SELECTION_CHANGED or BUTTON_VISIBILITY after each change so listeners can redraw.
 * AdvAnalyticsService passes event, timing and screen calls on to the shared analytics service,
 * adding the activity id and active mod to each, plus goal details while a goal is active.
 * SkyboxService asks the download service for six cube-face paths, fills a SkyboxVO as
 * DOWNLOAD_COMPLETE events arrive, and dispatches FULFILL_SKYBOX_SERVICE_REQUEST with it once no
 * path is still pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Labels must be registered with AddLabel before TurnOnAll or RotateMode can switch them on.
    /// TurnOn and SetOnlyOn also add objects that were never registered, so activeLabels can hold
    /// more entries than allLabels.
    /// </summary>
    public class VocabLabelModel : IVocabLabelModel
    {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public Common.IObjectivesModel objectivesModel { get; set; }

        /// <summary>
        /// When false, GetLabel reads the foreign string. RotateMode is the only method here that
        /// changes it.
        /// </summary>
        private bool useNative;
        private HashSet<GameObject> activeLabels = new HashSet<GameObject>();
        private HashSet<GameObject> allLabels = new HashSet<GameObject>();

        private bool _showLabels = true;
        private bool _showButton = true;

        /// <summary>
        /// Returns a copy, so callers cannot edit the model's set. While ShowLabels is false it
        /// reports an empty set but keeps the stored selection, so setting ShowLabels back to true
        /// restores the earlier selection.
        /// </summary>
        public HashSet<GameObject> ActiveLabels
        {
            get
            {
                if (_showLabels)
                {
                    return new HashSet<GameObject>(activeLabels);
                }
                return new HashSet<GameObject>();
            }
        }

        public bool Native
        {
            get { return useNative; }
        }

        public bool AllLabelsVisible
        {
            // True when more than one label is on, or when every registered label is on and at
            // least one is registered. Example: 1 registered with 1 on gives true, 3 registered
            // with 1 on gives false, and 0 registered with 0 on gives false.
            get { return activeLabels.Count > 1 || (allLabels.Count == activeLabels.Count && allLabels.Count != 0); }
        }

        public void AddLabel(GameObject labelObject)
        {
            allLabels.Add(labelObject);
        }

        public void TurnOnAll()
        {
            // Labels that are already on stay on and the rest are added. SELECTION_CHANGED is
            // dispatched once after the loop, not once per label.
            foreach (GameObject o in allLabels)
                activeLabels.Add(o);
            dispatcher.Dispatch("SELECTION_CHANGED");
        }

        public void TurnOffAll()
        {
            activeLabels.Clear();
            dispatcher.Dispatch("SELECTION_CHANGED");
        }

        public void TurnOn(GameObject labelObject)
        {
            activeLabels.Add(labelObject);
            dispatcher.Dispatch("SELECTION_CHANGED");
        }

        public void SetOnlyOn(GameObject labelObject)
        {
            activeLabels.Clear();
            activeLabels.Add(labelObject);
            dispatcher.Dispatch("SELECTION_CHANGED");
        }

        public void TurnOff(GameObject labelObject)
        {
            activeLabels.Remove(labelObject);
            dispatcher.Dispatch("SELECTION_CHANGED");
        }

        /// <summary>
        /// Matches ActiveLabels: while ShowLabels is false, a selected label still reports false.
        /// </summary>
        public bool Enabled(GameObject labelObject)
        {
            if (!_showLabels) return false;
            return activeLabels.Contains(labelObject);
        }

        public bool ShowLabels
        {
            get { return _showLabels; }
            set
            {
                _showLabels = value;
                dispatcher.Dispatch("SELECTION_CHANGED");
            }
        }

        public bool ShowButton
        {
            get { return _showButton; }
            set
            {
                _showButton = value;
                dispatcher.Dispatch("BUTTON_VISIBILITY");
            }
        }

        public string GetLabel(string id)
        {
            // Builds a Globals key from the id and the language flag. For id cat with useNative
            // false the key is sheet.vocab.cat.foreign.
            if (useNative)
                return Globals.Instance.Get<string>($"sheet.vocab.{id}.native");
            else
                return Globals.Instance.Get<string>($"sheet.vocab.{id}.foreign");
        }

        /// <summary>
        /// Each call moves one step through a cycle: all labels on with foreign text, then native
        /// text, then back to foreign with all labels off. Example with 3 registered labels and
        /// none on: the first call turns all 3 on, the second sets useNative, and the third clears
        /// useNative and the selection. Whenever fewer than all labels are on, or AllLabelsVisible
        /// is false, the call goes back to the first step and leaves the language flag unchanged.
        /// </summary>
        public void RotateMode()
        {
            if (activeLabels.Count < allLabels.Count || !AllLabelsVisible)
            {
                TurnOnAll();
            }
            else if (!useNative)
            {
                useNative = true;
                dispatcher.Dispatch("SELECTION_CHANGED");
            }
            else
            {
                // The flag is cleared before TurnOffAll, so the single SELECTION_CHANGED that
                // TurnOffAll dispatches already carries the foreign setting.
                useNative = false;
                TurnOffAll();
            }
        }
    }

    public class AdvAnalyticsService : IAdvAnalyticsService
    {
        [Inject]
        public IAdvModel model { get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analytics { get; set; }

        /// <summary>
        /// Builds a new dictionary on every call. ACTIVITY_ID and MOD_ID are always set, and the
        /// three goal keys only while activeGoal is non-null. The script index is stored plus one,
        /// so element 0 is reported as 1. UNIQUE_GOAL_ID joins activity, mod and goal with
        /// underscores, for example a_m_g.
        /// </summary>
        private Dictionary<string, string> GetAdvParams(Dictionary<string, string> additionalParams = null)
        {
            var parameters = new Dictionary<string, string>();

            parameters.Add("ACTIVITY_ID", model.id);
            parameters.Add("MOD_ID", model.activityState.GetActiveMod());

            if (model.activeGoal != null)
            {
                parameters.Add("GOAL_ID", model.activeGoal.id);
                parameters.Add("UNIQUE_GOAL_ID", model.id + "_" + model.activityState.GetActiveMod() + "_" + model.activeGoal.id);
                parameters.Add("SCRIPT_ELEMENT_INDEX_1_BASED", (model.activeGoal.currentScriptElementIndex + 1).ToString());
            }

            if (additionalParams != null)
            {
                // Caller entries are written last through the indexer, so on a key clash they
                // replace the built-in value instead of throwing as Add would.
                foreach (var k in additionalParams)
                {
                    parameters[k.Key] = k.Value;
                }
            }

            return parameters;
        }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel = null, long value = 0, Dictionary<string, string> additionalParams = null)
        {
            analytics.LogEvent(eventCategory, eventAction, eventLabel, value, GetAdvParams(additionalParams));
        }

        public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel, Dictionary<string, string> p = null)
        {
            analytics.LogTiming(timingCategory, timingInterval, timingName, timingLabel, GetAdvParams(p));
        }

        public void LogScreen(string title, Dictionary<string, string> p = null)
        {
            // The activity and mod are added to the front of the screen name. Example: title intro
            // in activity a with mod m is logged as adv_a_m_intro.
            analytics.LogScreen("adv_" + model.id + "_" + model.activityState.GetActiveMod() + "_" + title, GetAdvParams(p));
        }
    }

    public class SkyboxService : ISkyboxService
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IDownloadService service { get; set; }

        private SkyboxVO skybox;
        private string posZ;
        private string negZ;
        private string posX;
        private string negX;
        private string posY;
        private string negY;

        /// <summary>
        /// Paths still awaited. Because this is a set, a path given for several faces is stored
        /// once and answered once.
        /// </summary>
        private HashSet<string> reqs = new HashSet<string>();

        /// <summary>
        /// Creates a new SkyboxVO on each call and subscribes to the download dispatcher before
        /// making the six requests, so a completion raised while the requests are being made is
        /// still received. A path used for several faces is requested once per face.
        /// </summary>
        public void Request(string _posZ, string _negZ, string _posX, string _negX, string _posY, string _negY)
        {
            skybox = new SkyboxVO();

            service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

            posZ = _posZ;
            negZ = _negZ;
            posX = _posX;
            negX = _negX;
            posY = _posY;
            negY = _negY;
            reqs.Add(posZ);
            reqs.Add(negZ);
            reqs.Add(posX);
            reqs.Add(negX);
            reqs.Add(posY);
            reqs.Add(negY);
            service.RequestRelativePath(posZ, OperationImportance.NECESSARY);
            service.RequestRelativePath(negZ, OperationImportance.NECESSARY);
            service.RequestRelativePath(posX, OperationImportance.NECESSARY);
            service.RequestRelativePath(negX, OperationImportance.NECESSARY);
            service.RequestRelativePath(posY, OperationImportance.NECESSARY);
            service.RequestRelativePath(negY, OperationImportance.NECESSARY);
        }

        private void OnDownloadComplete(IEvent evt)
        {
            var result = evt.data as DownloadVO;

            // Ignores events that carry no DownloadVO or whose path is not pending.
            if (result != null && reqs.Contains(result.url))
            {
                // The path is removed before the error checks, so a failed face still counts as
                // answered. Finish then dispatches once every path has answered, and that face is
                // left unset.
                reqs.Remove(result.url);

                if (result.www == null)
                {
                    Debug.LogError("Could not download voice clip");
                    Finish();
                    return;
                }

                Texture2D tex;

                var www = result.www;
                var url = result.url;

                // In gamma colour space the request's non-readable texture is used as it is. In
                // linear colour space the image is loaded into a new texture with no mipmaps and
                // the linear flag set to false.
                if (QualitySettings.activeColorSpace != ColorSpace.Linear)
                {
                    tex = www.textureNonReadable;
                }
                else
                {
                    var origTex = www.texture;
                    var linearTex = new Texture2D(origTex.width, origTex.height, origTex.format, false,false);
                    www.LoadImageIntoTexture(linearTex);
                    tex = linearTex;
                }

                if (tex == null)
                {
                    Debug.LogError("Result not a compatible image format: " + url);
                    Finish();
                    return;
                }

                // Clamp stops sampling at a face edge from wrapping around to the opposite edge of
                // the same image.
                tex.wrapMode = TextureWrapMode.Clamp;

                // Every face with this path takes the image.
                if (url == posZ) skybox.SetFace(SkyboxVO.Face.POSZ, tex);
                if (url == negZ) skybox.SetFace(SkyboxVO.Face.NEGZ, tex);
                if (url == posX) skybox.SetFace(SkyboxVO.Face.POSX, tex);
                if (url == negX) skybox.SetFace(SkyboxVO.Face.NEGX, tex);
                if (url == posY) skybox.SetFace(SkyboxVO.Face.POSY, tex);
                if (url == negY) skybox.SetFace(SkyboxVO.Face.NEGY, tex);

                Finish();
            }
        }

        /// <summary>
        /// Only the call that empties reqs unsubscribes and dispatches, so each Request yields one
        /// FULFILL_SKYBOX_SERVICE_REQUEST, provided every path answers.
        /// </summary>
        private void Finish()
        {
            if (reqs.Count == 0)
            {
                service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
                dispatcher.Dispatch("FULFILL_SKYBOX_SERVICE_REQUEST", skybox);
            }
        }
    }
}
