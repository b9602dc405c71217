/*
 * A screen entry whose pipe-separated media string is split into mediaList by ResolveData.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Adv{
  public class ScreenDataVO : BaseVO {
		
		public string media { get; set; }
    public List<string> mediaList;

		public ScreenDataVO() : base() {
      mediaList = new List<string>();
		}

		public override void ResolveData(){
			if(!string.IsNullOrEmpty(media)){
        // Entries are appended, so calling ResolveData a second time adds them again.
        mediaList.AddRange(parsePipes(media));
			}
		}
		
		public override string ToString(){
			return "[ScreenData id=" + id + ", media = " + media + "]";
		}
	}
}
