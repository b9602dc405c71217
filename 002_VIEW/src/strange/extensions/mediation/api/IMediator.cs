/*
 * Declares a mediator that holds its context view GameObject and has pre-register, register and
 * remove hooks.
 */
using UnityEngine;
namespace strange.extensions.mediation.api
{
	public interface IMediator
	{
		GameObject contextView
		{
			get;
			set;
		}

		void PreRegister();

		void OnRegister();

		void OnRemove();
	}
}
