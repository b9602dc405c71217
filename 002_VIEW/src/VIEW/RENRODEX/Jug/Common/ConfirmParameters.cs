/*
 * Settings handed to a confirm dialog's SetParams: texts, the event type and data sent on confirm,
 * left alignment, and whether to hide the button.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public class ConfirmParameters
    {
        public static readonly string OK = "OK";
        public static readonly string CANCEL = "CANCEL";

        public string message;
        public string buttonLabel;
        public string buttonCancelLabel;

        public object confirmEventType = null;
        public object confirmEventData = null;

        public bool alignLeft = false;
        public bool hideButton = false;
    }
}
