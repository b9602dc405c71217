/*
 * Seeds the daily reminder view from the configured reminder time on registration. When the view
 * dispatches SET_TIME, the chosen hour, minute and period are sent as a set_daily_reminder shell
 * command.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager {
	public class SetDailyReminderMediator : EventMediator {

		[Inject]
		public SetDailyReminderView view {get;set;}

		[Inject]
		public IConsoleService consoleService {get;set;}

		[Inject]
		public IGameConfigModel gameConfigModel {get;set;}

		public override void OnRegister(){
			view.dispatcher.AddListener(SetDailyReminderView.SET_TIME,SetTime);

			view.init();
			InitSettings();
		}

		public override void OnRemove(){
			view.dispatcher.RemoveListener(SetDailyReminderView.SET_TIME,SetTime);
		}

		private void InitSettings(){
			var myMinute = gameConfigModel.practiceReminderTime;
			// The value is split into hours and minutes: 810 gives H 13, M 30, shown as 1:30 PM; 0
			// gives 12 AM and 720 gives 12 PM.
			var mod = myMinute / 60;
			var H = mod;
			var M = myMinute % 60;
			var P = "AM";
			if (H==0){
				H = 12;
			}else if (H==12){
				P = "PM";
			}else if (H>12){
				H -= 12;
				P = "PM";
			}
			view.SetHour(H.ToString());
			view.SetMinute(M.ToString());
			view.SetPeriod(P);
		}

		private void SetTime(){
			ShellExecuter.Instance.Execute("set_daily_reminder "+view.GetHour()+" "+view.GetMinute()+" "+view.GetPeriod(), null);
		}
	}
}
