/*
 * A skill slot that shows the current level count, a price and a hint with the current and next
 * values. Clicking it offers an upgrade paid in rubies. Once the upgrade succeeds, the optional
 * refresh callback lets the owner redraw.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SkillItem : ClickedItem {

	private Game game;
	private GameObject disable;
	private Skill item;
	private Function onRefresh;
	
	// Use this for initialization
	public SkillItem() {

	}
	
	public void Init() {
		game = GameObject.Find("Game").GetComponent<Game>();
		disable = transform.Find("disable").gameObject;
		
		setActive(true);
		
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void setActive(bool value) {
		disable.SetActive(!value);
	}
	public void setProp(int aCount, Skill aItem, int aPrice) {
		
		gameObject.SetActive(true);
		
		item = aItem;
		// The hint is rich text: a bold caption, the info text, then the values at aCount and
		// aCount + 1. For example, aCount 2 shows level 2 as current and level 3 as next.
		this.Hint = "<b>" + game.GetText(item.GetCaption()) + "</b>";
		this.Hint = this.Hint + "\n\n" + game.GetText(item.GetInfo());
		this.Hint = this.Hint + "\n\n " + game.GetText("CURRENT_VAL") + item.GetValueText(aCount) + 
			"\n " + game.GetText("NEXT_VAL") + item.GetValueText(aCount + 1);
		transform.Find("edCount").GetComponent<Text>().text = aCount.ToString();
		transform.Find("edPrice").GetComponent<Text>().text = aPrice.ToString();
		transform.Find("image").GetComponent<Image>().sprite = item.GetImage();

		
		// Rebinding on each call keeps the handler tied to the latest skill.
		this.SetOnClick(new Function(this.onAddSkill));
		
	}

	public void setOnRefresh(Function func) {
		onRefresh = func;
	}

	private void onAddSkill(){
		// Clicks on a skill that cannot be upgraded are ignored, with no message.
		if (item.CanUpgrade()) {
			// The price is worked out from the player's stored count for this skill, not from the
			// displayed aPrice.
			int price = item.GetPriceRuby(game.Player.GetSkillsCountByTypeID(item.GetTypeID()));
			if (price <= game.Player.GetRuby()) {
				game.ShowMessageYesNo(String.Format(game.GetText("WANT_UNDATE_SKILL"), price.ToString()), new Function(addSkill), null);
			} else {
				game.ShowMessageOK(game.GetText("NOT_ENOUGHT"), null);
			}
		}
	}

	private void addSkill(){
		// The finally block ends the "addSkill" wait even if AddSkill or the refresh throws.
		// Without it, the wait would stay open.
		game.BeginWait("addSkill", () => {
			try {
				item.AddSkill();
				if (onRefresh != null)
					onRefresh();
			} finally {
				game.EndWait("addSkill");
			}
		});
	}
}
