/*
 * Draws the speed and accuracy bars for an activity. setState shows only the containers for active
 * modes and places three star markers along each bar. Update then refreshes star lighting, bar
 * fill and labels every frame while the mod is active. An accuracy star lights once the correct
 * count reaches its target, and a speed star stays lit while time spent is at or under its target.
 * UI parts come from an AdventureModElements component found in init.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class SpeedAccuracyModView : BaseMenuView
    {
        /// <summary>
        /// Found on the same GameObject in init; every drawing method dereferences it.
        /// </summary>
        private AdventureModElements elements;
        /// <summary>
        /// Null until setState is called; Update does nothing before then.
        /// </summary>
        private ActivityState _state;
        
        public override void init()
        {
            elements = GetComponent<AdventureModElements>();
            
            if (elements == null)
            {
                UnityEngine.Debug.LogError("Could Not find elements");
            }
            base.init();
        }
        
        public override void Update()
        {
            // Before setState there is nothing to draw, and base.Update is skipped as well.
            if (_state == null)
            {
                return;
            }
            
            if (_state.IsModActive())
            {
                UpdateStars();
            }
            base.Update();
        }
        
        public void setState(ActivityState state)
        {
            _state = state;
            
            NGUITools.SetActive(elements.speedContainer, _state.IsSpeedActive());
            NGUITools.SetActive(elements.accuracyContainer, _state.IsAccActive());

            // Star positions depend only on the targets, so they are placed here and never in
            // Update.
            PlaceStars();
            UpdateStars();
        }

        public void PlaceStars()
        {
            if (_state.IsAccActive())
            {
                // Accuracy targets are counts of correct answers, and dividing by the question
                // count gives a bar fraction: a target of 6 with 10 questions places the star at
                // 0.6.
                float numQ = _state.GetNumberOfQuestions();
                if (numQ != 0)
                {
                    placeStar(elements.accStar1.gameObject, (float)_state.getAccuracyTarget1() / numQ);
                    placeStar(elements.accStar2.gameObject, (float)_state.getAccuracyTarget2() / numQ);
                    placeStar(elements.accStar3.gameObject, (float)_state.getAccuracyTarget3() / numQ);
                }
                else
                {
                    // With zero questions the division is skipped and fixed fractions of 0.1, 0.5
                    // and 0.9 are used.
                    placeStar(elements.accStar1.gameObject, .1f);
                    placeStar(elements.accStar2.gameObject, .5f);
                    placeStar(elements.accStar3.gameObject, .9f);
                }
            }

            if (_state.IsSpeedActive())
            {
                // Speed target 1 is the full bar length, so star 1 sits at the left end and the
                // others at 1 - target/MAX: targets of 120, 90 and 60 give 0, 0.25 and 0.5.
                float MAX = _state.getSpeedTarget1();
                placeStar(elements.speedStar1.gameObject, 0f);
                placeStar(elements.speedStar2.gameObject, 1 - (float)_state.getSpeedTarget2() / MAX);
                placeStar(elements.speedStar3.gameObject, 1 - (float)_state.getSpeedTarget3() / MAX);
            }
        }
        
        public void UpdateStars() {
            if (_state.IsAccActive())
            {
                int numQ = _state.GetNumberOfQuestions();
                int totalCorrect = _state.GetTotalCorrect();

                // Each star lights once totalCorrect reaches its target: with targets 6, 8 and 10
                // and 8 correct answers, stars 1 and 2 are lit.
                elements.accStar1.enabled = totalCorrect >= _state.getAccuracyTarget1();
                elements.accStar2.enabled = totalCorrect >= _state.getAccuracyTarget2();
                elements.accStar3.enabled = totalCorrect >= _state.getAccuracyTarget3();

                // Zero questions show a full bar instead of dividing by zero.
                if (numQ != 0)
                {
                    elements.accuracybar.value = (float)totalCorrect / numQ;
                }
                else
                {
                    elements.accuracybar.value = 1;
                }
                
                // Shows a count such as "8/10".
                elements.accuracyLabel.text = totalCorrect + "/" + numQ;
            }
            
            if (_state.IsSpeedActive())
            {
                int timeSpent = _state.GetTimeSpent();

                // Speed stars use <=, so each stays lit until the time spent passes its target and
                // then goes dark.
                elements.speedStar1.enabled = timeSpent <= _state.getSpeedTarget1();
                elements.speedStar2.enabled = timeSpent <= _state.getSpeedTarget2();
                elements.speedStar3.enabled = timeSpent <= _state.getSpeedTarget3();

                // The bar drains from full as time passes: 30 seconds against a target of 120
                // gives 0.75, and the computed value goes negative once time passes target 1.
                elements.speedBar.value = 1 - (float)timeSpent / _state.getSpeedTarget1();

                elements.speedLabel.text = _state.GetTimeFormat(timeSpent);
            }
        }
        
        /// <summary>
        /// Maps a fraction from 0 to 1 onto a local x between 59 and 430, keeping y and z; for
        /// example, 0.5 gives 59 + 371 * 0.5 = 244.5.
        /// </summary>
        public void placeStar(UnityEngine.GameObject go, float perc) {
            float LEFTWALL = 59f;
            float pos = LEFTWALL + (430f - LEFTWALL) * perc;
            UnityEngine.Vector3 posVector = go.transform.localPosition;
            posVector.x = pos;
            go.transform.localPosition = posVector;
        }
    }
}
