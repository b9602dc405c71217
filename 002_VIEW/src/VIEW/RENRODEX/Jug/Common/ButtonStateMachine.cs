/*
 * Registers a composite global whose value, one of "disabled", "highlighted" or "active", is
 * derived through ButtonState from three other global keys.
 */
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class ButtonStateMachine
    {
        private object highlightedKey;
        private object idKey;
        private object availableKey;

        public ButtonStateMachine(object buttonStateKey, object _highlightedKey, object _activityID, object _availableKey)
        {
            highlightedKey = _highlightedKey;
            idKey = _activityID;
            availableKey = _availableKey;

            // Make a Composite global that derives its value (some ButtonState string) from these input keys
            CompositeEvaluator buttonStateEval = new CompositeEvaluator(buttonStateKey, new Globals.CompositeVariable(ButtonState), new List<object>() { highlightedKey, idKey, availableKey });
        }

        /// <summary>
        /// Unavailability wins over highlighting. With available true and both the highlighted key
        /// and the id key holding "a2", the result is "highlighted"; with available false it is
        /// "disabled" whatever the ids. Two null ids also compare equal.
        /// </summary>
        public string ButtonState()
        {
            string currentActivity = Globals.Instance.Get<string>(highlightedKey);
            string currentId = Globals.Instance.Get<string>(idKey);
            
            bool available = Globals.Instance.Get<bool>(availableKey);

            if ( available == false )
            {
                return "disabled";
            }
            else if ( currentActivity == currentId )
            {
                return "highlighted";
            }

            return "active";
        }

    }
}
