/*
 * Fills the info view when the mediator registers and keeps its server label current. The session
 * id and version are written once, and then each of four remote persistence events refreshes the
 * status text.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;


namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIInfoMediator : EventMediator
	{

		[Inject]
		public JugUIInfoView view
		{
			get;
			set;
		}

		[Inject]
		public EnvModel env
		{
			get;
			set;
		}
		[Inject]
		public IVersionService version
		{
			get;
			set;
		}

		public override void OnRegister()
		{
			// init comes first so that missing labels are reported before SetupInfo writes to
			// them.
			view.init();
			view.SetupInfo(env.sessionID,version.Version);
			PersistenceModel.main.dispatcher.AddListener(PersistenceModel.REMOTE_FAIL,UpdateServerText);
			PersistenceModel.main.dispatcher.AddListener(PersistenceModel.REMOTE_LOAD_COMPLETE,UpdateServerText);
			PersistenceModel.main.dispatcher.AddListener(PersistenceModel.REMOTE_READY,UpdateServerText);
			PersistenceModel.main.dispatcher.AddListener(PersistenceModel.REMOTE_SAVE_COMPLETE,UpdateServerText);

		}

		public override void OnRemove()
		{
			// Mirrors the four AddListener calls in OnRegister, so no status event reaches this
			// mediator after removal.
			PersistenceModel.main.dispatcher.RemoveListener(PersistenceModel.REMOTE_FAIL,UpdateServerText);
			PersistenceModel.main.dispatcher.RemoveListener(PersistenceModel.REMOTE_LOAD_COMPLETE,UpdateServerText);
			PersistenceModel.main.dispatcher.RemoveListener(PersistenceModel.REMOTE_READY,UpdateServerText);
			PersistenceModel.main.dispatcher.RemoveListener(PersistenceModel.REMOTE_SAVE_COMPLETE,UpdateServerText);
		}

		public void UpdateServerText()
		{
			view.UpdateServerText();
		}
	}
}
