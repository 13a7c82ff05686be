/*
 * Language picker whose two buttons are captioned with the names of Lang.english and Lang.russian;
 * the chosen value goes to the stored callback, then the panel hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSGLanguage : MonoBehaviour {

	private MyButton btn1;
	private MyButton btn2;
	private Function1 call;
	
	public void showMSGLanguage(Function1 func){
		btn1 = transform.Find("btn1").GetComponent<MyButton>();
		btn2 = transform.Find("btn2").GetComponent<MyButton>();
		
		// Format "G" gives the enum member's name, so captions follow the enum spelling.
		btn1.SetCaption(Lang.english.ToString("G"));
		btn2.SetCaption(Lang.russian.ToString("G"));
		call = func;
		
		btn1.SetOnClick(On1);
		btn2.SetOnClick(On2);
		this.gameObject.SetActive(true);
	}
	
	private void On1(){
		if (call != null)
			call(Lang.english);
		this.gameObject.SetActive(false);
	}
	
	private void On2(){
		if (call != null)
			call(Lang.russian);
		this.gameObject.SetActive(false);
	}

	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
