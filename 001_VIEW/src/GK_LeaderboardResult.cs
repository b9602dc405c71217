/*
 * Carries a leaderboard inside a result: the one-argument constructor reports success, and the
 * two-argument one passes its error data to the base result.
 */
using UnityEngine;

public class GK_LeaderboardResult : ISN_Result {

	private GK_Leaderboard _Leaderboard;
	
	public GK_LeaderboardResult(GK_Leaderboard leaderboard) : base(true) {
		Setinfo (leaderboard);
	}

	public GK_LeaderboardResult(GK_Leaderboard leaderboard, string errorData) : base(errorData) {
		Setinfo (leaderboard);
	}
	
	
	private void Setinfo(GK_Leaderboard leaderboard) {
		_Leaderboard = leaderboard;
	}
	
	
	
	public GK_Leaderboard Leaderboard {
		get {
			return _Leaderboard;
		}
	}
}
