/*
 * Countdown label. SetTimer starts a System.Timers.Timer that ticks every 300 ms on a worker
 * thread. onTimer only writes updText, isVisible and isAction. Update then applies them on Unity's
 * main thread, where the label and the action can be touched.
 */
using UnityEngine;
using UnityEngine.UI;

public class LabelTimer : MonoBehaviour {

  private System.Timers.Timer timer;
  private Function action;
  private System.DateTime begin,end;
  private bool isAction = false;
  private Text label;
  private bool isVisible = true;
  private string updText = string.Empty;

  public LabelTimer() {

  }
  
  public void setText(string txt) {
    if (label == null) { label = this.gameObject.GetComponent<Text>(); }
    label.text = txt;
  }

  public void SetTimer(Function func, int timeSec) {
    isVisible = true;
    // A running timer is stopped before being replaced. Ticks it still delivers fail the source
    // check in onTimer.
    if (timer != null) {
      timer.Stop();
      timer.Dispose();
      action = null;
    }
    isAction = false;
    begin = System.DateTime.Now;
    end = begin.AddSeconds(timeSec);
    action = func;
    timer = new System.Timers.Timer(300);
    timer.Elapsed += onTimer;
    timer.AutoReset = true;
    timer.Enabled = true;
  }

  private void onTimer(object source, System.Timers.ElapsedEventArgs e) {
    // A tick of a timer that SetTimer has replaced is dropped.
    if (source != timer) return;
    // The cast truncates toward zero, so 59.9 seconds left shows as 59.
    var rest = (int)(end - System.DateTime.Now).TotalSeconds;
    // If no action is set, the timer still stops, but the count of zero or less still falls
    // through to the text below.
    if (rest <= 0){
      timer.Stop();
      if (action != null) {
        isAction = true;
        isVisible = false;
        return;
      }
    }    
    // For example, 125 seconds left gives 2 and 5, shown as "2:05".
    if (rest >= 60) {
      var m = rest / 60;
      var s = rest % 60;
      this.updText = 
        m.ToString() + ":" + 
        (s >= 10 ? s.ToString() : "0"+s.ToString());
    }
    else {
      this.updText = rest.ToString();
    }
  }
  
  void Start() {
	
	}
	
	void Update() {
    if (updText != string.Empty) {
      setText(updText);
      updText = string.Empty;
    }
    if (gameObject.activeSelf != isVisible) { gameObject.SetActive(this.isVisible); }
    // The flag is cleared before the action runs, so the action can call SetTimer again without
    // being run twice.
    if (isAction) { isAction = false; action(); }
	}
}
