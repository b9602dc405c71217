/*
 * Exposes the button that MapPrevView attaches its press handler to.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapPrevElements : MonoBehaviour
	{
		public UIButton button;
	}
}
