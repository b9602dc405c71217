/*
 * Tracks a numeric progress value against a target and moves a QuestState forward as the value
 * rises.
 */
namespace VIEW.RENRODEX.Jug.Quest {
	public class QuestProgress {
		public int currentValue;
		public int targetValue = 1;
		public QuestState state;

		public void updateProgress (int value) {
			// Only increases are taken, and the value is stored before the state checks, so
			// finished, rewarded or unacquired progress still records it. Example: with target 1
			// and state New, value 1 gives FinishedNotRewarded.
			if(currentValue >= value){
				return;
			}

			currentValue = value;

			if (state == QuestState.Rewarded) {
				return;
			}

			if(state == QuestState.FinishedNotRewarded) {
				return;
			}

			if(state == QuestState.NotAquired) {
				return;
			}

			if(currentValue == targetValue) {
				state = QuestState.FinishedNotRewarded;
			} else {
				state = QuestState.Updated;
			}
		}

		public void ProgressViewed () {
			if(state == QuestState.Updated || state == QuestState.New)
			{
				state = QuestState.InProgress;
			}
		}
	}
}
