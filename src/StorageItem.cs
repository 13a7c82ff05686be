/*
 * A storage slot that shows an owned item's name, count and hint. Clicking it offers to use the
 * item through the item's own UseItem. Init must run before setProp or setActive.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class StorageItem: ClickedItem {
	private GameObject disable;
	private Item item;
	private Game game;
	public StorageItem() {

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
	/// aCount is only displayed. onUse checks item.GetCount instead.
	/// </summary>
	public void setProp(string aName, Item aItem, int aCount, string aDetail) {
		
		item = aItem;
		this.Hint = game.GetText(aDetail);
		
		transform.Find("edCaption").GetComponent<Text>().text = game.GetText(aName);
		transform.Find("edCount").GetComponent<Text>().text = aCount.ToString();
		
		transform.Find("image").GetComponent<Image>().sprite = item.GetImage();
		
		// Rebinding on each call keeps the handler tied to the latest item.
		this.SetOnClick(new Function(this.onUse));
		
		gameObject.SetActive(true);
	}

	public void setActive(bool value) {
		disable.SetActive(!value);
	}

	private void onUse(){
		// Items that cannot be used from storage ignore the click silently.
		if (!item.CanUseInStorage())
			return;

		if (item.GetCount() > 0) {
			// The item's name key is translated and placed into the confirmation text.
			game.ShowMessageYesNo(String.Format(game.GetText("WANT_USE"), game.GetText(item.GetName())), new Function(item.UseItem), null);
		} else {
			game.ShowMessageOK(game.GetText("NOT_ENOUGHT"), null);
		}
	}

}
