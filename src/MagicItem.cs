/*
 * Card for one magic option. Init must run first: it finds the four text fields and the disable
 * overlay, then enables the card. setProp fills in the values and keeps the price for GetPrice.
 * OnMouseUp runs the click callback only while the overlay is hidden.
 */
using UnityEngine;
using UnityEngine.UI;


public class MagicItem : MonoBehaviour {

  private Text edRadius;
  private Text edPrice;
  private Text edCount;
  private Text edDamage;
  private GameObject disable;
  private int magicPrice;
  private Function onMouseClick;

  public MagicItem() {

  }

  public void Init() {
    edPrice = transform.Find("edPrice").GetComponent<Text>();
    edDamage = transform.Find("edDamage").GetComponent<Text>();
    edCount = transform.Find("edCount").GetComponent<Text>();
    edRadius = transform.Find("edRadius").GetComponent<Text>();
    disable = transform.Find("disable").gameObject;
    this.SetEnable(true);
  }
  private void Start() {

  }

  private void Update() {

  }

  /// <summary>
  /// Unity sends OnMouseUp only to objects with a collider. The overlay's active state is the only
  /// gate on the click.
  /// </summary>
  private void OnMouseUp() {
    if (onMouseClick != null) {
      if (!disable.activeSelf) { onMouseClick(); }
    }
  }

  public void SetEnable(bool val) {
    // Enabled means the overlay is hidden, which is the state OnMouseUp checks.
    disable.SetActive(!val);
  }

  public int GetPrice() {
    return magicPrice;
  }

  public void SetMouseClick(Function func) {
    onMouseClick = func;
  }

  public void setImage(string img) {
    transform.Find("image").GetComponent<Image>().sprite = GameLoader.LoadSprite(img);
  }

  public void setProp(int price, double dmg, int cnt, int radius) {
    magicPrice = price;
    edPrice.text = price.ToString();
    edDamage.text = dmg.ToString();
    edCount.text = cnt.ToString();
    edRadius.text = radius.ToString();
  }
}
