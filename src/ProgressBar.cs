/*
 * Progress bar drawn as a sprite with a text caption. Init must run before setValue, because
 * setValue uses the caption and renderer it finds. setValue shows the bar and loads a sprite named
 * after the colour and the percentage rounded down to a multiple of 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour {

  private Text caption;
  private SpriteRenderer sprRender;
  [SerializeField]
  private int colorBar;
  
  public ProgressBar() { 

      }

  public void setValue(int val, int max) {
    this.gameObject.SetActive(true);
    // Uses absolute values so negative input still gives a fill; max 0 gives an empty fill.
    var AbsMax = System.Math.Abs(max);
    var AbsVal = System.Math.Abs(val);
    // Integer division truncates: 2 of 3 gives 66.
    int pecent = (AbsMax == 0) ? 0 : AbsVal * 100 / AbsMax;
    pecent = System.Math.Max(System.Math.Min(pecent, 100), 0);
    // A negative value hides the caption, though the bar still fills by its absolute value.
    caption.enabled = (val >= 0);
    // For example, 7 of 10 shows "7 / 10". A max of zero or less shows only the value.
    caption.text = (max > 0) ? AbsVal.ToString() + " / " + max.ToString() : AbsVal.ToString();
    var img = string.Empty;
    // colorBar values 0, 1 and 2 choose the blue, red and yellow sprite sets.
    switch (colorBar)
    {
      case 0: img = "progress_blue"; break;
      case 1: img = "progress_red"; break;
      case 2: img = "progress_yellow"; break;
    }
    // For example, 67 becomes 65 and loads the frame ending "_065", and 100 loads "_100".
    var p = pecent - pecent % 5;
    sprRender.sprite = GameLoader.LoadSprite("gui/" + img + "/" + img + "_" + p.ToString("D3"));
  }

  public void Init() {
    caption = transform.Find("edCaption").GetComponent<Text>();
    sprRender = GetComponent<SpriteRenderer>();
  }

  private void Start () {
	
	}
	
	private void Update () {
	
	}
}
