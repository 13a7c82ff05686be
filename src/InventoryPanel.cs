using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InventoryPanel : MonoBehaviour {
	private List<Item> items;
	private int page; 
	private GameObject btnLeft; // the left button for going to previous page
	private GameObject btnRight; // right button
	private const int max_items = 5; // maximum number of items per page

	void Start () {
	}

	
	void Update () {
	}

	public void Init () {
		btnLeft = this.transform.Find ("btnLeft").gameObject;
		btnRight = this.transform.Find ("btnRight").gameObject;
		btnLeft.GetComponent<ClickedItem>().SetOnClick (left);
		btnRight.GetComponent<ClickedItem>().SetOnClick (right);
		for (int i = 1; i <= max_items; i++) {
			getItem (i).Init ();
		}
	}

	/// <summary>
	/// This resets page but does not draw; buildList must be called to show it.
	/// </summary>
	public void setItems (List<Item> list) {
		items = list;
		page = 0;
	}

	// loads into panel a set of max_items many items that start with index aPage*max_items
	public void buildList (int aPage) {
		int ind = 0; // index of item to gen
		int max = items.Count; // total number of items

		// Every slot is hidden first so entries from the previous page don't linger on a shorter
		// one.
		for (int j = 1; j <= max_items; j++) {	//deactivating inventory items for next page
			getItem(j).gameObject.SetActive(false);
		}

		// Last page index is (Count-1)/max_items, so 12 items give pages 0 to 2. With no items C#
		// division truncates -1/5 to 0, so the right arrow stays hidden.
		btnRight.SetActive (aPage < (items.Count-1)/max_items); // showing right button if current page isn't last
		btnLeft.SetActive (aPage > 0); // do not show left button if current page is first one

		// An out-of-range page leaves all slots hidden and keeps the old page value.
		if (aPage > (max-1)/max_items) {
			return;
		}

		page = aPage; // updating user's panel page
		int start = aPage*max_items; // index in list items of first item to be on list
		// Page 2 of 12 items gives start 10 and final 12, so only two slots are filled.
		int final = Math.Min (start + max_items, max); // final item to add on page
		ind = 0;
		for (; ind < max_items; ind++) {
			InventoryItem item = getItem (ind+1);
			if (item != null && (start + ind) < final) {		
				Item current = items [start + ind];
				item.setProp (current, current.GetCount (), current.GetDetails ());
				current.SetContainer (item.gameObject);		
			} 
		}
	}

	/// <summary>
	/// Slots are numbered 1 to 5; any other index returns null.
	/// </summary>
	private InventoryItem getItem (int ind) {		
		switch (ind) {
			case 1:
				return this.transform.Find ("InventoryItem1").GetComponent<InventoryItem> ();
			case 2:
				return this.transform.Find ("InventoryItem2").GetComponent<InventoryItem> ();				
			case 3:
				return this.transform.Find ("InventoryItem3").GetComponent<InventoryItem> ();
			case 4:
				return this.transform.Find ("InventoryItem4").GetComponent<InventoryItem> ();
			case 5:
				return this.transform.Find ("InventoryItem5").GetComponent<InventoryItem> ();
		}
		return null;
	}

	// function for clicking on right arrow
	private void right () {
		if (page < (items.Count - 1) / max_items)
			buildList (page + 1);
	}

	// function for clicking on left arrow
	private void left () {
		if (page > 0)
			buildList (page - 1);
		else buildList (0);
	}

	public void Show () {
		this.gameObject.SetActive (true);
	}

	public void Hide () {
		this.gameObject.SetActive (false);
	}
}
