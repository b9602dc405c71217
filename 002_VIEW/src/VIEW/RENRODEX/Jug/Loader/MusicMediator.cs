/*
 * Gives the music view a target volume. The target is zero when the prefs.sfxEnabled global is
 * false, and otherwise the game config's music volume. It is recomputed on a change to that
 * preference, on MUSIC_VOLUME_CHANGED, and once at registration. OnRemove detaches both listeners.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class MusicMediator : EventMediator
    {
        [Inject]
        public MusicView view{ get; set; }

        [Inject]
        public IGameConfigModel gameConfigModel{ get; set; }

        public override void OnRegister()
        {
            view.init();
            Globals.Instance.AddListener("prefs.sfxEnabled", OnMusicVolumeChange, true);
            gameConfigModel.dispatcher.AddListener("MUSIC_VOLUME_CHANGED", OnMusicVolumeChange);
            OnMusicVolumeChange();
        }

        public override void OnRemove()
        {
            Globals.Instance.RemoveListener("prefs.sfxEnabled", OnMusicVolumeChange);
            gameConfigModel.dispatcher.RemoveListener("MUSIC_VOLUME_CHANGED", OnMusicVolumeChange);
        }

        private void OnMusicVolumeChange()
        {
            // The sfx preference also mutes music, taking precedence over musicVolume.
            if (!Globals.Instance.Get<bool>("prefs.sfxEnabled"))
            {
                view.SetVolume(0.0f);
                return;
            }
            view.SetVolume(gameConfigModel.musicVolume);
        }
    }
}
