/*
 * A two-step tutorial menu: StartTutorial shows step one, the step one button swaps to step two,
 * and the step two button closes the menu and dispatches FINISHED.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class RhythmTutorialView : BaseMenuView
    {
        public static string FINISHED = "FINISHED";

        public GameObject step1Parent;
        public UIButton step1Button;

        public GameObject step2Parent;
        public UIButton step2Button;
        
        public override void init()
        {
            base.init();

            // Both buttons must be assigned; if either is missing, neither click handler is
            // attached.
            if (step1Button == null || step2Button == null)
            {
                Debug.LogError("Unassigned tutorial step buttons!");
                return;
            }

            EventDelegate.Add(step1Button.onClick, step1Pressed);
            EventDelegate.Add(step2Button.onClick, step2Pressed);
        }

        private void step1Pressed()
        {
            step1Parent.SetActive(false);
            step2Parent.SetActive(true);
        }

        private void step2Pressed()
        {
            // Closes before dispatching, so listeners run after the menu has already been closed.
            FinishStep2();
            dispatcher.Dispatch(RhythmTutorialView.FINISHED);
        }

        public void StartTutorial()
        {
            step1Parent.SetActive(true);       
        }

        public void FinishStep2()
        {
            Close();
        }
    }
}
