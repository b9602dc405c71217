/*
 * Three goal indicator states whose values are pinned at 0, 1 and 2.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public enum GoalIndicatorState {
        //Keep explicit
        PAST = 0,
        PRESENT = 1,
        FUTURE = 2
    }

}
