/*
 * Button handler dispatching INTRO_COMPLETE, which StateMachine accepts only while in the Intro
 * state.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class IntroCompleteButton : MonoBehaviour
	{
		public void OnClick()
		{
			Dispatcher.Instance.Dispatch ("INTRO_COMPLETE");
		}
	}
}
