using strange.framework.api;
using UnityEngine;

namespace strange.extensions.mediation.api
{
	/// An extension of all IBinder methods that supports MonoBehaviour Views
	public interface IMediationBinder : IBinder
	{
		void Trigger(MediationEvent evt, IView view);
		/// <summary>
		/// T must be a MonoBehaviour.
		/// </summary>
		IMediationBinding BindView<T>() where T : MonoBehaviour;
	}
}
