using UnityEngine;

/// <summary>
/// Assigns NGUI depths to every widget under this object, including inactive ones, in hierarchy
/// order.
/// </summary>
public class MapNGUISetChildDepth : MonoBehaviour {
	
	
	void Start(){
		SetTextureDepth();
	}
	
	
	public void SetTextureDepth(){
		//  get all the child assets
		Transform[] trans = GetComponentsInChildren<Transform>(true);
		//  set what the baseline amount is
		int baseNum = trans.Length;
		
		for (int i=0; i<trans.Length; i++){
			UISprite caSprite = trans[i].GetComponent<UISprite>();
			UITexture caTexture = trans[i].GetComponent<UITexture>();
			UILabel caLabel = trans[i].GetComponent<UILabel>();
			
			//  give each child a different depth, so they're all rendering inside the same layer, but at a different order
			if (caSprite != null){
				// The first transform, which is this object itself, gets Length+1 and each later
				// one one less, so the last gets 2 and earlier children draw in front.
				caSprite.depth = (baseNum + 1);
			}

			if (caTexture != null){
				caTexture.depth = (baseNum + 1);
			}
			
			if (caLabel != null){
				caLabel.depth = (baseNum + 1);
			}
			
			//  note: higher number renders in the front
					
			//  then count based on the baseNumber
			baseNum--;
		}
	}
}
