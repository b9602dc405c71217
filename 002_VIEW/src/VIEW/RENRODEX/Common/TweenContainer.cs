/*
 * Component holding two public UITweener arrays, tweensIn and tweensOut.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class TweenContainer : MonoBehaviour
	{
		public UITweener[] tweensIn;
		public UITweener[] tweensOut;
	}
}
