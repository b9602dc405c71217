/*
 * Places a script item's prefab in the scene at the item-location contract named by the item,
 * replacing any copy spawned earlier. The prefab is wrapped in a holder object that takes the
 * location's position and rotation, and the holder is stored on the item. The spawned object gets
 * an engage zone and a ScriptItemView tagged with the item ID. When focus is requested the camera
 * is moved to the item, and a positive focusTime delays the finish.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.ACC;
using strange.extensions.dispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionSpawnItem : ScriptActionBase
	{
		public const string ActionKey = "spawn_item";

		public ScriptActionSpawnItem(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5)
		{
			item = p1.ScriptItem;
			focusOnItem = p2.Boolean;
			focusTime = p3.Integer;
		}

		/// <summary>
		/// Slot 0 is the item, slot 1 whether to focus on it, slot 2 the focus time.
		/// </summary>
		public static Type GetActionParamType(int index)
		{
			switch (index)
			{
				case 0:
					return typeof(ScriptItemVO);
				case 1:
					return typeof(bool);
				case 2:
					return typeof(int);
				default:
					return null;
			}
		}

		private ScriptItemVO item { get; set; }
		private bool focusOnItem { get; set; }
		private int focusTime { get; set;}

		protected override bool ValidateParams()
		{
			return item != null && item.prefab != null && item.spawnLocation != null;
		}

		protected override bool Execute()
		{

			if (item == null)
			{
				Debug.LogError("ScriptActionSpawnItem: Error: could not identify item to spawn");
				Finish();
				return false;
			}
			if (item.prefab == null)
			{
				Debug.LogError("ScriptActionSpawnItem: Error: item object has not been loaded from object pack");
				Finish();
				return false;
			}

			Transform t = null;
			ArtCodeContract location = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ItemLocation, item.spawnLocation);
			if (location != null)
			{
				t = location.transform;
			}
			else
			{
				Debug.LogError("ScriptActionSpawnItem: Error: could not find location to spawn the item in the scene");
				Finish();
				return false;
			}



			// clean up an existing object
			if (item.gameObject != null)
			{
				// item.gameObject holds the holder from a previous spawn, so destroying it removes
				// the old copy together with its wrapper.
				UnityEngine.Object.Destroy(item.gameObject);
				item.gameObject = null;
			}

			GameObject itemGO = (GameObject)UnityEngine.Object.Instantiate(item.prefab);
			Vector3 scaleToUse = new Vector3(1f, 1f, 1f);
			
			// Only defaultScale is used; it becomes the prefab's local scale inside the holder.
			objectScaleService.GetScale(scaleToUse, itemGO, out Vector3 defaultScale, out Vector3 scale);

			GameObject holderObj = new GameObject();
			itemGO.transform.parent = holderObj.transform;
			itemGO.transform.localScale = defaultScale;
			itemGO.transform.localPosition = Vector3.zero;
			itemGO.transform.localRotation = Quaternion.identity;
			holderObj.name = item.id;
			holderObj.transform.parent = contextView.transform;
			holderObj.transform.position = t.position;
			holderObj.transform.rotation = t.rotation;
			item.gameObject = holderObj;

			// The engage zone size is the same for every item.
			AdvUtils.AddEngageZone(itemGO, new Vector3(0.5f, 2f, 1.6f));
			ScriptItemView script = itemGO.AddComponent<ScriptItemView>();
			script.itemID = item.id;


			bool delayExit = false;
			if (focusOnItem)
			{
				dispatcher.Dispatch("CHANGE_FOCUS", new FocusParams { item = item, camType = CamType.OBJECT });
				// A zero or negative time finishes at once, even when focusing.
				if (focusTime > 0)
				{
					delayExit = true;
					DelayAndFinish(focusTime);
				}
			}

			if (!delayExit)
			{
				Finish();
			}
			return true;
		}
	}
}
