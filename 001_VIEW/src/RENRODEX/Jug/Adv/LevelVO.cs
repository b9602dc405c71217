/*
 * Describes a level to load: its name, its URL, the loaded asset bundle and an optional dynamic
 * skybox bundle.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv{
	public class LevelVO{
		
		public LevelVO(){
		}
		
		
		public string name { get; set; }
		public string url { get; set; }
		public AssetBundle bundle { get; set; }
		public string dynamicSkyboxName { get; set; }
		public AssetBundle dynamicSkybox { get; set; }
		public bool isTest { get; set; }
	}
}
