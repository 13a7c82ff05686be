/*
 * Paged shop grid of six slots. FillItems supplies the full item list and Init caches tabs and
 * arrows and initializes each slot; both must run before a tab opens. Opening the potion or
 * mercenary tab filters the list by category 1 or 2 into filtred and draws page 0 with buildList,
 * and the arrows step page through it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class Shop : MonoBehaviour {

	private List<Item> items;
	/// <summary>
	/// Items of the open category; set by changePage and read by buildList and the arrow handlers.
	/// </summary>
	private List<Item> filtred;
	private Game game;
	private int page;
	private const int x_length = 3;
	private const int y_length = 2;
	private const int max_items = 6;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private GameObject pagePotion;
	private GameObject btnPotion;
	private GameObject pageMercenary;
	private GameObject btnMercenary;
	private GameObject btnRight;
	private GameObject btnLeft;
	
	public void Init (){
		this.game = GameObject.Find("Game").GetComponent<Game>();
		pagePotion = transform.Find("pages/pagePotion").gameObject;
		btnPotion = transform.Find("pages/btnPotion").gameObject;
		pageMercenary = transform.Find("pages/pageMercenary").gameObject;
		btnMercenary = transform.Find("pages/btnMercenary").gameObject;
		btnLeft = transform.Find("panel/btnLeft").gameObject;
		btnRight = transform.Find("panel/btnRight").gameObject;
		btnLeft.GetComponent<ClickedItem>().SetOnClick(onLeft);
		btnRight.GetComponent<ClickedItem>().SetOnClick(onRight);
		transform.Find("panel/caption").GetComponent<Text>().text = game.GetText("SHOP");
		transform.Find("panel/info").GetComponent<Text>().text = game.GetText("SHOP_INFO");

		pagePotion.SetActive(false);
		btnPotion.SetActive(true);
		pageMercenary.SetActive(false);
		btnMercenary.SetActive(true);
		btnPotion.GetComponent<ClickedItem>().SetOnClick(onPotionPage);
		btnMercenary.GetComponent<ClickedItem>().SetOnClick(onMercenaryPage);

		for (int i = 0; i < Shop.max_items; ++i)
			getItem(i+1).Init();
	}

	public void FillItems(List<Item> list){
		items = list;
	}

	/// <summary>
	/// Searches the full list, not the filtered one, returning the first match or null.
	/// </summary>
	public Item getItemByTypeID(int aTypeID){
		for (int i = 0; i < items.Count;i++){
			if (aTypeID == items[i].GetTypeID()){
				return items[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Resets both tabs to closed; the calling handler then opens its own, so this must run first
	/// or it would undo that.
	/// </summary>
	private void changePage(int aCat){
		pagePotion.SetActive(false);
		btnPotion.SetActive(true);
		pageMercenary.SetActive(false);
		btnMercenary.SetActive(true);

		page = 0;
		filtred = items.FindAll((Item x) => {return x.GetCategory() == aCat;});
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
	/// Maps slot number 1 to 6 to its ShopItem, found by path on every call; any other number gives
	/// null.
	/// </summary>
	private ShopItem getItem(int ind){
		switch (ind){
		case 1: return transform.Find("panel/Item1").GetComponent<ShopItem>();
		case 2: return transform.Find("panel/Item2").GetComponent<ShopItem>();
		case 3: return transform.Find("panel/Item3").GetComponent<ShopItem>();
		case 4: return transform.Find("panel/Item4").GetComponent<ShopItem>();
		case 5: return transform.Find("panel/Item5").GetComponent<ShopItem>();
		case 6: return transform.Find("panel/Item6").GetComponent<ShopItem>();
		}
		return null;
	}

	public void buildList(int aPage) {
		int L = filtred.Count;
		
		for (int i = 1; i < Shop.max_items+1;i++){
			getItem(i).gameObject.SetActive(false);
		}

		// The last page index is (count - 1) / 6 with integer division: 13 items give 2, so pages
		// 0 to 2; 0 items give -1 / 6, which is 0, so no arrow shows.
		btnRight.SetActive(aPage < (filtred.Count-1) / Shop.max_items);
		btnLeft.SetActive(aPage > 0);

		// A page past the last leaves every slot hidden and page unchanged.
		if (aPage > (L-1) / Shop.max_items) return;

		this.page = aPage;
		int page_start = aPage * Shop.max_items;
		// For 13 items on page 2 the range is 12 to 13, so only the first slot is filled.
		int page_end   = System.Math.Min(page_start + Shop.max_items, L);

		for (int i = 0; i < Shop.max_items; ++i) {
			ShopItem item = getItem(i+1);
			if (item != null && page_start + i < page_end) {
				Item itm = filtred[page_start + i];
				int aRubyPrice = itm.GetPriceRuby();
				// A positive ruby price wins; otherwise the gold price is used, and the flag tells
				// the slot which one it got.
				if (aRubyPrice > 0){
					item.setProp(itm.GetName(), itm, itm.GetDetails(), aRubyPrice, true);
				} else {
					item.setProp(itm.GetName(), itm, itm.GetDetails(), itm.GetPriceGold(), false);
				}
				itm.SetContainer(item.gameObject);
			}			
		}
	}

	private void onRight(){
		if (page < (filtred.Count-1) / Shop.max_items)
			buildList(page+1);
	}

	private void onLeft(){
		if (page > 0)
			buildList(page-1);
		else buildList(0);
	}
}
