/*
 * Shell command that turns off the practice reminder flag and calls CancelAll on the notification
 * service; arguments are ignored.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
	public class ClearDailyReminderCommand : ShellCommand
    {
        [Inject]
        public INotificationService notificationService { get; set; }

        [Inject]
        public IGameConfigModel gameConfigModel { get; set; }

		override public void ShellExec(string[] args)
		{
			gameConfigModel.practiceReminderEnabled = false;
			notificationService.CancelAll();
		}
	}
}
