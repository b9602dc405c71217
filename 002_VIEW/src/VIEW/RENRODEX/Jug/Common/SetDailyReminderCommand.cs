/*
 * Schedules a daily repeating notification at a 12-hour clock time given as hour, minutes and
 * am/pm. It cancels all existing notifications first and stores the time in the game config as
 * minutes after midnight.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class SetDailyReminderCommand : ShellCommand
	{
		[Inject]
		public INotificationService notificationService { get; set; }

		[Inject]
		public IStringIndirectionService stringIndirectionService { get; set; }

		[Inject]
		public IGameConfigModel gameConfigModel { get; set; }

		public class MyArgs
		{
			[ShellArgAttribute(1)]
			public int hour;
			[ShellArgAttribute(2)]
			public int minutes;
			[ShellArgAttribute(3)]
			public string ampm;
		}

		public override void ShellExec(string[] args)
		{
			MyArgs myargs = ArgParse<MyArgs>(args);

			notificationService.CancelAll();

			// Converts to 24-hour time: 12 am becomes 0, 12 pm becomes 12, and 3 pm becomes 15.
			if (myargs.hour == 12)
			{
				myargs.hour = 0;
			}

			if (myargs.ampm.ToLower() == "pm")
			{
				myargs.hour += 12;
			}

			if (myargs.minutes < 0)
			{
				myargs.minutes = 0;
			}

			if (myargs.minutes > 59)
			{
				myargs.minutes = 59;
			}

			DateTime now = DateTime.Now;
			DateTime then = now;
			// The first firing is always on the next day, e.g. at 9:00 today with 8:30 pm chosen,
			// the delay comes to 35.5 hours.
			then = then.AddDays(1);

			// clear to the local day
			then = then.AddMilliseconds(-then.Millisecond);
			then = then.AddSeconds(-then.Second);
			then = then.AddMinutes(myargs.minutes - then.Minute);
			then = then.AddHours(myargs.hour - then.Hour);

			TimeSpan diff = then - now;


			int seconds = (int)diff.TotalSeconds;
			int repeatSeconds = 24 * 60 * 60; // every day;

			gameConfigModel.practiceReminderEnabled = true;
			// For example, 8:30 pm is stored as 20 × 60 + 30 = 1230.
			gameConfigModel.practiceReminderTime = myargs.hour * 60 + myargs.minutes;

			string title = stringIndirectionService.Get("daily_reminder_title");
			string msg = stringIndirectionService.Get("daily_reminder_text");

			title = title.Replace("PriteDex", Application.productName);
			msg = msg.Replace("PriteDex", Application.productName);

			Debug.Log("Setting Notification:\n" + title + "\n" + msg);
			notificationService.CreateRepeatingNotification(title, msg, seconds, repeatSeconds);
		}
	}
}
