/*
 * Shows the upcoming moments of a rhythm sequence as 3D objects placed along a stream, inside a
 * time window centred on the model's current time. Each frame while playing, UpdateStream spawns
 * objects for moments entering the window and releases those that have left it, then
 * PositionObjects places every live object at its moment's stream position and attaches a status
 * indicator once the moment is judged. Objects and indicators are recycled through id-keyed pools
 * and per-status stacks, which Precache can fill ahead of play. GetSize has to run before any
 * object is requested, because the size it computes is passed to the object service.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	
	public class StreamView : View {
		
		/// <summary>
		/// Optional; when set, its position at init becomes the parking spot for pooled objects and
		/// indicators that are not in use.
		/// </summary>
		public Transform cache;
		
		[Inject] 
		public ISequenceModel sequence { get; set; }
		
		[Inject] 
		public IRhythmModel model { get; set; }
		
		[Inject] 
		public VIEW.RENRODEX.Jug.Common.IObjectivesModel objectivesModel { get; set; }
		
		[Inject] 
		public IVocab3DObjectService vocab3DObjectService { get; set; }
		
		[Inject]
		public IStreamModel streamModel { get; set; }
		
		/// <summary>
		/// Live objects in the order their moments were taken from the crawler; init must run
		/// before Update or OnDestroy use it.
		/// </summary>
		private List<ObjInfo> objects = null;
		/// <summary>
		/// Target size passed to the object service when it builds objects and indicators; it stays
		/// Vector3.one until GetSize finds a BoxCollider on the stream target.
		/// </summary>
		private Vector3 size = Vector3.one;
		private Vector3 cachePosition = Vector3.zero;
		private bool playing = false;
		
		/// <summary>
		/// Walks the sequence forward; each moment it yields is turned into one live object and the
		/// crawler is then advanced past it.
		/// </summary>
		private SequenceCrawler crawler = null;
		
		/// <summary>
		/// Recycled vocab objects (objectPool) and switch-subject objects (subjectPool), keyed by
		/// moment id.
		/// </summary>
		private ObjectPool objectPool = new ObjectPool();
		private ObjectPool subjectPool = new ObjectPool();
		
		/// <summary>
		/// One stack per indicator status, so an indicator is only reused for the status it was
		/// built for.
		/// </summary>
		private Stack<GameObject> correctIndicatorPool = new Stack<GameObject>();
		private Stack<GameObject> skipIndicatorPool = new Stack<GameObject>();
		private Stack<GameObject> wrongIndicatorPool = new Stack<GameObject>();
		
		public void init () {
			objects = new List<ObjInfo>();
			if (cache != null)
			{
				cachePosition = cache.position;
			}
		}
		
		private void Update () {
			if ( playing ) {
				UpdateStream();
				PositionObjects();
			}
		}
		
		/// <summary>
		/// Destroys only the objects currently in the window; the pools are cleared rather than
		/// walked here.
		/// </summary>
		protected override void OnDestroy()
		{
			foreach (ObjInfo objInfo in objects)
			{
				Destroy(objInfo.obj);
			}
			objectPool.Clear();
			subjectPool.Clear();
		}
		
		/// <summary>
		/// Re-measures the target size and restarts the crawler at the start of the sequence before
		/// Update begins streaming.
		/// </summary>
		public void Play () {
			GetSize();
			crawler = sequence.GetIterator();
			playing = true;
		}
		
		private void UpdateStream () {
			
			// The window is streamVisibleWindow wide and centred on model.time: with time 10 and a
			// window of 4, it runs from 8 to 12.
			float windowStart = (float)(model.time - model.streamVisibleWindow/2);
				
			// Spawns objects for every moment before the window's end; in the example above that
			// is any moment earlier than 12.
			while ( crawler.moment != null && crawler.moment.time < (windowStart+model.streamVisibleWindow) ) {
				ObjInfo objInfo = new ObjInfo();
				objInfo.moment = crawler.moment;
				objInfo.objId = crawler.moment.id;
				objInfo.obj = GetGameObject(crawler.moment);
				objects.Add(objInfo);
				crawler.Advance();
			}
			
			// Drops moments that fell behind the window start. Only the front of the list is
			// checked, so this relies on the crawler yielding moments in non-decreasing time
			// order.
			while ( objects.Count > 0 && objects[0].moment.time < windowStart ) {
				Release3DObject(objects[0]);
				ReleaseIndicator(objects[0]);
				objects.RemoveAt(0);
			}
		}
		
		/// <summary>
		/// Rebuilds the object of each live entry from its moment's current id, after returning the
		/// old object to its pool.
		/// </summary>
		public void RefreshModels () {
			foreach (ObjInfo objInfo in objects)
			{
				Release3DObject(objInfo);
				// objId records the id the object was fetched under, so a later release files it
				// in the pool under that key even if moment.id changes.
				objInfo.objId = objInfo.moment.id;
				objInfo.obj = GetGameObject(objInfo.moment);
			}
			PositionObjects();
		}
		
		/// <summary>
		/// Size is the BoxCollider size multiplied per axis by the target's local scale; a 2x1x1
		/// box at scale 0.5 gives 1x0.5x0.5. Without a BoxCollider the previous size is kept.
		/// </summary>
		public void GetSize () {
			Transform target = streamModel.GetTarget();
			BoxCollider box = target.GetComponent<BoxCollider>();
			if ( box != null ) {
				size = new Vector3(
					box.size.x * target.transform.localScale.x,
					box.size.y* target.transform.localScale.y,
					box.size.z* target.transform.localScale.z);
			}
		}
		
		private void PositionObjects () {
			
			float windowStart = (float)(model.time - model.streamVisibleWindow/2);
			
			foreach (ObjInfo objInfo in objects) {
				// t is 1 at the window start and 0 at its end; with start 8, window 4 and a moment
				// at 11, t is 1 - 3/4 = 0.25.
				float t = 1f - (float)((objInfo.moment.time - (double)windowStart)/model.streamVisibleWindow);
				Vector3 position;
				streamModel.GetPosition(objInfo.moment.time, out position);
				objInfo.obj.transform.position = position;
				objInfo.obj.transform.localScale = GetScale(t);
				
				// Adds the indicator once the moment's status allows it, and keeps the indicator
				// on the same stream point as its object.
				CheckAndAddIndicator (objInfo);
				if ( objInfo.indicator != null ) objInfo.indicator.transform.position = position;
			}
		}
		
		private Vector3 GetScale (float t) {
			
			float s;
			if ( t <= 0.5f ) {
				s = t / 0.5f;
			}
			else {
				s = (1f - t) / 0.5f;
			}
			s *= s;
			
			return new Vector3(1, 1, 1);
		}
		
		private Vector3 GetScale (float width, float height, float depth, GameObject obj) {
			
			float scale = 1f;
			
			return new Vector3(scale, scale, scale);
		}
		
		/// <summary>
		/// For hit moments (non-zero accuracy) in the older half of the window (t above 0.5), t
		/// from 0.5 to 1 maps to a 0 to 360 degree spin about Y; every other case gives no
		/// rotation.
		/// </summary>
		private Quaternion GetRotation (float t, MomentVO m) {
			
			if ( t > 0.5f && m.accuracy != 0 ) {
				t = (t - 0.5f)/ 0.5f;
			} else {
				t = 0f;
			}
			
			return Quaternion.Euler(0f, t * 360f, 0f);
			
		}
		
		/// <summary>
		/// The checks run in priority order: switch moments first, then attempted misses, attempted
		/// hits, then moments within half the hit window of now; anything else gets light grey.
		/// </summary>
		private Color GetColor (float diff, MomentVO moment) {
			
			if ( moment.category == MomentVO.Category.SWITCH ) {
				return Color.yellow;
			}
			
			if ( moment.attempted && moment.accuracy == 0 ) { // miss
				return Color.red;
			}
			
			if ( moment.attempted && moment.accuracy != 0 ) { // hit
				return Color.green;
			}
			
			if ( System.Math.Abs(diff) < model.hitWindow/2 ) { // in the window
				return Color.white;
			} 
			
			return new Color(0.9f, 0.9f, 0.9f, 1f); // newly born or dead
		}
		
		/// <summary>
		/// An entry gets at most one indicator. Switch moments and statuses other than WRONG,
		/// CORRECT or SKIPPED get none, so this is retried each frame until the status allows one.
		/// </summary>
		private void CheckAndAddIndicator (ObjInfo objInfo) {
			
			if ( objInfo.indicator != null ) {
				return;
			}	
			
			MomentVO moment = objInfo.moment;
			
			if ( moment.category == MomentVO.Category.SWITCH ) {
				return;
			}
			
			if ( moment.status == MomentVO.Status.WRONG ) {
				if ( wrongIndicatorPool.Count > 0 ) {
					objInfo.indicator = wrongIndicatorPool.Pop();
				}
				else {
					objInfo.indicator = vocab3DObjectService.GetWrongIndicator(size);
				}
			}
			else if ( moment.status == MomentVO.Status.CORRECT ) {
				if ( correctIndicatorPool.Count > 0 ) {
					objInfo.indicator = correctIndicatorPool.Pop();
				}
				else {
					objInfo.indicator = vocab3DObjectService.GetCorrectIndicator(size);
				}
			}
			else if ( moment.status == MomentVO.Status.SKIPPED ) {
				if ( skipIndicatorPool.Count > 0 ) {
					objInfo.indicator = skipIndicatorPool.Pop();
				}
				else {
					objInfo.indicator = vocab3DObjectService.GetSkipIndicator(size);
				}
			}
			
			// Reparenting matters for pooled indicators too, since ReleaseIndicator leaves them
			// parked under this view.
			if ( objInfo.indicator != null ) objInfo.indicator.transform.parent = transform;
		}
		
		/// <summary>
		/// Only VOCAB and SWITCH moments get an object; any other category returns null. New
		/// objects are named after the moment id and parented to this view.
		/// </summary>
		private GameObject GetGameObject (MomentVO moment) {
			GameObject add = null;
			if ( moment.category == MomentVO.Category.VOCAB ) {
				if ( objectPool.Contains(moment.id) ) {
					add = objectPool[moment.id];
				}
				else {
					add = vocab3DObjectService.GetObject(moment.id, size);
					add.name = moment.id;
					add.transform.parent = transform;
				}
			}
			else if ( moment.category == MomentVO.Category.SWITCH ) {
				if ( subjectPool.Contains(moment.id) ) {
					add = subjectPool[moment.id];
				}
				else {
					add = vocab3DObjectService.GetSubjectObject(moment.id, size);
					add.name = moment.id;
					add.transform.parent = transform;
				}
			}
			return add;
		}
		
		/// <summary>
		/// Parks the object at the cache position and returns it to the pool matching its category
		/// under objId; an object of any other category is destroyed.
		/// </summary>
		private void Release3DObject (ObjInfo objInfo) {
			
			if ( objInfo.obj != null ) {
				objInfo.obj.transform.position = cachePosition;
				if ( objInfo.moment.category == MomentVO.Category.VOCAB ) {
					objectPool.Push(objInfo.objId, objInfo.obj);
				}
				else if ( objInfo.moment.category == MomentVO.Category.SWITCH ) {
					subjectPool.Push(objInfo.objId, objInfo.obj);
				}
				else {
					Destroy(objInfo.obj);
				}
				objInfo.obj = null;
			}
		}
		
		/// <summary>
		/// The indicator goes back to the stack for the moment's current status; a status with no
		/// stack destroys it.
		/// </summary>
		private void ReleaseIndicator (ObjInfo objInfo) {
			
			if ( objInfo.indicator != null ) {
				
				objInfo.indicator.transform.parent = transform;
				objInfo.indicator.transform.position = cachePosition;
				
				switch ( objInfo.moment.status ) {
				case MomentVO.Status.CORRECT:
					correctIndicatorPool.Push(objInfo.indicator);
					break;
				case MomentVO.Status.SKIPPED:
					skipIndicatorPool.Push(objInfo.indicator);
					break;
				case MomentVO.Status.WRONG:
					wrongIndicatorPool.Push(objInfo.indicator);
					break;
				default:
					Destroy(objInfo.indicator);
					break;
				}
				objInfo.indicator = null;
			}
		}
		
		/// <summary>
		/// Replaces both pools with fresh objects. For each id in model.ids it builds
		/// precacheObjectCount vocab objects and precacheSubjectCount subject objects, so 3 ids
		/// with counts 2 and 1 yield 6 and 3. Each one is parked at the cache position.
		/// </summary>
		public void Precache () {
			GetSize();
			
			objectPool.Clear();
			subjectPool.Clear();
			
			GameObject[] objArray = new GameObject[model.precacheObjectCount];
			GameObject[] subjectArray = new GameObject[model.precacheSubjectCount];
			
			// The arrays are reused for every id; each id's objects are pushed before the next id
			// overwrites the array.
			foreach (string id in model.ids) {
				for (int i = 0; i < objArray.Length; i++) {
					objArray[i] = vocab3DObjectService.GetObject(id, size);
					objArray[i].name = id;
					objArray[i].transform.parent = transform;
					objArray[i].transform.position = cachePosition;
				}
				for (int i = 0; i < objArray.Length; i++) {
					objectPool.Push(id, objArray[i]);
				}
			}
			
			foreach (string id in model.ids) {
				for (int i = 0; i < subjectArray.Length; i++) {
					subjectArray[i] = vocab3DObjectService.GetSubjectObject(id, size);
					subjectArray[i].name = id;
					subjectArray[i].transform.parent = transform;
					subjectArray[i].transform.position = cachePosition;
				}
				for (int i = 0; i < subjectArray.Length; i++) {
					subjectPool.Push(id, subjectArray[i]);
				}
			}
			
			PrecacheIndicators();
		}
		
		/// <summary>
		/// Refills each indicator stack with precacheObjectCount new indicators, all built at the
		/// current size.
		/// </summary>
		private void PrecacheIndicators () {
			
			correctIndicatorPool.Clear();
			skipIndicatorPool.Clear();
			wrongIndicatorPool.Clear();
			
			GameObject[] correctArray = new GameObject[model.precacheObjectCount];
			GameObject[] skipArray = new GameObject[model.precacheObjectCount];;
			GameObject[] wrongArray = new GameObject[model.precacheObjectCount];;
			
			for (int i = 0; i < model.precacheObjectCount; i++) {
				wrongArray[i] = vocab3DObjectService.GetWrongIndicator(size);
				wrongArray[i].transform.parent = transform;
			}
			for (int i = 0; i < model.precacheObjectCount; i++) {
				correctArray[i] = vocab3DObjectService.GetCorrectIndicator(size);
				correctArray[i].transform.parent = transform;
			}
			for (int i = 0; i < model.precacheObjectCount; i++) {
				skipArray[i] = vocab3DObjectService.GetSkipIndicator(size);
				skipArray[i].transform.parent = transform;
			}
			
			for (int i = 0; i < model.precacheObjectCount; i++) {
				correctIndicatorPool.Push(correctArray[i]);
			}
			for (int i = 0; i < model.precacheObjectCount; i++) {
				skipIndicatorPool.Push(skipArray[i]);
			}
			for (int i = 0; i < model.precacheObjectCount; i++) {
				wrongIndicatorPool.Push(wrongArray[i]);
			}
		}
		
		/// <summary>
		/// One live stream entry: the moment, its 3D object, the id that object was fetched under,
		/// and an optional status indicator.
		/// </summary>
		private class ObjInfo {
			public GameObject obj;
			public MomentVO moment;
			public string objId;
			public GameObject indicator;
		}
		
	}
	
}
