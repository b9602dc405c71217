/*
 * Downloads one asset bundle of avatar models, caches each model by its file name under a
 * preserved "Avatar Models" root, and builds characters from those cached models. Call order
 * matters: downloadService must be assigned, then Preload starts the download, and
 * OnDownloadComplete runs SetAvatars as a coroutine. SetAvatars fills the models dictionary, then
 * sets Ready and raises OnReady. CreateAvatar reads the shared models dictionary, so it only gets
 * every model once Ready is true.
 */
using System.IO;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using VIEW.RENRODEX.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.DormeLin.Actor;

namespace VIEW.RENRODEX.Jug.Common
{
	public class AvatarData
	{
		private static AvatarData instance = new AvatarData();
		private AvatarData() { }
		public static AvatarData Instance { get { return instance; } }
		private AssetBundle avatars;
		private GameObject modelRoot;

		public DownloadService downloadService;
		private Dictionary<string, GameObject> models = new Dictionary<string, GameObject> ();
		private string url = "assets/objects/avatars";

		public bool Ready { get; private set; }

		public delegate void OnReadyHandler();
		public event OnReadyHandler OnReady;

		/// <summary>
		/// downloadService must be set before this call. The root is created before the download
		/// starts because the completion handler and SetAvatars both rely on it.
		/// </summary>
		public void Preload ()
		{
			modelRoot = new GameObject ("Avatar Models");
			modelRoot.AddComponent<Preserve> ();

			downloadService.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
			downloadService.RequestRelativePath (
				url,
				OperationImportance.NECESSARY_CANCELABLE
			);
		}

		public string Appearance (string name)
		{
			TextAsset text = Resources.Load<TextAsset> ("Generated/avatars/" + name);
			if (text == null) {
				Debug.LogError ("Could not find appearance: " + name);
				return null;
			}
			return text.text;
		}

		public GameObject Model (string model)
		{
			if (!models.ContainsKey (model)) {
				Debug.LogError ("Could not find model: " + model);
				return null;
			}
			GameObject obj = Object.Instantiate(models [model]);
			// Copies the cached model's local scale onto the new instance.
			obj.transform.localScale = models [model].transform.localScale;
			return obj;
		}

		/// <summary>
		/// Reads from the same Resources folder as Appearance; only the log message differs.
		/// </summary>
		public string Bones (string name)
		{
			var text = Resources.Load<TextAsset> ("Generated/avatars/" + name);
			if (text == null) {
				Debug.LogError ("Could not find bones: " + name);
				return null;
			}
			return text.text;
		}

		/// <summary>
		/// A null bundle exits without ever setting Ready or raising OnReady.
		/// </summary>
		public IEnumerator SetAvatars (AssetBundle bundle)
		{
			if (bundle == null)
				yield break;
			string[] assets = bundle.GetAllAssetNames();
			foreach (string name in assets) {
				// The key is the file name without its extension, so "assets/avatars/hat.prefab"
				// becomes "hat".
				string key = Path.GetFileNameWithoutExtension(name);
				if (name.StartsWith("assets/avatars")) {
					// On a duplicate key, the first model wins and later ones are skipped with a
					// warning.
					if (models.ContainsKey (key)) {
						Debug.LogWarning ("Multiple definitions for model: " + key + " in: " + bundle.name + "\n1: " + models [key] + " 2: " + name);
						continue;
					}
					AssetBundleRequest req = bundle.LoadAssetAsync<GameObject> (key);
					// Waits for each asset to finish loading before moving on, so models load one
					// at a time.
					yield return req;
					var obj = req.asset as GameObject;
					models.Add (key, obj);
					obj.transform.parent = modelRoot.transform;
					TurnOffShadows (obj);
					AddMeshAppearanceSetters (obj);
				}
			}
			// Passing false frees the bundle's data but keeps the objects already loaded and held
			// in models.
			bundle.Unload (false);
			Ready = true;
			if (OnReady != null)
				OnReady ();
		}


		private void OnDownloadComplete (IEvent evt)
		{
			var download = evt.data as DownloadVO;
			if (download != null) {
				if (download.url == url) {
					// The listener is removed only for the avatars URL and before the error
					// checks, so a failed load is not handled twice.
					downloadService.dispatcher.RemoveListener ("DOWNLOAD_COMPLETE", OnDownloadComplete);
					if (download.www == null) {
						Debug.LogError ("Failed to load avatars.");
						return;
					}
					AssetBundle target = download.www.assetBundle;
					if (target == null) {
						Debug.LogError ("Avatars didn't load as asset bundle? check your url " + url);
						return;
					}
					// The coroutine needs a MonoBehaviour, so it runs on one found on modelRoot.
					modelRoot.GetComponent<MonoBehaviour> ().StartCoroutine (SetAvatars (target));
				}
			}
		}

		void TurnOffShadows (GameObject avatar)
		{
			Renderer[] rends = avatar.GetComponentsInChildren<Renderer>(true);
			foreach (Renderer r in rends) {
				r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}

		void AddMeshAppearanceSetters(GameObject avatar)
		{
			SkinnedMeshRenderer[] rends = avatar.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			foreach (SkinnedMeshRenderer r in rends)
				r.gameObject.AddComponent<MeshAppearance>();
			avatar.AddComponent<BlendShapeSimulator>();
		}

		public GameObject CreateAvatar (string appearance)
		{
			var prefab = Resources.Load<GameObject> ("ActorPrefab");
			return SetupCharacter (prefab, appearance);
		}

		/// <summary>
		/// A missing appearance is only logged; the character is still built from null text.
		/// </summary>
		private GameObject SetupCharacter (GameObject prefab, string appearance)
		{
			var appearanceText = Instance.Appearance (appearance);
			if (string.IsNullOrEmpty (appearanceText)) {
				Debug.LogError ("Invalid appearance: " + appearance);
			}
			GameObject result = SetupCharacterCSV (prefab, appearanceText);
			var collider = result.AddComponent<CapsuleCollider> ();
			collider.radius = 0.25f;
			collider.height = 1.85f;
			// With height 1.85, the center sits at y = 0.925, which puts the capsule's bottom at
			// the object's origin.
			collider.center = new Vector3 (0f, collider.height / 2, 0f);
			var frictionless = new PhysicMaterial ("Frictionless");
			frictionless.dynamicFriction = 0.0f;
			frictionless.staticFriction = 0.0f;
			frictionless.bounciness = 0.0f;
			// The Minimum combine mode uses the lower friction of the two surfaces, so contacts
			// always resolve to zero friction.
			frictionless.frictionCombine = PhysicMaterialCombine.Minimum;
			frictionless.bounceCombine = PhysicMaterialCombine.Minimum;
			collider.material = frictionless;
			return result;
		}

		GameObject SetupCharacterCSV (GameObject prefab, string appearanceCSV)
		{
			GameObject charRoot = Object.Instantiate<GameObject> (prefab);

			// Every cached model is copied into each character with a reset local transform, and
			// its collider is removed.
			foreach (var item in models) {
				// instantiate the model prefab
				GameObject modelNode = Object.Instantiate<GameObject> (item.Value, charRoot.transform);
				modelNode.name = item.Value.name;
				modelNode.transform.localPosition = Vector3.zero;
				modelNode.transform.localRotation = Quaternion.identity;
				modelNode.transform.localScale = Vector3.one;

				var collider = modelNode.GetComponent<Collider> ();
				if (collider) {
					Object.Destroy (collider);
				}
				modelNode.AddComponent<ShoeAlignment> ();
			}

			//add random whatevers to look for appearances and bind it to the character
			AddMeshAppearanceSetters (charRoot);
            VIEW.DormeLin.Actor.Appearance.LoadCSV (charRoot, string.Empty, appearanceCSV); 

			return charRoot;
		}
	}
}
