using UnityEngine;

namespace VIEW.RENRODEX.Jug.Map
{
	/// <summary>
	/// Finds the buttons the map panel has filled with activities.
	/// </summary>
	public static class MapAdventuresData
	{
		/// <summary>
		/// The game object of the active map button showing the activity; null when no button
		/// shows it.
		/// </summary>
		public static GameObject GetButton(string id)
		{
			if (string.IsNullOrEmpty(id))
			{
				return null;
			}
			foreach (AdventureButtonView button in Object.FindObjectsOfType<AdventureButtonView>())
			{
				if (button.adventure == id)
				{
					return button.gameObject;
				}
			}
			return null;
		}
	}
}
