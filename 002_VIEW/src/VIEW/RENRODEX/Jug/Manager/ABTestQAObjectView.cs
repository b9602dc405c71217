/*
 * Shows one test at a time from a list, cycling through tests with next and previous, and lets the
 * user pick an option to override the running one. overrideSelections holds one entry per test and
 * is rebuilt whenever tests is assigned. SelectOption updates that entry, records the chosen value
 * and index, and dispatches an event for the mediator before redrawing. Option buttons come from
 * the fixed AllOptionViews array, so a test never shows more options than that array holds.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class ABTestQAObjectView : View
    {
        private List<ABTestQAObject> _tests;

        public UIGrid optionsGrid;
        public UILabel testTitleLabel;
        public UILabel statusLabel;

        public UIButton resetAllTestsButton;
        public UIButton nextTestButton;
        public UIButton previousTestButton;
        public ABTestOptionView[] AllOptionViews;

        /// <summary>
        /// One entry per test, in the same order as tests: -1 means no override, otherwise the
        /// entry is the index of the overriding option.
        /// </summary>
        public List<int> overrideSelections;

        private List<UIButton> currentOptionButtons;

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        public static readonly string SELECTED_NEW_OPTION = "SELECTED_NEW_OPTION";
        public static readonly string SELECTED_RESET_OPTION = "SELECTED_RESET_OPTION";
        public static readonly string RESET_PRESSED = "RESET_PRESSED";

        /// <summary>
        /// Raw counter moved without bounds by NextTest and PreviousTest. testIndex maps it onto
        /// the list, and the counter is kept when a new list arrives.
        /// </summary>
        private int _testIndex = 0;

        public string selectedOptionValue;
        public int selectedOptionIndex;

        private void OnEnable()
        {
            statusLabel.text = string.Empty;
        }

        public void remove()
        {
            optionsGrid.gameObject.SetActive(false);
        }

        public List<ABTestQAObject> tests
        {
            get
            {
                return _tests;
            }
            set
            {
                _tests = value;
                // A new list discards every earlier override, since all entries are rebuilt at -1.
                overrideSelections = new List<int>();
                for (int i = 0; i < tests.Count; i++)
                {
                    overrideSelections.Add(-1);
                }

                refreshStatusLabel();
                DisplayCurrentTest();
            }
        }

        private int testIndex
        {
            get
            {
                // Wraps the counter into range, including negative values. With 3 tests, -1 gives
                // (-1+3)%3 = 2, and 4 gives (1+3)%3 = 1.
                return (_testIndex % _tests.Count + _tests.Count) % _tests.Count;
            }
        }
        private ABTestQAObject currentTest
        {
            get
            {
                return _tests[testIndex];
            }
        }

        public void PreviousTest()
        {
            _testIndex--;
            DisplayCurrentTest();
        }

        public void NextTest()
        {
            _testIndex++;
            DisplayCurrentTest();
        }

        public void ResetAllTests()
        {

            dispatcher.Dispatch(RESET_PRESSED);
        }

        private void refreshStatusLabel()
        {
            statusLabel.text = string.Empty;
            foreach (var o in overrideSelections)
            {
                // The restart notice appears if any test has an override, not only the current
                // one.
                if (o > -1)
                {
                    statusLabel.text = "You need to restart the app to see changes";
                    break;
                }
            }
        }

        private void refreshOptions()
        {
            for (int i = 0; i < AllOptionViews.Length; i++)
            {
                var button = AllOptionViews[i];
                if (i == currentTest.activeOption)  //the active button
                {
                    // The running option is marked selected only while this test has no override.
                    if (overrideSelections[testIndex] == -1)
                    {
                        button.SetState(ABTestOptionView.state.SelectedAndActive);
                    }
                    else
                    {
                        button.SetState(ABTestOptionView.state.ActiveNotSelected);
                    }
                }
                else if (overrideSelections[testIndex] == i)    //selected option
                {
                    button.SetState(ABTestOptionView.state.SelectedNotActive);
                }
                else //everything else
                {
                    button.SetState(ABTestOptionView.state.NotSelected);
                }
            }
        }

        /// <summary>
        /// Choosing the running option cancels the override, and any other option becomes the
        /// override. Value and index are stored before dispatching so the mediator can read them.
        /// </summary>
        public void SelectOption(GameObject selectedOption)
        {
            var obView = selectedOption.GetComponent<ABTestOptionView>();
            selectedOptionValue = obView.Value;
            selectedOptionIndex = obView.index;
            if (obView.index == currentTest.activeOption)
            {
                overrideSelections[testIndex] = -1;
                dispatcher.Dispatch(SELECTED_RESET_OPTION);
            }
            else
            {
                overrideSelections[testIndex] = obView.index;
                dispatcher.Dispatch(SELECTED_NEW_OPTION);
            }

            refreshOptions();
            refreshStatusLabel();
        }

        private void DisplayCurrentTest()
        {
            // With an empty list, the title reads "Null Test" and only the first option button
            // gets a message.
            testTitleLabel.text = _tests.Count == 0 || currentTest == null || currentTest.title == null ? "Null Test" : currentTest.title;

            refreshStatusLabel();
            if (_tests.Count == 0)
            {
                AllOptionViews[0].Text = "No tests Loaded";
                return;

            }
            for (int i = 0; i < AllOptionViews.Length; i++)
            {
                // Buttons beyond the test's option count are hidden, and options beyond the
                // array's length are never shown.
                if (i < currentTest.optionIDs.Count)
                {
                    AllOptionViews[i].Value = currentTest.optionIDs[i];
                    AllOptionViews[i].Text = currentTest.optionText[i];
                    AllOptionViews[i].index = i;
                    AllOptionViews[i].gameObject.SetActive(true);
                }
                else
                {
                    AllOptionViews[i].gameObject.SetActive(false);
                }
            }

            refreshOptions();
            // Lays the grid out again so it follows the buttons just shown or hidden.
            optionsGrid.Reposition();
        }
    }
}
