/*
 * On click, sends the phoneme stored under runtime.pronunciation.phoneme to PhonemeAudioPlayer
 * through PLAY_PHONEME_AUDIO.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class PlayFocusedPhonemeButton : MonoBehaviour
    {
        public void OnClick()
        {
            var phoneme = Globals.Instance.Get<string>("runtime.pronunciation.phoneme");
            Dispatcher.Instance.Dispatch("PLAY_PHONEME_AUDIO", phoneme);
        }
    }
}
