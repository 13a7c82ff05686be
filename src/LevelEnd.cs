/*
 * End-of-level panel. Init finds three buttons and three star objects by child name and sets
 * translated captions on the buttons. setStarCount then shows as many stars as the count.
 */
using UnityEngine;

public class LevelEnd : MonoBehaviour {

  public GameObject star1;
  public GameObject star2;
  public GameObject star3;

  public MyButton btnOK;
  public MyButton btnGetGold;
  public MyButton btnReplay;

  /// <summary>
  /// A count of 0 or less hides every star. A count above 3 still shows only the three stars.
  /// </summary>
  public void setStarCount(int aCount) {
    star1.SetActive(false);
    star2.SetActive(false);
    star3.SetActive(false);
    if (aCount >= 1) { star1.SetActive(true); }
    if (aCount >= 2) { star2.SetActive(true); }
    if (aCount >= 3) { star3.SetActive(true); }
  }

  public void Init(Game game) {
    btnOK = transform.Find("btnOK").GetComponent<MyButton>();
    btnReplay = transform.Find("btnReplay").GetComponent<MyButton>();
    btnGetGold = transform.Find("btnGetGold").GetComponent<MyButton>();
    btnOK.SetCaption(game.GetText("OK"));
    btnReplay.SetCaption(game.GetText("REPLAY"));
    btnGetGold.SetCaption(game.GetText("BONUS_GOLD"));
    star1 = transform.Find("star1").gameObject;
    star2 = transform.Find("star2").gameObject;
    star3 = transform.Find("star3").gameObject;
  }

  private void Start () {
	}
	
	private void Update () {
	}
}
