/*
 * Connects the test view to the variation service. It rebuilds the view's test list whenever the
 * variation definition or the patches change, and it turns the view's selection and reset events
 * into GetPatchesHelper calls that force, release or reset test segments. Listeners added in
 * OnRegister are removed one for one in OnRemove, and the list is also built once at registration
 * if the service data is already present.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class ABTestQAObjectMediator : EventMediator
    {
        [Inject]
        public ABTestQAObjectView view { get; set; }

        [Inject]
        public IVariationService variationService { get; set; }

        public override void OnRegister()
        {
            setDataProvider();
            variationService.dispatcher.AddListener(VariationServiceEvents.VARIATION_DEFINITION_CHANGED, setDataProvider);
            variationService.dispatcher.AddListener(VariationServiceEvents.PATCHES_CHANGED, setDataProvider);
            view.dispatcher.AddListener(ABTestQAObjectView.SELECTED_NEW_OPTION, OnSelectedNewOption);
            view.dispatcher.AddListener(ABTestQAObjectView.SELECTED_RESET_OPTION, OnSelectedResetOption);
            view.dispatcher.AddListener(ABTestQAObjectView.RESET_PRESSED, OnResetPressed);
        }

        public override void OnRemove()
        {
            variationService.dispatcher.RemoveListener(VariationServiceEvents.VARIATION_DEFINITION_CHANGED, setDataProvider);
            variationService.dispatcher.RemoveListener(VariationServiceEvents.PATCHES_CHANGED, setDataProvider);
            view.dispatcher.RemoveListener(ABTestQAObjectView.SELECTED_NEW_OPTION, OnSelectedNewOption);
            view.dispatcher.RemoveListener(ABTestQAObjectView.SELECTED_RESET_OPTION, OnSelectedResetOption);
            view.dispatcher.RemoveListener(ABTestQAObjectView.RESET_PRESSED, OnResetPressed);
        }

        /// <summary>
        /// Resets all tests, tells the user a restart is needed, and hides the options grid so no
        /// further choices can be made.
        /// </summary>
        private void OnResetPressed()
        {
            GetPatchesHelper.resetABTests();
            view.statusLabel.text = "Restart App to Reset AB Tests";
            view.remove();
        }

        /// <summary>
        /// Passes the displayed title as the test ID, which setDataProvider sets from the test's
        /// id. It also passes the option Value that the view stored just before dispatching.
        /// </summary>
        private void OnSelectedNewOption()
        {
            GetPatchesHelper.forceABTestSegment(view.testTitleLabel.text, view.selectedOptionValue);
        }

        private void OnSelectedResetOption()
        {
            GetPatchesHelper.dontForceABTestSegment(view.testTitleLabel.text);
        }

        /// <summary>
        /// Nothing is rebuilt until both the definition and the patches exist; until then the view
        /// keeps its current list.
        /// </summary>
        private void setDataProvider()
        {
            if (variationService.variationDefinition == null || variationService.patches == null)
            {
                return;
            }

            var newList = new System.Collections.Generic.List<ABTestQAObject>();
            var d = variationService.variationDefinition.variations;
            // A Languages entry is added, always first, only when there is more than one
            // localization.
            if (d.Localization.Count > 1)
            {
                ABTestQAObject obj = new ABTestQAObject();
                obj.title = "Languages";
                foreach (var kv in d.Localization)
                {
                    var key = kv.Key;
                    obj.optionText.Add(key.ToString());
                    obj.optionIDs.Add(key.ToString());
                    if (GetPatchesHelper.getActiveLanguage() == key)
                    {
                        // The active option is the index of the entry just added; if no key
                        // matches, activeOption stays at its default of 0.
                        obj.activeOption = obj.optionIDs.Count - 1;
                    }

                }
                newList.Add(obj);
            }
            foreach (var j in d.ABTests)
            {
                // Tests whose id contains "mock" or "Localization" are left out of the menu.
                if ((j.id).Contains("mock") || (j.id).Contains("Localization"))
                {
                    continue;
                }
                var k = new ABTestQAObject();
                k.title = (j.id);
                string activeSegmentID = GetPatchesHelper.GetActiveSegmentIDForTestID(j.id);
                foreach (var i in j.segments)
                {
                    // Each label joins id and weight, so segment "B" with weight 50 shows "B -
                    // 50", while the ID list keeps just "B".
                    var optionText = (i.id) + " - " + i.weight;
                    k.optionText.Add(optionText);
                    k.optionIDs.Add(i.id);
                    if (activeSegmentID == (i.id))
                    {
                        k.activeOption = k.optionIDs.Count - 1;
                    }
                }
                newList.Add(k);
            }
            // Assigning the list makes the view drop all override selections and redraw the
            // current test.
            view.tests = newList;
        }
    }
}
