/*
 * Button handler that dispatches INACTIVE_MIC_ACK, which StateMachine acts on only in the
 * MicInactive state.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class AcknowledgeInactiveMicButton : MonoBehaviour
    {
		public void OnClick()
		{
			Dispatcher.Instance.Dispatch ("INACTIVE_MIC_ACK");
		}
	}
}
