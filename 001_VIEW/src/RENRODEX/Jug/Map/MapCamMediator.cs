/*
 * Connects camera events to MapCamView. FOCUS and FOCUS_INSTANT carry an adventure id and centre
 * the camera smoothly or instantly, and a null or empty id is ignored. TRANSITION carries a string
 * array whose second entry names the adventure that receives an effect. Listeners are added in
 * OnRegister and removed in OnRemove.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using Resource=VIEW.RENRODEX.Jug.Common.ResourceVO;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Map
{
    public class MapCamMediator : EventMediator
    {
        [Inject]
        public MapCamView view { get; set; }

		public override void OnRegister()
		{
			dispatcher.AddListener("FOCUS_INSTANT", OnForceInstant);
			dispatcher.AddListener("FOCUS", OnFocus);
            dispatcher.AddListener("TRANSITION", ShowEffect);

			view.init();
		}

		public override void OnRemove()
		{
            dispatcher.RemoveListener("FOCUS", OnFocus);
			dispatcher.RemoveListener("FOCUS_INSTANT", OnForceInstant);
			dispatcher.RemoveListener("TRANSITION", ShowEffect);
		}

		void OnFocus(IEvent evt)
		{
			string adventure = evt.data as string;
			
			if(string.IsNullOrEmpty(adventure))
			{
				return;
			}

			view.CenterOn(adventure);
		}

		void OnForceInstant(IEvent evt)
		{
			string adventure = evt.data as string;
			
			if(string.IsNullOrEmpty(adventure))
			{
				return;
			}

			view.ForceCenter(adventure);
		}
        void ShowEffect(IEvent evt)
        {
			// Needs at least two entries; index 0 is not read here.
			string[] d = evt.data as string[];
            view.ShowEffect(d[1]);
        }
    }
}
