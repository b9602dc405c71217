/*
 * Powerup lists two kinds, ALL_CORRECT and IMMORTALITY. The model keeps a count per kind through
 * Set, Count and Use, and holds separate time and length settings for each kind plus an enable
 * flag.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
namespace VIEW.RENRODEX.Jug.Rhythm{
	public enum Powerup{ ALL_CORRECT, IMMORTALITY }
}

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public interface IPowerupModel
	{
		void Set(Powerup powerup, int count);
		int Count(Powerup powerup);
		void Use(Powerup powerup);

		double allCorrectTime { get; set; }
		double immortalTime { get; set; }
		int allCorrectLength { get; set; }
		float immortalLength { get; set; }
		bool enablePowerups { get; set; }
		IEventDispatcher dispatcher { get; }
	}
}
