using UnityEngine;
using UnityEngine.UI;

using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Common;
#if OCULUS
using MVC.CHV.Common;
#endif

namespace VIEW.RENRODEX.Jug.Manager {
	public class ResourcesMediator : EventMediator {

		[Inject]
		public ResourcesView view { get; set; }

		[Inject]
		public IResourceModel resourceModel { get; set; }

		[Inject]
		public IExpressionEngine ee { get; set; }

		[Inject]
		public IObjectivesModel objectivesModel { get; set; }

		[Inject]
		public IManagerModel model { get; set; }



		public override void OnRegister() {
			view.init();

			objectivesModel.dispatcher.AddListener("READY", onDataLoaded);
			dispatcher.AddListener("MODEL_RESOURCE_CHANGED", onResourceChanged);
			dispatcher.AddListener("MODEL_RESOURCE_VISIBILITY_CHANGED", OnVisibilityChanged);

			view.SetVisible(model.showResources);

			if (objectivesModel.ready) {
				onDataLoaded();
			}
		}
		
		public override void OnRemove() {
			objectivesModel.dispatcher.RemoveListener("READY", onDataLoaded);
			dispatcher.RemoveListener("MODEL_RESOURCE_CHANGED", onResourceChanged);
			dispatcher.RemoveListener("MODEL_RESOURCE_VISIBILITY_CHANGED", OnVisibilityChanged);
		}

		private void onResourceChanged(IEvent evt) {
			view.UpdateResources(evt.data as ResourceVO, resourceModel.progressions);
		}
		
		private void onDataLoaded() {
			Debug.Log("Jug UI data loaded");
			view.SetResources(resourceModel.resources, resourceModel.progressions);
		}
		
		private void OnVisibilityChanged() {
			if (!model.showResources) {
				view.Hide();
			} else {
				view.Show();
			}
		}

	}
}
