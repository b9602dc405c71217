/*
 * Fluent builder for ambient animation test data. Every setter takes a string and returns the
 * builder, so the goal, actor, animation, conditional, loop actions, location and next animation
 * can be chained.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public interface ITestAmbientAnimationVO
	{
		ITestAmbientAnimationVO Goal (string val);
		ITestAmbientAnimationVO AnimationName(string val);
		ITestAmbientAnimationVO Actor (string val);
		ITestAmbientAnimationVO Conditional (string val);
		ITestAmbientAnimationVO OnLoopActions (string val);
		ITestAmbientAnimationVO ActorLocation (string val);
		ITestAmbientAnimationVO NextAnimation (string val);

	}
}
