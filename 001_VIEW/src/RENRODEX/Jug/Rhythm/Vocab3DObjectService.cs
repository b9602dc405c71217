using VIEW.RENRODEX.Jug.Common;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class Vocab3DObjectService : IVocab3DObjectService
	{
		[Inject]
		public IRhythmModel model{ get; set; }

		[Inject]
		public IObjectivesModel objectivesModel{ get; set; }

		[Inject]
		public IObjectScaleService objectScaleService{ get; set; }

		[Inject]
		public IImagePrecacheService imagePrecacheService{ get; set; }

        public GameObject GetObject(string id)
        {
            return GetObject (id, Vector3.one);
        }

        /// <summary>
        /// Plain objects draw as a subject when reverseMode is on; GetSubjectObject below inverts
        /// this and adds a halo.
        /// </summary>
        public GameObject GetObject(string id, Vector3 size)
        {
            var ret = GetObject (id, size, model.reverseMode, false);
            return ret;
        }

        public GameObject GetSubjectObject(string id)
        {
            return GetSubjectObject (id, Vector3.one);
        }

        public GameObject GetSubjectObject(string id, Vector3 size)
        {
            var ret = GetObject(id, size, !model.reverseMode, true);
            return ret;
        }

        public GameObject GetWrongIndicator(Vector3 size)
        {
            var prefab = Resources.Load ("RhythmWrong") as GameObject;
            return GetIndicator(size,prefab);
        }

        public GameObject GetCorrectIndicator(Vector3 size)
        {
            var prefab = Resources.Load ("RhythmCorrect") as GameObject;
            return GetIndicator(size,prefab);
        }

        public GameObject GetSkipIndicator(Vector3 size)
        {
            var prefab = Resources.Load ("RhythmSkip") as GameObject;
			return GetIndicator(size, prefab);
        }

		/// <summary>
		/// Wraps the created object in a new empty parent named after the id, so the scale
		/// service's offset and scale apply to the child while callers move the parent.
		/// </summary>
		private GameObject GetObject(string id, Vector3 size, bool subject, bool addHalo)
		{
            GameObject retObject;
            if(!subject)
            {
                retObject = GetVocabObject(id);
            }
            else
            {
                retObject = CreateSubjectObject(id);
            }

            Vector3 scale, pos;
            // GetScale fits the object to the requested size and returns the local scale and
            // offset to apply.
            objectScaleService.GetScale(size, retObject, out scale, out pos);
           

            var go = new GameObject();
            retObject.transform.parent = go.transform;
            retObject.transform.localPosition = pos;
            retObject.transform.localScale = scale;
            go.name = id;

            // The halo is centred on the parent and scaled to the raw size, not the fitted scale.
            if(addHalo)
            {
                var injectedObject = CreateSubjectHighlight();
                injectedObject.transform.parent = go.transform;
                injectedObject.transform.localPosition = Vector3.zero;
                injectedObject.transform.localScale = size;
            }


            return go;
        }

        private GameObject GetVocabObject(string id)
        {
            GameObject retObject = null;
            // An unknown id still yields an object: a text fallback showing the id itself.
            if(!objectivesModel.vocab.ContainsKey(id))
            {
                Debug.LogError("Unknown vocab id: "+id);
                retObject = CreateFallbackObject(id);
            }
            else
            {
                var vocab = objectivesModel.vocab[id];

                // Text is used if text mode is on, if image mode is on but no image is cached, or
                // if there is neither a prefab nor a cached image. Otherwise the prefab wins
                // unless image mode is on, and the cached image covers image mode and the
                // no-prefab case; for example a vocab with both a prefab and an image uses the
                // prefab only when image mode is off.
                if(model.straightTextMode ||
					(model.straightImageMode && imagePrecacheService.Get(id) == null) ||
					(vocab.prefab == null && imagePrecacheService.Get(id) == null))
                {
					// The label shows the localised native text looked up under the key built from
					// the id.
					string text = Globals.Instance.Get<string>("sheet.vocab." + id + ".native");
                    retObject = CreateFallbackObject(text);
                }
                else if(!model.straightImageMode && vocab.prefab != null)
                {
                    retObject = MonoBehaviour.Instantiate(vocab.prefab);
                }
                else
                {
                    retObject = CreateImageObject(imagePrecacheService.Get(id));

                }
           
            }

            return retObject;
        }

        private GameObject CreateFallbackObject(string text)
        {
            var fallback = Resources.Load("RhythmFallback") as GameObject;
            var injectedObject = MonoBehaviour.Instantiate (fallback);
            var label = injectedObject.GetComponentInChildren<UILabel>();
            label.text = text;
            // The Rigidbody is removed so the label object does not react to physics; Unity
            // destroys it at the end of the frame.
            MonoBehaviour.Destroy(injectedObject.GetComponent<Rigidbody>());
            return injectedObject;
        }

        private GameObject CreateImageObject(Texture image)
        {
            var fallback = Resources.Load("RhythmImageFallback") as GameObject;
            var injectedObject = MonoBehaviour.Instantiate (fallback);
            var renderer = injectedObject.GetComponentInChildren<MeshRenderer>();
            renderer.material.mainTexture = image;
            return injectedObject;
        }

        private GameObject CreateSubjectObject(string id)
        {
            GameObject retObject = null;
            if (!objectivesModel.vocab.ContainsKey(id))
            {
                Debug.LogError("Unknown subject id: "+id);
                retObject = CreateFallbackObject(id);
            }
            else
            {
                var fallback = Resources.Load ("RhythmFallbackSubject") as GameObject;
                retObject = MonoBehaviour.Instantiate (fallback);

                var label = retObject.GetComponentInChildren<UILabel>();
                // Subjects show the foreign text, while the vocab fallback above shows the native
                // text.
                string text = Globals.Instance.Get<string>("sheet.vocab." + id + ".foreign");
                label.text = text;
                MonoBehaviour.Destroy(retObject.GetComponent<Rigidbody>());
            }

            return retObject;
        }

        private GameObject CreateSubjectHighlight()
        {
            var prefab = Resources.Load ("SubjectIndicator") as GameObject;
            var injectedObject = MonoBehaviour.Instantiate(prefab);
            return injectedObject;
        }

        /// <summary>
        /// Indicators are wrapped in a fresh parent named after the prefab, with the instance reset
        /// to the parent's origin and rotation.
        /// </summary>
        private GameObject GetIndicator(Vector3 size, GameObject prefab)
        {
            var go = new GameObject();
            var injectedObject = MonoBehaviour.Instantiate (prefab);
            injectedObject.transform.parent = go.transform;
            injectedObject.transform.localPosition = Vector3.zero;
            injectedObject.transform.localScale = GetIndicatorScale(size);
            injectedObject.transform.localRotation = Quaternion.identity;
            go.name = prefab.name;
            return go;
        }

        /// <summary>
        /// Returns a uniform scale from the smaller of x and y, ignoring z: a size of (2, 1, 5)
        /// gives (1, 1, 1), and equal x and y use x.
        /// </summary>
        private Vector3 GetIndicatorScale(Vector3 size)
        {
            if(size.x > size.y)
            {
                return new Vector3(size.y,size.y,size.y);
            }
            else
            {
                return new Vector3(size.x,size.x,size.x);
            }
        }
    }


}
