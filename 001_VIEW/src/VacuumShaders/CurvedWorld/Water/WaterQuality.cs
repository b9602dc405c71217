/*
 * Quality levels with explicit values, from Low at 0 up to High at 2.
 */
namespace VacuumShaders.CurvedWorld.Water
{
	public enum WaterQuality{
		High = 2,
		Medium = 1,
		Low = 0
	}
}
