/*
 * Connects TargetDisplayView to the rhythm model and the context. Current-target changes swap the
 * displayed subject, the objects-ready event precaches subjects, and show-subject changes toggle
 * the display camera.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class TargetDisplayMediator : EventMediator {

		[Inject]
		public TargetDisplayView view{ get; set; }

		[Inject] 
		public IRhythmModel model { get; set; }
		
		[Inject] 
		public IObjectivesModel objectivesModel { get; set; }

		public override void OnRegister()
		{
			view.init();
			model.dispatcher.AddListener("CURRENT_TARGET_CHANGED", OnTargetChanged);
			dispatcher.AddListener("MODEL_3D_OBJECTS_READY", OnPrecache);
			model.dispatcher.AddListener("SHOW_SUBJECT_CHANGED", OnShow);
			
			// Shows whatever target is already current, since no change event may arrive before
			// the next target switch.
			OnTargetChanged();
		}

		public override void OnRemove()
		{
			model.dispatcher.RemoveListener("CURRENT_TARGET_CHANGED", OnTargetChanged);
			dispatcher.RemoveListener("MODEL_3D_OBJECTS_READY", OnPrecache);
			model.dispatcher.RemoveListener("SHOW_SUBJECT_CHANGED", OnShow);
		}
		
		private void OnTargetChanged()
		{
			view.SetGameObject(model.currentTargetId);
		}
		
		private void OnPrecache()
		{
			view.Precache();
		}
		
		private void OnShow()
		{
			view.SetVisible(model.showSubject);
		}

	}
}
