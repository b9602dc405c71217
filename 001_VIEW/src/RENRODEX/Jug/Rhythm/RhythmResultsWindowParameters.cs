/*
 * Confirm-cancel parameters extended with the round's results and an optional background texture
 * for the results window.
 */
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class RhythmResultsWindowParameters : ConfirmCancelParameters
    {
        public RhythmResultsVO results;
        public Texture background;
    }
}
