/*
 * Runs the camp screen's two pages, info and settings; each is opened by a tab button that is
 * hidden while its own page is showing. Init must run first, because it finds the game, translates
 * the labels, caches the controls and wires every button. SetParams then fills in the level, the
 * rate and the current settings captions, and FillItems supplies the achievement list. The sound
 * and language handlers change intSound or intLang, and OnSettingsChange sends both values on
 * together. Opening the info page rebuilds the ten achievement slots from items and the player's
 * progress.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

//логика работы экрана лагеря
public class Camp : MonoBehaviour {
	//ссылка на игру
	private Game game;
	//итемы
	private List<Achive> items;
	//Номер страницы
	private int page;
	//Максимум предметов на странице
	private const int max_items = 10;
	
	/// <summary>
	/// The pages and their tab buttons are switched in pairs by changePage and the two page
	/// handlers.
	/// </summary>
	private GameObject pageSettings;
	private GameObject btnSettings;
	private GameObject pageInfo;
	private GameObject btnInfo;
	private GameObject lbLang;

	private GameObject lbSound;
	//контролы
	private MyButton btnHelp;
	private MyButton btnLang;
	private MyButton btnHelpLang;
	private MyButton btnSound;
	//параметры
	private int intSound;
	/// <summary>
	/// Holds a Lang value as an int, which is cast back to the enum for captions and the
	/// translation mail.
	/// </summary>
	private int intLang;

	//конструктор
	public Camp() {
	}

	/// <summary>
	/// Needs Init to have set game and btnLang. Format "G" yields the enum member's name. A sound
	/// value of 0 is captioned ON and any other value OFF.
	/// </summary>
	public void SetParams(int lvl, int rate, UserSettings settings){
		this.intSound = settings.Sound;
		this.intLang = settings.Lang;

		transform.Find("pages/pageInfo/edLevel").GetComponent<Text>().text = lvl.ToString ();
		transform.Find("pages/pageInfo/edRate").GetComponent<Text>().text = rate.ToString ();

		btnLang.SetCaption (((Lang)settings.Lang).ToString("G"));
		btnSound.SetCaption(settings.Sound == 0 ? game.GetText("ON") : game.GetText("OFF"));
	}
	public void Init() {
		// The other methods all rely on game and the controls cached here.
		game = GameObject.Find("Game").GetComponent<Game>();
		
		transform.Find("pages/pageInfo/lbLevel").GetComponent<Text>().text = game.GetText("LEVEL");
		transform.Find("pages/pageInfo/lbRate").GetComponent<Text>().text = game.GetText("RATE");
		transform.Find("pages/pageInfo/caption").GetComponent<Text>().text = game.GetText("TOWER");
		transform.Find("pages/pageInfo/info").GetComponent<Text>().text = game.GetText("CAMP_INFO");
		transform.Find("pages/pageInfo/version").GetComponent<Text>().text = Game.VERSION;

		transform.Find("pages/pageSettings/captionSettings").GetComponent<Text>().text = game.GetText("SETTINGS");
		transform.Find("pages/pageSettings/lbLang").GetComponent<Text>().text = game.GetText("LANG");
		transform.Find("pages/pageSettings/lbSound").GetComponent<Text>().text = game.GetText("SOUND");
		btnHelp = transform.Find("pages/pageInfo/btnHelp").GetComponent<MyButton>();
		btnHelp.SetCaption(game.GetText("HELP"));
		btnHelp.SetOnClick(new Function(()=> {game.BeginHelp();}));
		
		pageSettings = transform.Find("pages/pageSettings").gameObject;
		btnSettings = transform.Find("pages/btnSettings").gameObject;
		
		pageInfo = transform.Find("pages/pageInfo").gameObject;
		btnInfo = transform.Find("pages/btnInfo").gameObject;

		lbLang = transform.Find("pages/pageSettings/lbLang").gameObject;
		lbSound = transform.Find("pages/pageSettings/lbSound").gameObject;
		
		btnLang = transform.Find("pages/pageSettings/btnLang").GetComponent<MyButton>();
		btnHelpLang = transform.Find("pages/pageSettings/btnHelpLang").GetComponent<MyButton>();
		btnSound = transform.Find("pages/pageSettings/btnSound").GetComponent<MyButton>();
		
		btnSettings.GetComponent<ClickedItem>().SetOnClick(new Function(this.onSettingsPage));
		btnInfo.GetComponent<ClickedItem>().SetOnClick(new Function(this.onInfoPage));
		
		btnHelpLang.SetCaption(game.GetText("HELP_TRANSLATE"));
		btnHelpLang.SetOnClick(new Function(this.onHelpTranslate));
		btnLang.SetOnClick (new Function (this.OnLanguageChange));
		btnSound.SetOnClick(new Function(this.onShoundChange));
		// getItem is 1-based, so a + 1 prepares slots Item1 to Item10 once.
		for(int a = 0;a < max_items;a++) {
			getItem(a + 1).Init();
		}
	}

	/// <summary>
	/// Builds a fresh UserSettings from both cached values, so toggling sound also resends the
	/// current language, and the reverse. The game applies it before GameLoader stores it.
	/// </summary>
	public void OnSettingsChange(){
		UserSettings settings;
		
		settings = new UserSettings();
		settings.Sound = intSound;
		settings.Lang = intLang;
		
		game.ApplySettings(settings);

		GameLoader.SetSettings(settings);
	} 

	public void FillItems(List<Achive> list){
		// The reference itself is kept, and buildList and getAchiveByTypeID read it. It must be
		// set before the info page opens.
		items = list;
	}

	private void onShoundChange(){
		// Maps 0 to 1 and every other value to 0.
		this.intSound = (this.intSound == 0 ? 1 : 0);
		this.OnSettingsChange();
	}

	public void OnLanguageChange(){
		// The dialog passes the chosen language back as an object, which is unboxed to int.
		// Settings are saved before ShowHelp(2) runs.
		game.ShowMessageLanguage( new Function1((object lang)=>{
			this.intLang = (int)lang;
			this.OnSettingsChange();
			game.ShowHelp(2);
		}));
	}

	private void onHelpTranslate(){
			// Only Send opens the mail link; Cancel has a null handler.
			game.ShowMessageYesNo(game.GetText("WANT_HELP_TRANSLATE"),
			                      new Function(()=>{
				// EscapeURL encodes spaces as "+", so they are rewritten to "%20" for the mail
				// client. The body names the current language taken from intLang.
				Application.OpenURL("mailto:mimerix@mail.example?subject=HELP TRANSLATE&body=" + WWW.EscapeURL("Hi mimerix. \r\nI want to help translate application MagincTowerDefense \r\nfrom [" +((Lang)this.intLang).ToString("G") + "] to [INPUT_LANGUAGE] language.").Replace("+", "%20"));
		}), null, game.GetText("SEND"), game.GetText("CANCEL"));
	}

	private void changePage(){
		// Resets to a neutral state of both pages hidden and both tabs shown. The caller then
		// shows its own page and hides its own tab.
		pageSettings.SetActive(false);
		
		pageInfo.SetActive(false);
		
		btnSettings.SetActive(true);
		btnInfo.SetActive(true);
	}
	
	//Страница настроек
	public void onSettingsPage(){
		changePage();
		pageSettings.SetActive(true);
		btnSettings.SetActive(false);
	}
	
	//Страница информации
	public void onInfoPage(){
		changePage();
		pageInfo.SetActive(true);
		btnInfo.SetActive(false);
		// Rebuilt on every visit, so it reflects the player's current progress.
		buildList();
	}

	public Achive getAchiveByTypeID(int typeID){
		// Linear scan that returns the first entry with the type ID, or null when none matches.
		for(int a = 0;a < items.Count;a++) {
			if (typeID == items[a].GetTypeID())
				return items[a];
		}
		return null;
	}
	//построить список на странице
	public void buildList() {
		// Hiding every slot first means slots left unfilled below stay hidden.
		for(int i = 1;i <= max_items;i++) {
		   	getItem(i).gameObject.SetActive(false);
		}

		int firstInd = 0;
		// firstInd is 0, so only the first ten entries are considered. For example, 4 items give
		// lastInd 4 and 25 items give 10.
		int lastInd = Math.Min(firstInd+max_items, items.Count);
		 
		int a = 0;
		int b = 0;
		//для каждого итема из 10
		while (a < max_items) {
			AchiveItem item = getItem(a+1);
			if (item != null && firstInd+b<lastInd){
				//позиция выбранного итема прибавляем смещение на странице
				Achive el = items[firstInd+b];
				b++;
				
				// A locked entry, whose parent is not complete, consumes b but skips a++, so the
				// next entry takes this slot. With ten entries and one of them locked, nine slots
				// fill and Item10 stays hidden.
				if ((el.GetParentID() > 0) && (!game.Player.GetAchiveIsCompliteByTypeID(el.GetParentID()))){
					continue;
				}

				int val = game.Player.GetAchiveValueByTypeID(el.GetTypeID());
				item.setProp(el.GetCaption(), val, el.GetMax(), el, el.GetInfo());
				// The slot shows as active only once the player's value reaches the achievement's
				// max.
				item.setActive(val >= el.GetMax());
			}
			a++;
		}
	}

	private AchiveItem getItem(int ind){
		// Valid indices are 1 to 10 and any other index returns null. Each call searches the
		// hierarchy again.
		switch (ind) {
		case 1: return transform.Find("pages/pageInfo/achives/Item1").GetComponent<AchiveItem>();
		case 2: return transform.Find("pages/pageInfo/achives/Item2").GetComponent<AchiveItem>();
		case 3: return transform.Find("pages/pageInfo/achives/Item3").GetComponent<AchiveItem>();
		case 4: return transform.Find("pages/pageInfo/achives/Item4").GetComponent<AchiveItem>();
		case 5: return transform.Find("pages/pageInfo/achives/Item5").GetComponent<AchiveItem>();
		case 6: return transform.Find("pages/pageInfo/achives/Item6").GetComponent<AchiveItem>();
		case 7: return transform.Find("pages/pageInfo/achives/Item7").GetComponent<AchiveItem>();
		case 8: return transform.Find("pages/pageInfo/achives/Item8").GetComponent<AchiveItem>();
		case 9: return transform.Find("pages/pageInfo/achives/Item9").GetComponent<AchiveItem>();
		case 10: return transform.Find("pages/pageInfo/achives/Item10").GetComponent<AchiveItem>();
		default: return null;
		}
	}


	private void Start() {

	}

	private void Update() {

	}
}
