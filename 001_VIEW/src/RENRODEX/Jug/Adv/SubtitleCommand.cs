using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// COMMAND_SET_SUBTITLE: shows a subtitle line without voice (data: the text, or a SubtitleVO
    /// whose text is shown); no data clears it.
    /// </summary>
    public class SubtitleCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        public override void Execute()
        {
            SubtitleVO vo = evt.data as SubtitleVO;
            model.subtitle = vo != null ? vo.text : evt.data as string;
        }
    }
}
