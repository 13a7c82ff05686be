/*
 * A shop slot that shows an item's translated name and hint, its price and a ruby or gold icon,
 * and asks to confirm a purchase when clicked. Init must run before setProp or setActive.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ShopItem: ClickedItem {

	private GameObject disable;
	private Item item;
	private Game game;

	// Use this for initialization
	public ShopItem() {

	}

	public void Init() {
		game = GameObject.Find("Game").GetComponent<Game>();
		disable = transform.Find("disable").gameObject;

		setActive(true);

	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// aName and aDetail are text keys. Each call rebinds the click handler to the item just given.
	/// </summary>
	public void setProp(string aName, Item aItem, string aDetail, int aPrice, bool isRuby=false) {

		gameObject.SetActive(true);

		item = aItem;
		// Hint is the translated detail, inherited from ClickedItem.
		this.Hint = game.GetText(aDetail);
		
		transform.Find("edCaption").GetComponent<Text>().text = game.GetText(aName);
		transform.Find("edPrice").GetComponent<Text>().text = aPrice.ToString();

		transform.Find("ruby").gameObject.SetActive(isRuby);
		transform.Find("gold").gameObject.SetActive(!isRuby);


		transform.Find("image").GetComponent<Image>().sprite = item.GetImage();

		this.SetOnClick(new Function(this.onBuy));
		
	}

	public void setActive(bool value) {
		// A visible overlay marks the slot as disabled.
		disable.SetActive(!value);
	}

	private void onBuy(){
		// An item with a ruby price is sold for rubies alone, as the shop shows it.
		if (item.GetPriceRuby() > 0 ? item.GetPriceRuby() <= game.Player.GetRuby() : item.GetPriceGold() <= game.Player.GetGold()) {
			// The affordability check reads the item's own prices rather than the displayed
			// aPrice. Confirming runs the item's own BuyItem.
			game.ShowMessageYesNo(String.Format(game.GetText("WANT_BUY"), game.GetText(item.GetName())), new Function(item.BuyItem), null);
		} else {
			// Shown when the player cannot cover the relevant price.
			game.ShowMessageOK(game.GetText("NOT_ENOUGHT"), null);
		}
	}
}
