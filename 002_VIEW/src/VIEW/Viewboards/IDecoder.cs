/*
 * Declares IControls, whose OnClick reports whether a click was handled, and IDecoder, which
 * exposes material, audio, done and time along with bind and unbind calls.
 */
using UnityEngine;


namespace VIEW.Viewboards
{
    public interface IControls
    {
        // Returns if handled
        bool OnClick();
    }

    public interface IDecoder
    {
        Material material { get; }
        AudioClip audio { get; }

        bool done { get; }
        float time { get; }

        void Bind();
        void Unbind();

        IControls controls { get; }
    }
}
