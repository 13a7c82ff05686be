/*
 * Skill screen split into four category pages. Init caches pages and tab buttons and wires the
 * reset button, and FillItems must supply the skill list before a tab opens. Each tab filters
 * skills by category 1 to 4, and buildList fills the matching page's SkillItem entries with the
 * player's count and ruby price and hands each entry buildList so it can redraw the page. Reset
 * asks for confirmation, then resets skills through GameLoader inside a game wait.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Sience : MonoBehaviour {

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private Game game;
	private GameObject pageArrow;
	private GameObject pageFire;
	private GameObject pageIce;
	private GameObject pageLightning;
	private GameObject btnArrow;
	private GameObject btnFire;
	private GameObject btnIce;
	private GameObject btnLightning;
	
	private const int max_items = 6;
	
	private List<Skill> filtred;
	
	private List<Skill> items;
	private int cat;

	public void Init(){
		this.game = GameObject.Find("Game").GetComponent<Game>();
		pageArrow = transform.Find("Arow").gameObject;
		pageFire = transform.Find("Fire").gameObject;
		pageIce = transform.Find("Ice").gameObject;
		pageLightning = transform.Find("Lightning").gameObject;
		btnArrow = transform.Find("pages/btnArow").gameObject;
		btnFire = transform.Find("pages/btnFire").gameObject;
		btnIce = transform.Find("pages/btnIce").gameObject;
		btnLightning = transform.Find("pages/btnLightning").gameObject;
		btnArrow.GetComponent<ClickedItem>().SetOnClick(onArrowPage);
		btnFire.GetComponent<ClickedItem>().SetOnClick(onFirePage);
		btnIce.GetComponent<ClickedItem>().SetOnClick(onIcePage);
		btnLightning.GetComponent<ClickedItem>().SetOnClick(onLightningPage);

		MyButton btn = transform.Find("btnReset").GetComponent<MyButton>();
		btn.SetCaption(game.GetText("RESET"));
		btn.SetOnClick(onReset);
		
		transform.Find("panel/caption").GetComponent<Text>().text = game.GetText("SCIENCE");
		transform.Find("panel/info").GetComponent<Text>().text = game.GetText("SCIENCE_INFO");
	}

	public void FillItems(List<Skill> list){
		items = list;
	}

	/// <summary>
	/// Searches the full list by type ID, returning the first match or null.
	/// </summary>
	public Skill getSkillByID(int aID){
		for (int i = 0; i < items.Count;i++){
			if (aID == items[i].GetTypeID()){
				return items[i];
			}
		}
		return null;
	}

	private void onReset(){
		// resetSkills is passed as the first callback and game.GotoCamp as the second.
		game.ShowMessageYesNo(game.GetText("WANT_RESET_SKILLS"),resetSkills,game.GotoCamp,game.GetText("RESET"),game.GetText("CANCEL"));
	}
	
	private void resetSkills(){
		// The work is handed to game.BeginWait under the key resetSkills; the finally makes
		// EndWait with the same key run even if resetting throws.
		game.BeginWait("resetSkills",delegate(){
			try{
				game.NeedRefresh = true;
				GameLoader.ResetSkills(game);
				game.RefreshInfo();
				buildList();
			} finally{
				game.EndWait("resetSkills");
			}
		});
		
		// This call sits outside the waited delegate, so it runs right after BeginWait returns.
		game.ShowHelp(0);
	}
	
	private void ChangePage(int aCat){
		pageArrow.SetActive(false);
		pageFire.SetActive(false);
		pageIce.SetActive(false);
		pageLightning.SetActive(false);
		btnArrow.SetActive(true);
		btnFire.SetActive(true);
		btnIce.SetActive(true);
		btnLightning.SetActive(true);

		// cat is kept so later buildList calls, including refreshes from skill entries, draw the
		// same page.
		cat = aCat;
		filtred = items.FindAll((Skill x) => {return x.GetCategoryID() == aCat;});
		buildList();
	}

	public void onArrowPage(){
		ChangePage(1);
		pageArrow.SetActive(true);
		btnArrow.SetActive(false);
	}
	public void onFirePage(){
		ChangePage(2);
		pageFire.SetActive(true);
		btnFire.SetActive(false);
	}
	public void onIcePage(){
		ChangePage(3);
		pageIce.SetActive(true);
		btnIce.SetActive(false);
	}
	public void onLightningPage(){
		ChangePage(4);
		pageLightning.SetActive(true);
		btnLightning.SetActive(false);
	}

	public void buildList(){
		GameObject page = null;
		switch (cat){
		case 1: page = pageArrow; break;
		case 2: page = pageFire; break;
		case 3: page = pageIce; break;
		case 4: page = pageLightning; break;
		}
		for (int i = 0; i < filtred.Count; ++i)
		{
			Skill itm =  filtred[i];
			// Each entry is found by the skill's name under the page's skills child, so entry
			// objects must be named after their skills.
			SkillItem item = page.transform.Find("skills/"+itm.GetName()).GetComponent<SkillItem>();
			item.Init();
			int count = game.Player.GetSkillsCountByTypeID(itm.GetTypeID());
			// The price depends on how many of this skill the player already has.
			item.setProp(count, itm, itm.GetPriceRuby(count));
			item.setOnRefresh(buildList);
			item.setActive(itm.CanUpgrade());
		}
	}
}
