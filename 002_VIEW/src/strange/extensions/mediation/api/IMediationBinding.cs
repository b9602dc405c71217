/*
 * Extends IBinding with a generic mediator mapping that returns an IMediationBinding, so calls can
 * chain.
 */
using strange.framework.api;
namespace strange.extensions.mediation.api
{
	public interface IMediationBinding : IBinding
	{
		IMediationBinding ToMediator<T>();
	}
}
