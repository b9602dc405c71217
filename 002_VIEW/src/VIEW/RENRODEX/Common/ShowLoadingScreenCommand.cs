/*
 * Shows the loading screen and picks its background from the event data. The data may be a URL
 * string, a Texture, or a ShowLoadingScreenParams bundle that also supplies a screen key, a hint
 * and a language.
 */
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Common {
    public class ShowLoadingScreenParams {
        public string backgroundURL {get; set;}
        public Texture backgroundTexture {get; set;}
        public string loadingHint {get; set;}
        public string key {get; set;}
    }
    
    public class ShowLoadingScreenCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public ILoadingService loadingService { get; set; }
        [Inject]
        public ITimingService timingService { get; set; }
        [Inject]
        public IGameConfigModel gameModel { get; set; }

        public override void Execute() {
            ShowLoadingScreenParams screenParams = evt.data as ShowLoadingScreenParams;
            // The key is set before Show is called; with no params or an empty key, the screen
            // name is not touched.
            if(evt.data is ShowLoadingScreenParams && !string.IsNullOrEmpty(screenParams.key)) 
            {
                loadingService.SetScreenName(screenParams.key);
            }

            loadingService.Show();

            if(evt.data is string) {
                loadingService.SetBackground(evt.data as string);
            } else if(evt.data is Texture) {
                loadingService.SetBackground(evt.data as Texture);
            } else if(evt.data is ShowLoadingScreenParams) {
                var p = evt.data as ShowLoadingScreenParams;
                // A URL takes precedence over a texture when both are given; with neither, no
                // background is set here.
                if (!string.IsNullOrEmpty(p.backgroundURL)) {
                    loadingService.SetBackground(p.backgroundURL);
                }
                else if (p.backgroundTexture != null) {
                    loadingService.SetBackground(p.backgroundTexture);
                }
                // The hint is assigned even when null, and learnEnglish takes the game config's
                // native language.
                loadingService.hint = p.loadingHint;
                loadingService.learnEnglish = gameModel.nativeLanguage;
            }
        }
    }
}
