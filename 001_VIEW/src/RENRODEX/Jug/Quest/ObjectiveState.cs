/*
 * Integer objective states in ascending order; code compares them with <, so the order matters.
 * NotAquired is 0 by default.
 */
namespace VIEW.RENRODEX.Jug.Quest {
	public class ObjectiveState
	{
		public static int NotAquired;
		public static int New = 1;
		public static int InProgress = 2;
		public static int Updated = 3;
		public static int FinishedNotRewarded = 4;
		public static int Rewarded = 5;
	}
}
