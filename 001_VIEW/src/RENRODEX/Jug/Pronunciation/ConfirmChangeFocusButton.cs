/*
 * Button handler dispatching CHANGE_FOCUS_CONFIRM, which StateMachine acts on only in the
 * ChangeFocus state.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class ConfirmChangeFocusButton : MonoBehaviour
	{
		public void OnClick()
		{
			Dispatcher.Instance.Dispatch ("CHANGE_FOCUS_CONFIRM");
		}
	}
}
