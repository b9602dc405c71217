/*
 * Event name that QAUIContext binds to QAUIStartAutoBotCommand.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.QAUI
{
	public class QAUIEvent
	{
		public const string START_AUTOBOT = "START_AUTOBOT";

		public QAUIEvent()
		{
		}
	}
}
