/*
 * Makes a Button run one callback and show a text hint while it is held down. SetOnClick must be
 * called first: it replaces every listener on the Button with Click, and Click does nothing while
 * no callback is set. The pointer handlers only set isShow. OnGUI reads isShow each GUI event and
 * draws the hint box near the mouse.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using BitmapDrawing;

public class ClickedItem : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {

  private Function onClick;
  private AudioSource sound;
  private bool isShow = false;

  public string Hint = string.Empty;
  
  // Use this for initialization
  void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  public void SetOnClick(Function func) {    
    // Only the clip comes from this object's AudioSource. SoundClick plays it through the
    // AudioSource on the object named Game.
    sound = GetComponent<AudioSource>();
    GetComponent<Button>().onClick.RemoveAllListeners();
    GetComponent<Button>().onClick.AddListener(Click);
    this.onClick = func; 
  }

  public void OnPointerDown(PointerEventData eventData) {
    isShow = true;
  }

  public void OnPointerUp(PointerEventData eventData) {
    isShow = false;
  }

  public void OnPointerEnter(PointerEventData eventData) {
    // Entering with the left button already held, as in a drag, shows the hint too.
    isShow = Input.GetMouseButton(0);
  }

  public void OnPointerExit(PointerEventData eventData) {
    isShow = false;
  }

  public void OnGUI() {
    if (isShow && Hint != string.Empty) {

      // Sizes follow the screen height. At 1080 pixels the box is 540 wide and the font size is
      // 28.
      var height = Screen.height / 10;
      var width = 5 * height;

      var style = new GUIStyle() {
        wordWrap = true,
        fontSize = height / 4 + 1,
        normal = new GUIStyleState() { textColor = MyMath.convertColor(0xE8C69AFF) }
      };
      Rect r = new Rect(
        Input.mousePosition.x - (int)(height * 3.5),
        -Input.mousePosition.y + (int)(7.5 * height),
        width, style.CalcHeight(new GUIContent(Hint), width)
      );
      
      // The frame is 20% larger than the text rectangle and shares its centre, which leaves a
      // margin around the text.
      Rect rRec = new Rect(0, 0, r.width * 1.2f, r.height * 1.2f);
      rRec.center = r.center;

      // A new texture is built on every GUI event while the hint shows, and destroyed once drawn.
      Texture2D texture = new Texture2D((int)rRec.width, (int)rRec.height, TextureFormat.RGBA32, false, true);
      // The colour fills the whole texture and the dark fill covers all but a 1-pixel edge, so a
      // border remains.
      texture.DrawRectangle(new Rect(0, 0, rRec.width, rRec.height), MyMath.convertColor(0xE8C69AFF));
      texture.DrawFilledRectangle(new Rect(1, 1, rRec.width-2, rRec.height-2), new Color32(15,15,15,200));
      texture.Apply();
      
      GUI.skin.label.wordWrap = true;
      GUI.Label(rRec, texture, style);
      GUI.Label(r, Hint, style);
      Destroy(texture);
    }

  }

  private void SoundClick() {
    if (sound != null) {
      GameObject.Find("Game").GetComponent<AudioSource>().PlayOneShot(sound.clip);      
    }    
  }

  public void Click() {
    // With no callback set, a click plays no sound either.
    if (onClick != null) {
      SoundClick();
      onClick();
    }
  }
}
