/*
 * Shows one achievement as a clickable UI item. Init must run first, because setActive and setProp
 * use the Game and Image it looks up. setProp fills the caption, icon and a hint such as "text\n 3
 * / 10".
 */
using UnityEngine;
using UnityEngine.UI;

public class AchiveItem : ClickedItem {

    private Achive item;
    private Game game;
    private Image image;
	// Use this for initialization
	void Start () {
	
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Init()
    {
        game = GameObject.Find("Game").GetComponent<Game>();
        image = GetComponent<Image>();
    }

	public void setActive(bool value){
		string flag = value ? "flag_100" : "flag_100_blue";

       // Loads a new background sprite only when the texture name differs, so repeated calls with
       // the same flag do no reload.
       if (image.sprite.texture.name != flag )
       {
           image.sprite = GameLoader.LoadSprite("gui/other/" + flag);
	   }
	}

    public void setProp(string aName, int aValue, int Max, Achive aItem, string aDetail)
    {

        gameObject.SetActive(true);

        item = aItem;
        Hint = game.GetText(aDetail) + "\n " + aValue.ToString() + " / " + Max.ToString();
        transform.Find("edCaption").GetComponent<Text>().text = game.GetText(aName);
        transform.Find("image").GetComponent<Image>().sprite = item.GetImage();

    }
}
