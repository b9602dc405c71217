/*
 * Button handler that dispatches the ACK event, the same event CorrectEffects sends.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class AckButton : MonoBehaviour
	{
		public void OnClick()
		{
			Dispatcher.Instance.Dispatch ("ACK");
		}
	}
}
