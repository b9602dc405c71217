/*
 * Names the game's art elements in the ArtCodeContract scheme, on top of the inherited common
 * labels.
 */
namespace VIEW.RENRODEX.ACC
{
    /// <summary>
    /// The game's own ArtCodeContract labels, beside the shared ones of CommonArtLabels; the
    /// library compares labels in lower case.
    /// </summary>
    public class ArtLabels : CommonArtLabels
    {
        /// <summary>
        /// Every value is its field name with the first letter lowered, for example
        /// GoalCameraPosition holds "goalCameraPosition". These are static fields, not constants,
        /// so other code can reassign them at runtime.
        /// </summary>
        public static string ActorPosition = "actorPosition";
        public static string AmbientAudio = "ambientAudio";
        public static string Boundaries = "boundaries";
        public static string Conversable = "conversable";
        public static string GoalAmbientAnimation = "goalAmbientAnimation";
        public static string GoalCameraPosition = "goalCameraPosition";
        public static string GoalIndicatorPosition = "goalIndicatorPosition";
        public static string GoalLocation = "goalLocation";
        public static string GoalTriggeredAnimation = "goalTriggeredAnimation";
        public static string ItemLocation = "itemLocation";
        public static string TeleporterSource = "teleporterSource";
        public static string Touchtag = "touchtag";
        public static string Viewboard = "viewboard";
        public static string Vocab = "vocab";
    }
}
