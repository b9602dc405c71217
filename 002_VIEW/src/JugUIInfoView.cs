/*
 * Shows a device id, a version string and the remote persistence status in three labels; a
 * mediator calls SetupInfo once after init, then calls UpdateServerText whenever the status
 * changes.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

public class JugUIInfoView : BaseMenuView
{

	public UILabel idLabel;
	public UILabel versionLabel;
	public UILabel serverLabel;


	/// <summary>
	/// A missing label is only logged, not thrown, so init still reaches base.init.
	/// </summary>
	public override void init()
	{ 
		if(idLabel == null)
		{
			Debug.LogError("Must provide an idLabel reference to " + this.GetType ());
		}
		if(versionLabel == null)
		{
			Debug.LogError("Must provide an versionLabel reference to " + this.GetType ());
		}
		if(serverLabel == null)
		{
			Debug.LogError("Must provide an serverLabel reference to " + this.GetType ());
		}
		base.init();
	}

	public void UpdateServerText()
	{
		serverLabel.text = PersistenceModel.main.GetRemoteStatus();
	}

	public void SetupInfo(string deviceId, string versionString)
	{
		idLabel.text = deviceId;
		versionLabel.text = versionString;
		serverLabel.text = PersistenceModel.main.GetRemoteStatus();
	}


}
