using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public interface IModuleManagerService
	{
		/// <summary>
		/// Each module brings its own dispatcher and the name of its quit command, which
		/// QuitFocusedModule relies on.
		/// </summary>
		void Add(string name, GameObject root, IEventDispatcher dispatcher, string quitCommand);
		void Focus(string name);
		void Remove(string name);
		bool Contains(string name);
		GameObject Get(string name);
		void LoseFocus();

		GameObject focused { get; }
		string focusedName { get; }
		IEventDispatcher focusedDispatcher { get; }
		void TurnOffNonMainUICameras();

		// You can call this on the service and it knows how to compute the quit
		// command to dispatch.
		void QuitFocusedModule();
	}
}
