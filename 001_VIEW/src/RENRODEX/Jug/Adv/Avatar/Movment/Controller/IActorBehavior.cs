/*
 * Contract for exposing and merging an actor's animator context and movement context, both types
 * taken from ActorAnimation and ActorMovement through static imports.
 */
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorAnimation;
using static VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core.ActorMovement;
namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller
{
	public interface IActorBehavior
	{
		AnimatorContext GetAnimatorContext();

		Context GetMovementContext();

		void MergeAnimatorContext(AnimatorContext context);

		void MergeMovementContext(Context context);
	}
}
