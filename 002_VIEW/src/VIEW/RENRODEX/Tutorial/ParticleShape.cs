/*
 * Declares two shape values: RECT as 0 and CIRCLE as 1.
 */
namespace VIEW.RENRODEX.Tutorial
{
	public enum ParticleShape
	{
		RECT,
		CIRCLE,
	}
}
