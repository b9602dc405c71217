/*
 * Drives the inventory button: a press toggles the model's inventory panel flag, and model events
 * show or hide the button. MODEL_INV_SHOW_DOOBER events play one doober animation at a time, and
 * requests that arrive while a doober is playing wait in _doobers. When the Y tween finishes, the
 * doober is destroyed and the next queued one starts; if the queue is empty, visibility is
 * reapplied from the model.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIInventoryButtonMediator : EventMediator
	{

		/// <summary>
		/// Pending doober requests, started in first-in, first-out order.
		/// </summary>
		private List<InventoryDooberData> _doobers = new List<InventoryDooberData>();
		/// <summary>
		/// The Y tween of the doober on screen; while it is set, new requests are queued, and its
		/// finish handler starts the next one.
		/// </summary>
		private TweenPosition _activeDoober;

		[Inject]
		public JugUIInventoryButtonView view
		{
			get;
			set;
		}

		[Inject]
		public IManagerModel model
		{
			get;
			set;
		}

		[Inject (ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher
		{
			get;
			set;
		}

		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(JugUIInventoryButtonView.PRESSED_INVENTORY, OnPress);
			dispatcher.AddListener("MODEL_INV_BUTTON_VISIBILITY_CHANGED", OnVisibilityChange);
			dispatcher.AddListener("MODEL_INV_SHOW_DOOBER", CreateDoober);
			view.SetVisible(model.showInvButton);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(JugUIInventoryButtonView.PRESSED_INVENTORY, OnPress);
			dispatcher.RemoveListener("MODEL_INV_BUTTON_VISIBILITY_CHANGED", OnVisibilityChange);
			dispatcher.RemoveListener("MODEL_INV_SHOW_DOOBER", CreateDoober);
		}

		public void OnPress()
		{
			model.showInventoryPanel = !model.showInventoryPanel;
		}

		public void CreateDoober(IEvent evt)
		{
			var data = (InventoryDooberData)evt.data;
			
			if (_activeDoober)
			{
				_doobers.Add(data);
			}
			else
			{
				_doDoober(data);
			}
		}

		private void _doDoober(InventoryDooberData data)
		{
			// The view is shown first so the doober appears even when the button is hidden;
			// OnAnimFinishedHandler restores the model's visibility later.
			view.Show ();
			GameObject g = NGUITools.AddChild(view.dooberContainer.gameObject, view.doober_prefab);
			DooberViewMembers members = g.GetComponentInChildren<DooberViewMembers>();
			_activeDoober = members.tweenY;
			members.tweenY.AddOnFinished(OnAnimFinishedHandler);
			// The start point is random: Y in -300..300 on the Y tween and X in -500..500 on the X
			// tween.
			members.tweenY.from = new Vector3(0, Random.Range(-300f, 300f), 0);
			members.tweenX.from = new Vector3(Random.Range(-500f, 500f), 0, 0);
			
			if(data.count != 0)
			{
				members.lable.text=string.Empty+data.count;
			}
			else{
				members.lable.text = string.Empty;
			}
			
			if(data.resource!=null && data.resource.iconURL != string.Empty)
			{
				view.DownloadImage(data.resource.iconURL, members.texture);
			}
		}

		public void OnAnimFinishedHandler()
		{
			NGUITools.Destroy(_activeDoober.gameObject);
			if (_doobers.Count == 0)
			{
				OnVisibilityChange();
			}
			else
			{
				var data = _doobers[0];
				_doDoober(data);
				_doobers.Remove(data);
			}
		}

		public void OnVisibilityChange()
		{
			if(model.showInvButton)
			{
				view.Show();

			}
			else
			{
				view.Hide();
				model.showInventoryPanel=false;
			}
		}
	}
}
