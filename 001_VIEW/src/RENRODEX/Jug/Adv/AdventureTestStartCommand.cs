/*
 * Sets envModel.isAdventureTest before loading the Loader scene additively, so code in that scene
 * can already read the flag.
 */
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class AdventureTestStartCommand : EventCommand
    {
        [Inject]
        public EnvModel envModel { get; set; }

        public override void Execute()
        {
            envModel.isAdventureTest = true;
            SceneManager.LoadScene("Loader", LoadSceneMode.Additive);
        }
    }
}
