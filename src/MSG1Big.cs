/*
 * One-button message panel: each showMSG call looks up the button and Text child, sets caption,
 * message and callback, and shows the panel; a click runs the callback, if any, then hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSG1Big : MonoBehaviour {

	private MyButton btn1;
	private Function Fon1;

	public void showMSG(string t1, string aText, Function a1){
		btn1 = transform.Find("btn1").GetComponent<MyButton>();
		
		btn1.SetCaption(t1);
		transform.Find("Text").GetComponent<Text>().text = aText;
		Fon1 = a1;
		btn1.SetOnClick(On1);
		this.gameObject.SetActive(true);
	}

	private void On1(){
		if (Fon1 != null)
			Fon1();
		this.gameObject.SetActive(false);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

}
