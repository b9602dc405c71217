/*
 * Fills the results window from RhythmResultsWindowParameters. It shows either the victory or the
 * defeat object, writes the score, and swaps in a background texture when one is supplied.
 */
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class RhythmResultsWindowView : ConfirmCancelView
    {
        public GameObject victory;
        public GameObject defeat;
        public UILabel score;
        public UITexture background;

        public override void init()
        {
            base.init();
        }

        public override void SetParams(object parameters)
        {
            base.SetParams(parameters);

            RhythmResultsWindowParameters param = parameters as RhythmResultsWindowParameters;

            // Other parameter types still go to the base class but leave these fields untouched.
            if(param != null)
            {
                NGUITools.SetActive(victory, param.results.victory);
                // The unused outcome object is destroyed immediately rather than only deactivated,
                // so only one of the two exists afterwards.
                if(param.results.victory == false)
                {
                    GameObject.DestroyImmediate(victory);
                }

                NGUITools.SetActive(defeat, !param.results.victory);
                if(param.results.victory == true)
                {
                    GameObject.DestroyImmediate(defeat);
                }

                score.text = string.Empty + param.results.score;

                if(param.background != null)
                {
                    background.mainTexture = param.background;
                }
            }
        }
    }
}
