/*
 * Builds the adventure's load queue from the config URLs, then starts the loader. It clears
 * `model.loadQueue`, marks loading as started, and enqueues entries in this order: the level, an
 * optional dynamic skybox, and the avatars. Avatars come from a URL when one is given and from a
 * local source otherwise. Each entry carries a `loadingProgressKey`. Dispatching COMMAND_LOAD_NEXT
 * at the end begins processing the queue, so every entry must be enqueued before that dispatch.
 */
using System;
using System.Collections.Generic;

using strange.extensions.command.impl;

using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Manager;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class QueueLoadItemsCommand : EventCommand
    {
        /// <summary>
        /// URLs already seen by this command instance, so a repeated audio URL is queued at most
        /// once.
        /// </summary>
        private HashSet<string> audioUrls = new HashSet<string>();
        /// <summary>
        /// Audio load entries collected by `QueueAudio`, kept apart from `model.loadQueue`.
        /// </summary>
        private List<LoadVO> audios = new List<LoadVO>();

        #region datamembers
        [Inject] public IAdvModel model { get; set; }
        [Inject] public ICacheHelperService cacheHelperService { get; set; }
        [Inject] public ILoadingService loadingService { get; set; }
        [Inject] public EnvModel env { get; set; }
        [Inject] public IGameConfigModel config { get; set; }

        [Inject] public ITimingService timer { get; set; }
        #endregion

        public override void Execute()
        {
            timer.Start("Adventure Full Load");
            
            // Clearing first means entries left from an earlier load never run ahead of this
            // adventure's items.
            model.loadQueue.Clear();

            model.loadingSequenceStarted = true;

            // WORLD (level)
            if (!string.IsNullOrEmpty(model.configValues.level_url))
            {
                // The main level is marked LEVEL_FIRST, while the skybox below is LEVEL_ADD, which
                // separates the base level from additions to it.
                LoadVO level = new LoadVO {url = model.configValues.level_url, resource = LoadResource.LEVEL_FIRST};

                level.loadingProgressKey = "WORLD";

                QueueItem(level, true);
            }

            // Load dynamic skybox, if there is one
            if (!string.IsNullOrEmpty(model.configValues.skybox_dynamic_url))
            {
                LoadVO skyboxDynamicLevel = new LoadVO
                                            {
                                            url = model.configValues.skybox_dynamic_url, resource = LoadResource.LEVEL_ADD
                                            };

                skyboxDynamicLevel.loadingProgressKey = "DYNAMIC SKYBOX";

                QueueItem(skyboxDynamicLevel, true);
            }

            // AVATAR_LOCAL
            if (!string.IsNullOrEmpty(model.configValues.avatar_url))
            {
                LoadVO avatars = new LoadVO {url = model.configValues.avatar_url, resource = LoadResource.AVATAR};

                avatars.loadingProgressKey = "AVATARS";

                QueueItem(avatars, true);
            }
            else
            {
                // With no avatar URL, the entry has no `url` at all and uses the AVATAR_LOCAL
                // resource type instead.
                LoadVO avatars = new LoadVO {resource = LoadResource.AVATAR_LOCAL};

                avatars.loadingProgressKey = "AVATARS";

                QueueItem(avatars, true);
            }

            // Go to next step in queue
            dispatcher.Dispatch("COMMAND_LOAD_NEXT");
        }

        /// <summary>
        /// Ignores null or empty URLs and duplicates, prefixes the URL with `audio_url_prefix`, and
        /// adds a load entry only when that clip is not already cached.
        /// </summary>
        private void QueueAudio(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            if (audioUrls.Contains(url))
            {
                return;
            }

            audioUrls.Add(url);

            // TA-3463 - Cache the AudioClip by url instead of activityId. The
            // path can contain a '%2f' url hex encoded string that breaks play clip.
            string src  = model.configValues.audio_url_prefix + "/" + url;
            bool   audioCached = cacheHelperService.IsAudioCached(src);

            if (!audioCached)
            {
                LoadVO audioVO = new LoadVO {url = src, resource = LoadResource.AUDIO};

                // Keys are numbered by how many entries are already in the list, so the first
                // uncached clip gets "AUDIO0" and the second gets "AUDIO1".
                audioVO.loadingProgressKey = "AUDIO" + audios.Count;

                audios.Add(audioVO);
            }
        }

        private void QueueItem(LoadVO loadVO, bool displayLoadingString)
        {
            // Only enqueues the entry. `displayLoadingString` does not change what happens here.
            model.loadQueue.Enqueue(loadVO);
        }
    }
}
