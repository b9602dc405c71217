/*
 * Spline kinds: two linear variants, normalized and even, plus cubic.
 */
namespace VIEW.RENRODEX.Jug.Rhythm{
	public enum SplineType{
		LINEAR_NORMALIZED,			// Linear
		LINEAR_EVEN,			// Linear
		CUBIC
	}
}
