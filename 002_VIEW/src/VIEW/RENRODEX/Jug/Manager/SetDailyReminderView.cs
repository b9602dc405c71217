/*
 * Time picker with three centering scroll lists for hour, minute and AM or PM, whose selections
 * are kept as strings that the mediator seeds and reads back. init fills a lookup from key to
 * child transform: hours by number, minutes prefixed with m, periods by name. The first Update
 * centers each list on the seeded selection, and later frames copy the centered child's name back
 * into the selection. SetTime dispatches SET_TIME and closes the menu.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Manager {
	public class SetDailyReminderView : VIEW.RENRODEX.Common.BaseMenuView {

		public const string SET_TIME = "SET_TIME";

		public UICenterOnChild hour;
		public UICenterOnChild minute;
		public UICenterOnChild period;

		public UnityEngine.Transform TimeParent;
		public UnityEngine.Transform MinuteParent;
		public UnityEngine.Transform PeriodParent;
		
		/// <summary>
		/// Keys must match the selection strings exactly: hours 1 to 12, minutes m0 to m59. A
		/// minute of 5 is looked up as m5, not m05.
		/// </summary>
		private Dictionary<string, UnityEngine.Transform> centerable = new Dictionary<string, UnityEngine.Transform>();
		private bool preCentered = false;
		private string selectedHour = "3";
		private string selectedMinute = "0";
		private string selectedPeriod = "PM";

		public override void init() {
			base.init();
			Show();

			centerable.Add("1",TimeParent.Find("1"));
			centerable.Add("2",TimeParent.Find("2"));
			centerable.Add("3",TimeParent.Find("3"));
			centerable.Add("4",TimeParent.Find("4"));
			centerable.Add("5",TimeParent.Find("5"));
			centerable.Add("6",TimeParent.Find("6"));
			centerable.Add("7",TimeParent.Find("7"));
			centerable.Add("8",TimeParent.Find("8"));
			centerable.Add("9",TimeParent.Find("9"));
			centerable.Add("10",TimeParent.Find("10"));
			centerable.Add("11",TimeParent.Find("11"));
			centerable.Add("12",TimeParent.Find("12"));
			for (var i = 0; i < 60; i++){
				centerable.Add("m"+i,MinuteParent.Find(i.ToString()));
			}
			centerable.Add("AM",PeriodParent.Find("AM"));
			centerable.Add("PM",PeriodParent.Find("PM"));
		}

		public void SetHour(string h){
			selectedHour = h;
		}

		public string GetHour(){
			return selectedHour;
		}

		public void SetMinute(string m){
			selectedMinute = m;
		}

		public string GetMinute(){
			return selectedMinute;
		}

		public void SetPeriod(string s){
			selectedPeriod = s;
		}

		public string GetPeriod(){
			return selectedPeriod;
		}

		public void SetTime(){
			dispatcher.Dispatch(SET_TIME);
			Close();
		}

		public override void Update() {
			// Skips frames before init has filled the lookup, since the lookups below would fail
			// on missing keys.
			if( centerable.Count == 0 ) {
				return;
			}
			// Centering waits for the first Update, so values set after init but before that frame
			// are the ones shown.
			if( !preCentered ) {
				preCentered = true;
				hour.CenterOn(centerable[selectedHour]);
				minute.CenterOn(centerable["m"+selectedMinute]);
				period.CenterOn(centerable[selectedPeriod]);
			} else {
				// Child names are compared with the selection strings, so children must be named
				// in the same unpadded form.
				if( hour.centeredObject.name != selectedHour ) {
					SetHour( hour.centeredObject.name );
				}
				if( minute.centeredObject.name != selectedMinute ) {
					SetMinute( minute.centeredObject.name );
				}
				if( period.centeredObject.name != selectedPeriod ) {
					SetPeriod( period.centeredObject.name );
				}
			}
		}
	}
}
