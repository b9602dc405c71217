/*
 * Displays the current target's subject object in front of its own camera. init measures the
 * camera's near plane to size and place subjects, and SetGameObject swaps objects in and out of an
 * id-keyed pool. Objects that are not shown are parked at the cache position.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Rhythm;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class TargetDisplayView : View {
		
		public Camera cam;
		public Transform cache;
		
		/// <summary>
		/// Size handed to the object service for new subjects; it is overwritten by GetCameraSize
		/// during init.
		/// </summary>
		[HideInInspector]
		public Vector3 size = Vector3.one;
		
		private Vector3 center = Vector3.zero;
		private Vector3 cachePosition = Vector3.zero;
		
		private GameObject current = null;
		private string current_id = null;
		
		private ObjectPool subjectPool;
		
		[Inject]
		public IEventDispatcher dispatcher{ get; set; }
		
		[Inject]
		public IVocab3DObjectService vocab3DObjectService{ get; set; }
		
		[Inject]
		public IRhythmModel model { get; set; }
		
		public void init () {
			if ( cam == null ) Debug.LogError("Must provide a Camera refernce to "+GetType());
			if ( cache != null )
			{
				cachePosition = cache.position;
			}
			subjectPool = new ObjectPool();
			GetCameraSize();
		}
		
		/// <summary>
		/// A null or empty id shows nothing. The outgoing object is parked and pushed back to the
		/// pool under its own id.
		/// </summary>
		public void SetGameObject (string id) {
			
			GameObject target = null;
			
			if ( !string.IsNullOrEmpty (id) ) {
				if (subjectPool.Contains(id)) {
					target = subjectPool[id];
				} else {
					target = CreateObject(id);
				}
				
				target.transform.position = center;
			}
			
			if ( current != null )
			{
				current.transform.position = cachePosition;
				subjectPool.Push(current_id, current);
			}
			
			current = target;
			current_id = id;
		}
		
		public void SetVisible (bool visible) {
			// Only the camera is toggled, so the current object stays where it is while hidden.
			cam.enabled = visible;
		}
		
		/// <summary>
		/// Gives every child, inactive ones included, this object's layer so new subjects render on
		/// the same layer as the view.
		/// </summary>
		private void SetLayer () {
			foreach (Transform child in GetComponentsInChildren<Transform>(true))
			{
				child.gameObject.layer = gameObject.layer;
			}
		}
		
		private void GetCameraSize () {
			// With NGUI's corner order (bottom-left, top-left, top-right, bottom-right), width
			// holds the vertical extent and height the horizontal one, so size comes out as
			// horizontal, vertical, depth.
			Vector3[] corners = NGUITools.GetWorldCorners(cam, cam.nearClipPlane);
			float width = (corners[0]-corners[1]).magnitude;
			float height = (corners[1]-corners[2]).magnitude;
			
			// Depth is the larger extent. The centre sits that half-depth beyond the near plane: a
			// 2 by 1 plane at near 0.3 gives depth 2 and a centre 1.3 units forward.
			float depth = height;
			if (width > height) depth = width;
			
			size = new Vector3(height, width, depth);
			center = cam.transform.position + (depth/2 + cam.nearClipPlane) * cam.transform.forward;
		}
		
		/// <summary>
		/// Builds one parked subject per id in model.ids, replacing anything pooled before.
		/// </summary>
		public void Precache () {
			
			subjectPool.Clear();
			
			foreach (string id in model.ids) {
				
				GameObject subject = CreateObject(id);
				subject.transform.position = cachePosition;
				subjectPool.Push(id, subject);
			}
		}
		
		private GameObject CreateObject (string id) {
			GameObject target = vocab3DObjectService.GetSubjectObject(id, size);
			target.transform.parent = transform;
			// The camera's world rotation is copied as local rotation so each subject faces the
			// camera as the view sees it.
			target.transform.localRotation = cam.transform.rotation;
			target.transform.localScale = Vector3.one;
			target.name = id;
			
			SetLayer();
			return target;
		}
		
		protected override void OnDestroy()
		{
			Destroy(current);
			subjectPool.Clear();
		}
	}
}
