/*
 * Closes its menu once the mailing-list state key reports success. Awake subscribes to that key
 * and logs an analytics open event, the listener raises a flag, and Update performs the close.
 */
using UnityEngine;

using Globals=VIEW.RENRODEX.Common.Model.Globals;
using Dispatcher=VIEW.RENRODEX.Common.Model.Dispatcher;


public class MailingListPopupView : MonoBehaviour 
{
	bool doneProcessing = false;

	private void Awake ()
	{
		Globals.Instance.AddListener<string>("runtime.mailing_list.state", OnMailingListComplete, true);
		Dispatcher.Instance.Dispatch("COMMAND_ANALYTICS", new VIEW.RENRODEX.Common.AnalyticsParams{type=VIEW.RENRODEX.Common.AnalyticsEventType.EVENT,
			category="MAP",name="MAILING_LIST",label="opened"});
	}

	private void OnMailingListComplete(string state)
	{
		// Any state other than exactly "success" is ignored, which leaves the popup open.
		if(state == "success")
		{
			doneProcessing = true;
		}
	}

	private void Update ()
	{
		if(doneProcessing)
		{
			GetComponent<VIEW.RENRODEX.Common.BaseMenuView>().Close();
		}
	}
}
