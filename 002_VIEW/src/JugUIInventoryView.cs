/*
 * Builds a scrolling grid of inventory items from the injected resource model, adding one child
 * for each resource marked as inventory with a nonzero count. A click on an item dispatches
 * INVENTORY_SELECTED with the item id. init must run before drawInv, because init looks up the
 * scroll view that drawInv resets.
 */
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Manager;
using System;
using VIEW.RENRODEX.Common;

public class JugUIInventoryView : BaseMenuView
{
	public static string INVENTORY_VIEW_SELECTED = "INVENTORY_SELECTED";
	
	[Inject]
	public IResourceModel model
	{
		get;
		set;
	}

	public UIGrid stepListGrid;
	public UIScrollView stepScrollView;
	public GameObject InvItemPrefab;

	public override void init()
	{   
		base.init();
		stepListGrid.animateSmoothly = true;
		// This overwrites any inspector value, so the scroll view must be on the grid's direct
		// parent.
		stepScrollView = stepListGrid.transform.parent.GetComponent<UIScrollView>();
		stepScrollView.DisableSpring();
	}
	
	
	public void drawInv()
	{
		// Repositioning is held off while children are destroyed and added, then done once at the
		// end.
		stepListGrid.repositionNow = false;
		_clearStepList();
		stepScrollView.ResetPosition();
		int l = model.resources.Count;
		
		for(int i=0; i < l; i++)
		{
			ResourceVO item = model.resources[i];
			
			// For example, a resource with isInventory true and currentCount 0 gets no row.
			if(!item.isInventory) continue;
			if(item.currentCount == 0) continue;
			GameObject g = NGUITools.AddChild(stepListGrid.gameObject, InvItemPrefab);
			var label = g.GetComponentInChildren<UILabel>();
			var thumb =  g.GetComponentInChildren<UITexture>();
			var clickIndex = g.GetComponentInChildren<UIClickIndex>();
			
			if(item.currentCount != 0)
			{
				label.text=string.Empty+item.currentCount;
			}
			else{
				label.text = string.Empty;
			}

			if(item.iconURL != string.Empty)
			{
				DownloadImage(item.iconURL, thumb);
			}
			clickIndex.stringId = item.id;
			clickIndex.clickStringIdCallback = _handleClick;

		}

		stepListGrid.repositionNow = true;
		stepListGrid.Reposition();
	}

	public void _handleClick(string id)
	{
		Debug.Log ("... 1 inv view");
		dispatcher.Dispatch(INVENTORY_VIEW_SELECTED,id);
	}
	
	
	private void _clearStepList()
	{
		foreach(Transform g in this.stepListGrid.gameObject.transform)
		{
			UnityEngine.Object.Destroy(g.gameObject);
		}
	}
}
