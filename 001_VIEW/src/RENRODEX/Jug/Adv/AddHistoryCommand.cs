/*
 * Builds one line of conversation history from a HistoryParams event and sends it as
 * ADD_MESSAGE_TO_HISTORY_UI. The speaker "You" gets its own color tag, and a null speaker leaves
 * out the name and colon.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class HistoryParams
    {
        public string person;
        public string text;
    }

    public class AddHistoryCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            HistoryParams data = evt.data as HistoryParams;
            if (data == null)
            {
                return;
            }

            string color = "[1188d5]";
            if (data.person == "You")
            {
                color = "[e54b00]";
            }

            // For person "Ann" and text "Hi" the result is "[1188d5]Ann[-]: Hi". A null person
            // gives "[1188d5][-]Hi".
            string say = color;
            if (data.person == null)
            {
                say = say + "[-]" + data.text;
            }
            else
            {
                say = say + data.person + "[-]: " + data.text;
            }
            dispatcher.Dispatch("ADD_MESSAGE_TO_HISTORY_UI", say);
        }
    }
}
