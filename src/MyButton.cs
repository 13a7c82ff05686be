/*
 * A ClickedItem whose caption is written to the child object named Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyButton : ClickedItem {

  public MyButton() {

  }

  void Start () {
	}
	
	void Update () {
	}

  public void SetCaption(string caption) {
    transform.Find("Text").GetComponent<Text>().text = caption;
  }
  
}
