/*
 * Adds the event type and data an exit button sends.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public class ConfirmCancelParameters : ConfirmParameters
    {
        public object exitEventType = null;
        public object exitEventData = null;
    }
}
