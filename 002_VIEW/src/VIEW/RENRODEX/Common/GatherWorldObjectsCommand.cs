/*
 * Moves every root object of a named scene under a given world object, making that object the
 * single root for the scene's content.
 */
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VIEW.RENRODEX.Common
{
	public class GatherParams
	{
		public string scene;
		public GameObject root;
	}

	public class GatherWorldObjectsCommand : EventCommand
	{
		public override void Execute()
		{
			GatherParams p = evt.data as GatherParams;
			GameObject world = p.root;
			string scene = p.scene;

			if (world == null)
			{
				Debug.LogError("Must pass GameObject to " + typeof(GatherWorldObjectsCommand));
				return;
			}

			// Lookup the scene's root objects.
			Scene myScene = SceneManager.GetSceneByName(scene);
			// The list includes the world object itself when it belongs to this scene.
			GameObject[] roots = myScene.GetRootGameObjects();

			foreach (GameObject go in roots)
			{
				// Skipping the world object avoids making it its own parent.
				if (go != world)
				{
					go.transform.parent = world.transform;
				}
			}
		}

	}
}
