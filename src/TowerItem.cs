/*
 * A tower choice panel that shows price, damage, reload and radius, and passes mouse clicks on to
 * a handler that is set from outside. Init caches the text fields and the overlay, and setProp
 * fills them in.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerItem : MonoBehaviour {
	private Text edRadius;
	private Text edPrice;
	private Text edReload;
	private Text edDamage;
	private GameObject disable;
	private Function onMouseClick;
	private int towerPrice;

	// Use this for initialization
	public TowerItem() {

	}

	/// <summary>
	/// Must run before setProp or SetEnable, which use the cached references.
	/// </summary>
	public void Init() {
		edPrice = transform.Find("edPrice").GetComponent<Text>();
		edDamage = transform.Find("edDamage").GetComponent<Text>();
		edReload = transform.Find("edReload").GetComponent<Text>();
		edRadius = transform.Find("edRadius").GetComponent<Text>();
		disable = transform.Find("disable").gameObject;
		SetEnable(true);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Unity calls this when a mouse press on this object's collider is released over it. The click
	/// is forwarded only if a handler is set and the disable overlay is hidden.
	/// </summary>
	private void OnMouseUp() {
		if (this.onMouseClick != null && !disable.activeSelf)
			this.onMouseClick();
	}

	public void SetEnable(bool val) {
		disable.SetActive(!val);
	}

	/// <summary>
	/// Returns the price from the last setProp call, or 0 before the first one.
	/// </summary>
	public int GetPrice() {
		return this.towerPrice;
	}

	public void SetMouseClick(Function func) {
		this.onMouseClick = func;
	}

	public void setImage(string img) {
		// The sprite is loaded by name through GameLoader.
		transform.Find("image").GetComponent<Image>().sprite = GameLoader.LoadSprite(img);
	}

	public void setProp(int price, double dmg, int reload, int radius) {
		this.towerPrice = price;
		this.edPrice.text = price.ToString();
		this.edDamage.text = dmg.ToString();
		this.edReload.text = reload.ToString();
		this.edRadius.text = radius.ToString();
	}


}
