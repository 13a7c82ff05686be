/*
 * Main menu with five page buttons and five matching tabs. Init finds the Game object and wires
 * each button to one of its Goto methods. Init also looks up every button and tab by child name,
 * so it must run before any on method, which would otherwise hit null fields. Each on method shows
 * the tab for its page and hides that page's own button, leaving the other four buttons to switch
 * pages.
 */
using UnityEngine;

public class MainPages : MonoBehaviour {

  private Game game;

  private ClickedItem btnStages;
  private ClickedItem btnStorage;
  private ClickedItem btnShop;
  private ClickedItem btnSience;
  private ClickedItem btnCamp;

  private GameObject tabStages;
  private GameObject tabShop;
  private GameObject tabStorage;
  private GameObject tabCamp;
  private GameObject tabSience;

  public MainPages() {

  }

  public void Init() {
    game = GameObject.Find("Game").GetComponent<Game>();
    btnStages = transform.Find("btnStages").GetComponent<ClickedItem>();
    btnStages.SetOnClick(game.GotoSelectLevel);
    btnShop = transform.Find("btnShop").GetComponent<ClickedItem>();
    btnShop.SetOnClick(game.GotoShop);
    btnStorage = transform.Find("btnStorage").GetComponent<ClickedItem>();
    btnStorage.SetOnClick(game.GotoStorage);
    btnCamp = transform.Find("btnCamp").GetComponent<ClickedItem>();
    btnCamp.SetOnClick(game.GotoCamp);
    btnSience = transform.Find("btnSience").GetComponent<ClickedItem>();
    btnSience.SetOnClick(game.GotoSeince);
    tabStages = transform.Find("tabStages").gameObject;
    tabShop = transform.Find("tabShop").gameObject;
    tabStorage = transform.Find("tabStorage").gameObject;
    tabCamp = transform.Find("tabCamp").gameObject;
    tabSience = transform.Find("tabSience").gameObject;
  }

  public void onSelectLevel() {
    // The order matters. showAllBtns comes before the page's button is hidden, and hideAllTabs
    // comes before its tab is shown. Swapped, a step would undo the one before it and leave the
    // page's button or tab wrong.
    showAllBtns();
    btnStages.gameObject.SetActive(false);
    hideAllTabs();
    tabStages.SetActive(true);
  }

  public void onCamp() {
    showAllBtns();
    btnCamp.gameObject.SetActive(false);
    hideAllTabs();
    tabCamp.SetActive(true);
  }
  
  public void onSeince() {
    showAllBtns();
    btnSience.gameObject.SetActive(false);
    hideAllTabs();
    tabSience.SetActive(true);
  }

  public void onStorage() {
    showAllBtns();
    btnStorage.gameObject.SetActive(false);
    hideAllTabs();
    tabStorage.SetActive(true);
  }

  public void onShop() {
    showAllBtns();
    btnShop.gameObject.SetActive(false);
    hideAllTabs();
    tabShop.SetActive(true);
  }

  void Start() {

  }
  void Update() {

  }
 
  /// <summary>
  /// Hides all five tabs. Each on method then shows only its own tab.
  /// </summary>
  private void hideAllTabs()
  {
    tabStages.SetActive(false);
    tabShop.SetActive(false);
    tabStorage.SetActive(false);
    tabCamp.SetActive(false);
    tabSience.SetActive(false);
  }

  /// <summary>
  /// Shows all five buttons, undoing whichever one the previous page hid.
  /// </summary>
  private void showAllBtns() {
    btnStages.gameObject.SetActive(true);
    btnStorage.gameObject.SetActive(true);
    btnShop.gameObject.SetActive(true);
    btnSience.gameObject.SetActive(true);
    btnCamp.gameObject.SetActive(true);
  }

}
