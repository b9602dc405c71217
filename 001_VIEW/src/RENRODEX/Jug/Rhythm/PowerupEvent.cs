/*
 * Event keys PowerupModel dispatches when powerup enabling, a stock count, or the immortality time
 * changes.
 */
namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class PowerupEvent
    {
        public const string POWERUP_ENABLED_CHANGED = "POWERUP_ENABLED_CHANGED";
        public const string POWERUP_COUNT_CHANGED = "POWERUP_COUNT_CHANGED";
        public const string IMMORTAL_TIME_CHANGED = "IMMORTAL_TIME_CHANGED";
    }
}
