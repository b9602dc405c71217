/*
 * Dispatches PLAY_PROMPT_AUDIO, with no payload, when this button is clicked.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class PlayPromptButton : MonoBehaviour
    {
        public void OnClick()
        {
            Dispatcher.Instance.Dispatch("PLAY_PROMPT_AUDIO");
        }
    }
}
