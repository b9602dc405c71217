/*
 * Survives scene loads and checks the scene's contracts against its rules text; it returns false
 * when no asset is set.
 */
using UnityEngine;

public class ArtCodeRulesInfo : MonoBehaviour {
	
	public TextAsset rules;
	
	void Start(){
		DontDestroyOnLoad(this.gameObject);
	}
	
	public bool CheckRules(ILog log){
		if (rules != null)
			return VIEW.RENRODEX.ACC.ArtCodeEnforcer.Instance.CheckRules(rules.text, log);
		return false;
	}
}
