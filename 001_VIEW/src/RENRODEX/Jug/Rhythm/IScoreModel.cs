/*
 * Score state for a rhythm round. It holds the running score, a star array, combo bounds, counts
 * of misses, skips and correct hits, and health, damage and point limits. Per-outcome tuning
 * covers health per correct hit and damage and combo loss per skip, miss or wrong answer. The
 * results summary is read-only, and PlayStarted answers as a bool.
 */
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Rhythm{
	public interface IScoreModel{

		// score
		long score { get; set; }
		int[] stars { get; set; }

		int combo { get; set; }
		int strikes { get; set; }

		int misses { get; set; }
		int skips { get; set; }
		int correct { get; set; }

		int damage { get; set; }

		int health { get; set; }
		int maxHealth { get; set; }

		int maxCombo { get; set; }
		int minCombo { get; set; }

		int healthPerCorrect { get; set; }
		int damagePerSkip { get; set; }
		int damagePerMiss { get; set; }
		int damagePerWrong { get; set; }

		// multiplier
		int comboLossPerSkip { get; set; }
		int comboLossPerMiss { get; set; }
		int comboLossPerWrong { get; set; }

		int maxPoints { get; set; }
		int minPoints { get; set; }

		int consecutiveCorrect { get; set; }
		int consecutiveUpgrade { get; set; }

		bool godMode { get; set; }

		bool PlayStarted();

		IEventDispatcher dispatcher { get; }

		// summary
		RhythmResultsVO results { get; }

	}
}
