/*
 * Builds a popup that lists hard currency offers. SetData stores the offer list and the pending
 * purchase. init then checks the serialized references and creates one prefab instance per offer
 * under the grid. Each instance's button is mapped to its HardPriceVO, so a click dispatches
 * PRESSED_PURCHASE with that offer, and the exit button dispatches PRESSED_EXIT. SetData must run
 * before init, because init reads prices straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VIEW;
using VIEW.RENRODEX;
using VIEW.RENRODEX.Common;

public class JugUIHardCurrencyPopupView : VIEW.RENRODEX.Common.BaseMenuView
{
	public static readonly string PRESSED_EXIT = "PRESSED_EXIT";
	public static readonly string PRESSED_PURCHASE = "PRESSED_PURCHASE";

	[Inject] public VIEW.RENRODEX.Jug.Common.IResourceModel resourceModel { get; set; }

	public UIButton exitButton;
	public UIGrid grid;
	public GameObject hardCurrencyPrefab;
	private List<VIEW.RENRODEX.Jug.Common.HardPriceVO> prices;
	/// <summary>
	/// Filled by SetData for each created choice and read by OnSelection to turn the clicked button
	/// back into its offer.
	/// </summary>
	private Dictionary<UIButton, VIEW.RENRODEX.Jug.Common.HardPriceVO> buttonMap = new Dictionary<UIButton, VIEW.RENRODEX.Jug.Common.HardPriceVO>();

	/// <summary>
	/// Stored by SetData and read back by the mediator when the popup closes.
	/// </summary>
	public VIEW.RENRODEX.Jug.Common.PurchasableVO purchase { get; private set; }

	public override void init()
	{
		if (this.exitButton == null)
		{
			Debug.LogError("Must provide a exitButton refernce to " + this.GetType());
		}
		else 
		{
			EventDelegate.Add(exitButton.onClick, OnExit);
		}
		if (this.grid == null)
		{
			Debug.LogError("Must provide a grid refernce to " + this.GetType());
		}
		if (this.hardCurrencyPrefab == null)
		{
			Debug.LogError("Must provide a hardCurrencyPrefab refernce to " + this.GetType());
		}
		base.init();
		// Runs after base.init; a null prices list makes the foreach inside throw.
		CreateHardCurrencyChoices();
	}

	public void SetData(List<VIEW.RENRODEX.Jug.Common.HardPriceVO> _prices, VIEW.RENRODEX.Jug.Common.PurchasableVO _purchase)
	{
		prices = _prices;
		purchase = _purchase;
	}

	private void CreateHardCurrencyChoices()
	{
		foreach(VIEW.RENRODEX.Jug.Common.HardPriceVO price in prices)
		{
			AddHardPrice(price);
		}
		// Lays the grid out once, after every instance has been parented.
		grid.Reposition();
	}

	private void AddHardPrice(VIEW.RENRODEX.Jug.Common.HardPriceVO vo)
	{
		GameObject instance = UnityEngine.Object.Instantiate(hardCurrencyPrefab) as GameObject;
		JugUIHardCurrencyChoice choice = instance.GetComponentInChildren<JugUIHardCurrencyChoice>();
		SetData(choice, vo);
		// Setting parent keeps the world transform, so the local values are reset afterwards to
		// put each entry at the grid origin with unit scale before Reposition arranges them.
		instance.transform.parent = grid.transform;
		instance.transform.localPosition = Vector3.zero;
		instance.transform.localScale = Vector3.one;
		instance.transform.localRotation = Quaternion.identity;
	}

	private void SetData(JugUIHardCurrencyChoice choice, VIEW.RENRODEX.Jug.Common.HardPriceVO vo)
	{
		if (choice.button == null)
		{
			Debug.LogError("Must provide a button refernce to " + this.GetType());
		}
		else
		{
			EventDelegate.Add(choice.button.onClick, OnSelection);
			buttonMap.Add(choice.button, vo);
		}
		if (choice.count == null)
		{
			Debug.LogError("Must provide a count refernce to " + this.GetType());
		}
		else
		{
			// Concatenating with String.Empty turns the number into text.
			choice.count.text = String.Empty + vo.hardCount;
		}
		if (choice.price == null)
		{
			Debug.LogError("Must provide a cost refernce to " + this.GetType());
		}
		else
		{
			// For example, a symbol of $ and a price of 4.99 show as $4.99.
			choice.price.text = vo.symbol + String.Empty + vo.price;
		}
		if (choice.description == null)
		{
			Debug.LogError("Must provide a description refernce to " + this.GetType());
		}
		else
		{
			choice.description.text = String.Empty + vo.description;
		}
		if (choice.resourceIcon == null)
		{
			Debug.LogError("Must provide a resourceIcon refernce to " + this.GetType());
		}
		else
		{
			// Every entry shows the same resource icon from the model; purchaseImage below uses
			// the offer's own URL.
			DownloadImage(resourceModel.hard.iconURL, choice.resourceIcon);
		}
		if (choice.purchaseImage == null)
		{
			Debug.LogError("Must provide a resourceIcon refernce to " + this.GetType());
		}
		else
		{
			DownloadImage(vo.iconURL, choice.purchaseImage);
		}
	}

	private void OnSelection()
	{
		// NGUI sets UIButton.current to the button whose onClick is firing, which lets one handler
		// serve every choice.
		UIButton button = UIButton.current;
		VIEW.RENRODEX.Jug.Common.HardPriceVO vo = buttonMap[button];
		dispatcher.Dispatch(PRESSED_PURCHASE, vo);
	}

	private void OnExit()
	{
		dispatcher.Dispatch(PRESSED_EXIT);
	}
}
