/*
 * Paged storage grid of six slots showing the player's items. Init caches tabs and arrows and
 * initializes every slot; opening the potion or mercenary tab asks the player for items of
 * category 1 or 2 and draws page 0, and the arrows step through pages. The list is fetched from
 * the player again on each tab change.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class Storage : MonoBehaviour {

	private Game game;
	private List<Item> filtred;
	private int page;
	private const int x_length = 3;
	private const int y_length = 2;
	private const int max_items = 6;
	private GameObject pagePotion;
	private GameObject btnPotion;
	private GameObject pageMercenary;
	private GameObject btnMercenary;
	private GameObject btnRight;
	private GameObject btnLeft;

	public void Init(){
		this.game = GameObject.Find("Game").GetComponent<Game>();
		pagePotion = transform.Find("pages/pagePotion").gameObject;
		btnPotion = transform.Find("pages/btnPotion").gameObject;
		pageMercenary = transform.Find("pages/pageMercenary").gameObject;
		btnMercenary = transform.Find("pages/btnMercenary").gameObject;
		btnLeft = transform.Find("panel/btnLeft").gameObject;
		btnRight = transform.Find("panel/btnRight").gameObject;
		transform.Find("panel/caption").GetComponent<Text>().text = game.GetText("STORAGE");
		transform.Find("panel/info").GetComponent<Text>().text = game.GetText("STORAGE_INFO");
		btnLeft.GetComponent<ClickedItem>().SetOnClick(onLeft);
		btnRight.GetComponent<ClickedItem>().SetOnClick(onRight);
		pagePotion.SetActive(false);
		btnPotion.SetActive(true);
		pageMercenary.SetActive(false);
		btnMercenary.SetActive(true);
		btnPotion.GetComponent<ClickedItem>().SetOnClick(onPotionPage);
		btnMercenary.GetComponent<ClickedItem>().SetOnClick(onMercenaryPage);
		
		for (int i = 0; i < Storage.max_items; ++i)
			getItem(i+1).Init();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Both tabs are reset to closed first; the calling handler then opens its own.
	/// </summary>
	private void changePage(int aCat){
		pagePotion.SetActive(false);
		btnPotion.SetActive(true);
		pageMercenary.SetActive(false);
		btnMercenary.SetActive(true);
		
		page = 0;
		filtred = game.Player.GetStorageFilter(aCat);
		buildList(0);
	}
	
	public void onPotionPage(){
		changePage(1);
		pagePotion.SetActive(true);
		btnPotion.SetActive(false);
	}
	public void onMercenaryPage(){
		changePage(2);
		pageMercenary.SetActive(true);
		btnMercenary.SetActive(false);
	}
	
	/// <summary>
	/// Slot numbers 1 to 6 map to StorageItem children found by path on every call; others give
	/// null.
	/// </summary>
	private StorageItem getItem(int ind){
		switch (ind){
		case 1: return transform.Find("panel/Item1").GetComponent<StorageItem>();
		case 2: return transform.Find("panel/Item2").GetComponent<StorageItem>();
		case 3: return transform.Find("panel/Item3").GetComponent<StorageItem>();
		case 4: return transform.Find("panel/Item4").GetComponent<StorageItem>();
		case 5: return transform.Find("panel/Item5").GetComponent<StorageItem>();
		case 6: return transform.Find("panel/Item6").GetComponent<StorageItem>();
		}
		return null;
	}


	public void buildList(int aPage) {
		int L = filtred.Count;
		
		for (int i = 1; i < Storage.max_items+1;i++){
			getItem(i).gameObject.SetActive(false);
		}

		// The last page index is (count - 1) / 6: 6 items give 0, so no right arrow; 7 items give
		// 1.
		btnRight.SetActive(aPage < (filtred.Count-1) / Storage.max_items);
		btnLeft.SetActive(aPage > 0);

		// With an empty list, -1 / 6 is 0, so page 0 passes and simply fills nothing.
		if (aPage > (L-1) / Storage.max_items) return;

		this.page = aPage;
		int page_start = aPage * Storage.max_items;
		// For 7 items on page 1 the range is 6 to 7, so one slot is filled.
		int page_end   = System.Math.Min(page_start + Storage.max_items, L);
		
		for (int i = 0; i < Storage.max_items; ++i) {
			StorageItem item = getItem(i+1);
			if (item != null && page_start + i < page_end) {
				Item itm = filtred[page_start + i];
				item.setProp(itm.GetName(), itm, itm.GetCount(), itm.GetDetails());
				// The slot's setActive flag comes from whether the item can be used in storage.
				item.setActive(itm.CanUseInStorage());
				// The item is given the GameObject of the slot it is drawn in.
				itm.SetContainer(item.gameObject);
			}			
		}
	}
	

	private void onRight(){
		if (page < (filtred.Count-1) / Storage.max_items)
			buildList(page+1);
	}
	
	/// <summary>
	/// On page 0 this redraws page 0 instead of doing nothing.
	/// </summary>
	private void onLeft(){
		if (page > 0)
			buildList(page-1);
		else buildList(0);

	}
}
