/*
 * At Awake, installs the Android persistence strategy and starts it only if REMOTE_SYNC_ON_LOGIN
 * is set; otherwise remoteReady is set at once so nothing waits on a sync.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

public class PersistenceInit : MonoBehaviour
{
	private void Awake()
	{
		PersistenceModel.main.setRemoteStrategy (this.GetStrategy());
		if (PersistenceModel.main.getBool (PersistenceModel.REMOTE_SYNC_ON_LOGIN)) {
			PersistenceModel.main.startRemoteStrategy ();
		}else {
			PersistenceModel.main.remoteReady = true;
		}
	}

	private IPersistenceStrategy GetStrategy()
	{
		return new AndroidPersistenceStrategy();
	}
}
