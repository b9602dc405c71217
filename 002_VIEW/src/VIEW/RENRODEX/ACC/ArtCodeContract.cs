/*
 * A component that tags its object with a label and an id. Register adds it to the shared contract
 * library, and the gizmo methods enable or disable every GizmoBase component on the same object.
 */
using UnityEngine;

namespace VIEW.RENRODEX.ACC {
	public class ArtCodeContract :
	MonoBehaviour {
		public string label;
		public string id;

		public void Register() {
			ArtCodeContractLibrary.Instance.Register(this);
		}
		
		public void HideGizmos()
		{
			GizmoBase[] gizmos = GetComponents<GizmoBase>();
			foreach(GizmoBase gizmo in gizmos)
			{
				gizmo.enabled = false;
			}
		}
		
		public void ShowGizmos()
		{
			GizmoBase[] gizmos = GetComponents<GizmoBase>();
			foreach(GizmoBase gizmo in gizmos)
			{
				gizmo.enabled = true;
			}
		}
	}
}
