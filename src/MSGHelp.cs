/*
 * Shows numbered help hints as a message box with a pointer arrow, and Init must run first to
 * cache the Game component, the arrows and the msg child's buttons and Text. ShowHelp picks text,
 * arrow point and direction for each index, showing it only when the index is above lastHelp, so
 * hints appear once and in rising order. Index 0 only closes an open hint. showMessageHelp places
 * box and arrow through showArrow and wires the first button to an optional callback and the
 * second to turning help off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSGHelp : MonoBehaviour {
	private MyButton btn1;
	private MyButton btn2;
	private Function Fon1;
	private Function Fon2;
	private Text text;
	private Game game;
	private GameObject arRight;
	private GameObject arLeft;
	private GameObject arUp;
	private GameObject arDown;
	private GameObject arrows;
	private GameObject msg;

	/// <summary>
	/// Highest help index shown so far; ShowHelp rejects any index at or below it, so left at 99999
	/// every listed index is refused until SetLastHelp lowers it.
	/// </summary>
	private int lastHelp = 99999;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void On1(){
		if (Fon1 != null)
			Fon1();
		this.gameObject.SetActive(false);
	}
	
	private void On2(){
		if (Fon2 != null)
			Fon2();
		this.gameObject.SetActive(false);
	}
	
	public void Init(){
		game = GameObject.Find("Game").GetComponent<Game>();
		arUp = transform.Find("arrows/up").gameObject;
		arDown = transform.Find("arrows/down").gameObject;
		arLeft = transform.Find("arrows/left").gameObject;
		arRight = transform.Find("arrows/right").gameObject;
		arrows = transform.Find("arrows").gameObject;
		msg = transform.Find("msg").gameObject;
		btn1 = transform.Find("msg/btn1").GetComponent<MyButton>();
		btn2 = transform.Find("msg/btn2").GetComponent<MyButton>();
		text = transform.Find("msg/Text").GetComponent<Text>();
	}

	public void SetLastHelp(int ind){
		lastHelp = ind;
	}

	// posX, posY - координаты стрелочки, arType - тип стрелки
	public void showMessageHelp(string msg, int posX, int posY, int arType, 
	                            Function aMsgOn1 = null, string aText = ""){
		// Here msg is the message string, which hides the msg field; an empty aText falls back to
		// the localized OK caption for the first button.
		if (aText == string.Empty){
			aText = game.GetText("OK");
		}
		showArrow(posX,posY,arType);
		showMSG(aText,game.GetText("DISABLE"),msg, 
		        	aMsgOn1,
		        	delegate(){
							// Raising lastHelp above every listed index makes ShowHelp return
							// false for all later hints.
							lastHelp = 999999;
						} );
		this.gameObject.SetActive(true);
	}
	
	private void showMSG(string t1, string t2, string aText, Function a1, Function a2){
		btn1.SetCaption(t1);
		btn2.SetCaption(t2);
		text.text = aText;
		Fon1 = a1;
		Fon2 = a2;
		btn1.SetOnClick(On1);
		btn2.SetOnClick(On2);
		this.gameObject.SetActive(true);
	}

	private void showArrow(float posX, float posY, int arType){
		// The box is offset from the arrow point and flips to the other side past the edge: posX
		// -70, posY 4 give mx 150, which stays, and my -106, which becomes 135, so the box lands
		// at (1.5, 1.35); posX 240 gives mx 460, which becomes -195.
		float mx = posX+220;
		float my = posY-110;
		if (mx > 195) mx = -195;
		if (my < -95) my = 135;
		msg.transform.localPosition = new Vector3(mx/100.0f,my/100.0f,msg.transform.localPosition.z);
		arRight.SetActive(false);
		arLeft.SetActive(false);
		arUp.SetActive(false);
		arDown.SetActive(false);
		switch (arType){
		case 1: arRight.SetActive(true); break;
		case 2: arLeft.SetActive(true); break;
		case 3: arDown.SetActive(true); break;
		case 4: arUp.SetActive(true); break;
		// Any other arType, such as 0, leaves every arrow hidden and returns before the arrows
		// group is moved.
		default: return;
		}
		arrows.transform.localPosition = new Vector3(posX/100.0f,posY/100.0f,arrows.transform.localPosition.z);
	}

	public bool ShowHelp(int index){
		if (index == 0){
			if (this.gameObject.activeSelf) { 
				this.gameObject.SetActive(false);
				return true;
			} else return false;
		}

		if (index <= lastHelp) return false;
		// lastHelp is raised before the switch, so an index with no case still uses up its turn
		// and returns true without showing anything.
		lastHelp = index;

		switch (index){
		case 1: showMessageHelp(game.GetText("HELP_1"), -70, 4, 0); break;

		case 2:	showMessageHelp(game.GetText("HELP_2"), -200, -250, 1); break;
		case 3:	showMessageHelp(game.GetText("HELP_3"), -260, 150, 1); break;
		// Cases 4 to 12 pass a callback that calls onPlayClick on the current battle's controls
		// when the first button is pressed.
		case 4:	showMessageHelp(game.GetText("HELP_4"), 360, -180, 3, 
			       		delegate(){game.GetCurrentBatle().controls.onPlayClick();}); break;
		case 5:	showMessageHelp(game.GetText("HELP_5"), 240, -65, 1, 
			       		delegate(){game.GetCurrentBatle().controls.onPlayClick();}); break;
		case 6:	showMessageHelp(game.GetText("HELP_6"), 240, -65, 0, 
			       		delegate(){game.GetCurrentBatle().controls.onPlayClick();}); break;
		case 7:	showMessageHelp(game.GetText("HELP_7"), 240, -65, 0, 
			       		delegate(){game.GetCurrentBatle().controls.onPlayClick();}); break;
		// The arrow follows the upgrade panel's local position, shifted 75 left and 20 up,
		// truncated to int.
		case 8:	showMessageHelp(game.GetText("HELP_8"), 
		        	(int)game.GetCurrentBatle().upgradePanel.transform.localPosition.x-75, 
		         	(int)game.GetCurrentBatle().upgradePanel.transform.localPosition.y+20, 4, 
			       		delegate(){game.GetCurrentBatle().controls.onPlayClick();}); break;
		case 9:	showMessageHelp(game.GetText("HELP_9"), 240, -65, 0, 
			       		delegate(){game.GetCurrentBatle().controls.onPlayClick();}); break;
		case 10: showMessageHelp(game.GetText("HELP_10"), 300, -180, 3, 
		        		delegate(){game.GetCurrentBatle().controls.onPlayClick();}); break;
		case 11: showMessageHelp(game.GetText("HELP_11"),240,-65,1,
			       		delegate(){game.GetCurrentBatle().controls.onPlayClick();}); break;
		case 12: showMessageHelp(game.GetText("HELP_12"),360,-180,3, 
			       		delegate(){game.GetCurrentBatle().controls.onPlayClick();}); break;
		
		case 20: showMessageHelp(game.GetText("HELP_20"), 20, -250, 1); break;
		case 21: showMessageHelp(game.GetText("HELP_21"), -210,6,4); break;
		
		case 30: showMessageHelp(game.GetText("HELP_30"),-90, 250, 1); break;
		case 31: showMessageHelp(game.GetText("HELP_31"),-200, 130, 1); break;

		case 40: showMessageHelp(game.GetText("HELP_40"),130, -200, 1); break;
		case 41: showMessageHelp(game.GetText("HELP_41"),1000, -1000, 0); break;
		
		case 60: showMessageHelp(game.GetText("HELP_60"),233, -180, 3); break;
		}
		return true;
	}
}
