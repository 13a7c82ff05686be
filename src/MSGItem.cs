using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message box that can also show an item in a storage slot.
/// </summary>
public class MSGItem : MonoBehaviour {

	private MyButton btn1;
	private Function Fon1;
	private StorageItem itm;
	private GameObject itmObj;
	
	public void showMSG(string t1, Item item, string aText, Function a1){
		itmObj = transform.Find("item").gameObject; 
		
		btn1 = transform.Find("btn1").GetComponent<MyButton>();
		itm = itmObj.GetComponent<StorageItem>();
		itm.Init();
		btn1.SetCaption(t1);
		// The item slot stays hidden unless an item is given; the button always shows.
		itmObj.SetActive(false);
		if (item != null){
			itm.setProp(item.GetName(), item, item.GetCount(), item.GetDetails());
			itmObj.SetActive(true);
		}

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
