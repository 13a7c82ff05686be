/*
 * Two-button message panel: showMSG captions both buttons, sets the message, stores one callback
 * per button and shows the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSG2 : MonoBehaviour {

	private MyButton btn1;
	private MyButton btn2;
	private Function Fon1;
	private Function Fon2;
	
	public void showMSG(string t1, string t2, string aText, Function a1, Function a2){
		btn1 = transform.Find("btn1").GetComponent<MyButton>();
		btn2 = transform.Find("btn2").GetComponent<MyButton>();
		
		btn1.SetCaption(t1);
		btn2.SetCaption(t2);
		transform.Find("Text").GetComponent<Text>().text = aText;
		Fon1 = a1;
		Fon2 = a2;
		btn1.SetOnClick(On1);
		btn2.SetOnClick(On2);
		this.gameObject.SetActive(true);
	}
	
	private void On1(){
		if (Fon1 != null)
			Fon1();
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Each button hides the panel after running its own callback; a null callback just closes it,
	/// and a callback that reopens this panel ends with it hidden.
	/// </summary>
	private void On2(){
		if (Fon2 != null)
			Fon2();
		this.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
