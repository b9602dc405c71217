using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	/**
	 * Service for showing/hiding a loading splash.
	 */
	public interface ILoadingService
	{
		void Show();
		void Hide();

		bool visible { get; }

		void Clear();

		/**
		 * Returns the fraction of tokens already freed during the loading process.
		 * Tokens are allocated using AllocateTokens() and freed with FreeToken().
		 */
		float Progress();

		/// <summary>
		/// For example, AllocateTokens(4) and then FreeToken(1) make Progress return 0.25.
		/// </summary>
		void AllocateTokens(int tokens);
		/// <summary>
		/// This takes a count, so several tokens can be freed in one call.
		/// </summary>
		void FreeToken(int tokens);

		IEventDispatcher dispatcher { get; set; }

		void SetBackground(Texture texture);
		/// <summary>
		/// The background comes either as a ready Texture or as a url.
		/// </summary>
		void SetBackground(string url);
		void SetScreenName(string name);

		Texture background { get; set; }
		Texture defaultBackground { get; set; }

		string hint { get; set; }
		string learnEnglish { get; set; }

		bool fitScreen { get; set; }

		void CleanupTextures();

		float LongLoadThreshold { get; set; }
	}
}
