/*
 * Inventory slot button. Init finds the Game and must run before setProp, which reads it. setProp
 * fills in the count, image and translated hint, shows the slot and sets the click to use the item
 * in battle. Using is skipped when the count is not positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : ClickedItem {

  private Item item;
  private Game game;
  
    public InventoryItem() {
  }
  
  public void Init() {
    game = GameObject.Find("Game").GetComponent<Game>();    
  }

  public void setProp(Item aItem, int count, string aDetail) {
    item = aItem;
    this.Hint = game.GetText(aDetail);
    transform.Find("edCount").GetComponent<Text>().text = count.ToString();
    transform.Find("image").GetComponent<Image>().sprite = item.GetImage();
    gameObject.SetActive(true);
    SetOnClick(onUse);
  }

  private void onUse() {
    if (item.GetCount() > 0) {
      item.UseInBatle();
    }
  }
  
  private void Start () {
	
	}
	
	private void Update () {
	
	}
}
