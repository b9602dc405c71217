/*
 * Describes one load request: its URL, the resource and a progress key.
 */
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv{
	
	public class LoadVO{
		
		public LoadVO(){
		}
		
		public string url { get; set; }
		public LoadResource resource { get; set; }
		public string loadingProgressKey { get; set; }
	}
}
