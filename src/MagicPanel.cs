/*
 * Looks up three magic slots under this panel by child name, gives each an image and initializes
 * it, then enables each slot only while the given mana covers its price; UpdateEnable uses the
 * fields that Init fills in.
 */
using UnityEngine;

public class MagicPanel : MonoBehaviour {
	public MagicItem itemFire;
	public MagicItem itemIce;
	public MagicItem itemLightning;

	public void Init () {
		itemFire = this.transform.Find ("MagicItem1").GetComponent<MagicItem> ();
		itemIce = this.transform.Find ("MagicItem2").GetComponent<MagicItem> ();
		itemLightning = this.transform.Find("MagicItem3").GetComponent<MagicItem>();
		itemFire.setImage ("magic/fire");
		itemIce.setImage ("magic/ice");
		itemLightning.setImage ("magic/lightning");
		itemFire.Init ();
		itemIce.Init ();
		itemLightning.Init ();
	}

	/// <summary>
	/// Mana equal to the price is enough: with mana 5 and a price of 5, that slot is enabled.
	/// </summary>
	public void UpdateEnable (int mana) {
		itemFire.SetEnable (mana >= itemFire.GetPrice ());
		itemIce.SetEnable (mana >= itemIce.GetPrice ());
		itemLightning.SetEnable (mana >= itemLightning.GetPrice ());
	}
	
	void Start () {
	}

	void Update () {
	}

	public void Show () {
		this.gameObject.SetActive (true);
	}

	public void Hide () {
		this.gameObject.SetActive (false);
	}
}
