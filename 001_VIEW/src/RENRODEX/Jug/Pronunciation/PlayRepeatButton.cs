using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class PlayRepeatButton : MonoBehaviour
    {
        private UIButton button;
        private Collider boxCollider;

        // Use this for initialization
        private void Start()
        {
            this.button = this.GetComponent<UIButton>();
            this.boxCollider = this.GetComponent<Collider>();

            Globals.Instance.AddListener<AudioClipContainer>("runtime.pronunciation.recording.audio", this.Listener, true);
        }

        public void OnClick()
        {
            Dispatcher.Instance.Dispatch("PLAY_REPEAT_AUDIO", new AudioPlayParams());
        }

        /// <summary>
        /// Enables clicking only while a recorded clip exists, and keeps the button's visual state
        /// in step.
        /// </summary>
        private void Listener(AudioClipContainer clip)
        {
            this.boxCollider.enabled = clip.clip != null;

            // Unity doesn't have a OnEnable/OnDisable for colliders, so we manually enable/disable the box collider component based on
            // clip status
            if (this.boxCollider.enabled)
            {
                this.button.SetState(UIButtonColor.State.Normal, false);
            }
            else
            {
                this.button.SetState(UIButtonColor.State.Disabled, false);
            }
        }
    }
}
