/*
 * Wraps an achievement template in a result that always reports success; info and Achievement
 * return the same template.
 */
using UnityEngine;

public class GK_AchievementProgressResult : ISN_Result {

	GK_AchievementTemplate _tpl;

	public GK_AchievementProgressResult(GK_AchievementTemplate tpl):base(true) {
		_tpl = tpl;
	}


	public GK_AchievementTemplate info {
		get {
			return _tpl;
		}
	}


	public GK_AchievementTemplate Achievement {
		get {
			return _tpl;
		}
	}

}
