using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The tweens of one element of a popup: tweensIn play when it appears, tweensOut when it
    /// leaves (AdventureRewardPopupView plays them step by step). Same holder as TweenContainer.
    /// </summary>
    public class TweenReferences : TweenContainer
    {
    }
}
