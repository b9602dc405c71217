/*
 * Holds the three QA info labels; the view starts hidden on init and writes each value as given,
 * with null shown as "(N/A)".
 */
using UnityEngine;
using VIEW.RENRODEX.Common;


namespace VIEW.RENRODEX.Jug.QAUI {
    public class ActiveAdvInfoView : BaseMenuView {
        public UILabel activityIDLabel;
        public UILabel modLabel;
        public UILabel goalIDLabel;

        public override void init () {
            base.init ();
            SetVisible (false);
        }

        public void SetInfo (string activityID, string mod, string goalID) {
            // Only null is replaced; an empty string leaves the label blank.
            activityIDLabel.text = activityID ?? "(N/A)";
            modLabel.text = mod ?? "(N/A)";
            goalIDLabel.text = goalID ?? "(N/A)";
        }
    }
}
