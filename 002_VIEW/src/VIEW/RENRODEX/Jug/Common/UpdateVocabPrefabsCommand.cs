using System.Collections.Generic;
using System.IO;
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Runs on OBJECT_PACKS_DOWNLOADED (data: the pack's file name): every vocabulary item whose
    /// pack that is takes its prefab from the pack, by the vocabulary id.
    /// </summary>
    public class UpdateVocabPrefabsCommand : EventCommand
    {
        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        [Inject]
        public IObjectPacksModel objectPacksModel { get; set; }

        public override void Execute()
        {
            string name = evt.data as string;
            Dictionary<string, GameObject> pack;
            if (name == null || !objectPacksModel.packs.TryGetValue(name, out pack) || pack == null)
            {
                return;
            }

            foreach (VocabVO vocab in objectivesModel.vocab.Values)
            {
                if (string.IsNullOrEmpty(vocab.packURL) || Path.GetFileNameWithoutExtension(vocab.packURL) != name)
                {
                    continue;
                }

                GameObject prefab;
                if (pack.TryGetValue(vocab.id, out prefab))
                {
                    vocab.prefab = prefab;
                }
            }
        }
    }
}
