/*
 * Speed and pause buttons for play. Init finds the buttons by name and wires five of them. Each
 * handler sets the Pause flag, shows one set of buttons and reports a speed through onChangePause.
 * setOnPause must be called before any of the wired buttons except Stop is clicked, because
 * onChangePause is called without a null check.
 */
using UnityEngine;

public class PlayControls : MonoBehaviour {

  private GameObject btnPlay;
  private GameObject btnPlay2;
  private GameObject btnPlay3;
  private GameObject btnPause;
  private GameObject btnStop;
  private GameObject btnAdd;
  private GameObject btnSub;

  private bool Pause;
  private Function1 onChangePause;
  private Function onStop;

  public PlayControls() {

  }

  public void Init() {
    btnPause = transform.Find("btnPause").gameObject;
    btnStop = transform.Find("btnStop").gameObject;
    btnPlay = transform.Find("btnPlay").gameObject;
    btnPlay2 = transform.Find("btnPlay2").gameObject;
    btnPlay3 = transform.Find("btnPlay3").gameObject;
    btnAdd = transform.Find("btnAdd").gameObject;
    btnSub = transform.Find("btnSub").gameObject;
    btnPause.GetComponent<ClickedItem>().SetOnClick(onPauseClick);
    btnStop.GetComponent<ClickedItem>().SetOnClick(onStopClick);
    btnPlay.GetComponent<ClickedItem>().SetOnClick(onPlayClick);
    btnPlay2.GetComponent<ClickedItem>().SetOnClick(Play2Click);
    btnPlay3.GetComponent<ClickedItem>().SetOnClick(onPlay3Click);
  }

  void Start () {
	
	}
	
	void Update () {
	
	}

  /// <summary>
  /// The callback gets 0 when paused, or speed 1, 2 or 3 when playing.
  /// </summary>
  public void setOnPause(Function1 aOnChangePause) {
    onChangePause = aOnChangePause;
  }

  public bool getPause() { return Pause; }

  public void setOnStop(Function aOnStop) {
    onStop = aOnStop;
  }

  private void onStopClick() {
    if (onStop != null) { this.onStop(); }
  }

  /// <summary>
  /// Pausing shows Play and Stop. Stop is visible only in this state.
  /// </summary>
  public void onPauseClick() {
    Pause = true;
    btnPlay.SetActive(true);
    btnPlay2.SetActive(false);
    btnPlay3.SetActive(false);
    btnPause.SetActive(false);
    btnStop.SetActive(true);
    onChangePause(0);
  }

  /// <summary>
  /// Speed 1. Showing btnPlay2 makes the next click step to speed 2.
  /// </summary>
  public void onPlayClick() {
    Pause = false;
    btnPlay.SetActive(false);
    btnPlay2.SetActive(true);
    btnPlay3.SetActive(false);
    btnPause.SetActive(true);
    btnStop.SetActive(false);
    onChangePause(1);
  }

  /// <summary>
  /// Speed 2 shows btnPlay3 as the next step.
  /// </summary>
  private void Play2Click() {
    Pause = false;
    btnPlay.SetActive(false);
    btnPlay2.SetActive(false);
    btnPlay3.SetActive(true);
    btnPause.SetActive(true);
    btnStop.SetActive(false);
    onChangePause(2);
  }

  /// <summary>
  /// Speed 3 shows btnPlay again, so the speed steps run 1, 2, 3 and back to 1.
  /// </summary>
  private void onPlay3Click() {
    Pause = false;
    btnPlay.SetActive(true);
    btnPlay2.SetActive(false);
    btnPlay3.SetActive(false);
    btnPause.SetActive(true);
    btnStop.SetActive(false);
    onChangePause(3);
  }
}
