/*
 * A level slot on the stage map that shows the level's minimap, name and best stars. Clicking an
 * enabled slot starts the level under a wait named "levelStart".
 */
using UnityEngine;
using UnityEngine.UI;

public class StageItem : ClickedItem {
	private Level level;

	private Game game;
	private GameObject disable;

	// Use this for initialization
	public StageItem() {

	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Init() {
		// Init must run before setLevel, which needs game and the overlay.
		this.SetOnClick(new Function(this.selectLevel));
		game = GameObject.Find("Game").GetComponent<Game>();
		disable = transform.Find("disable").gameObject;
	}


	public void setActive(bool act) {
		disable.SetActive(!act);
	}

	public void setStars(int a) {
		// Stars fill in order, so a value of 2 shows star1 and star2. A value of 0 or less shows
		// none.
		transform.Find("star1").gameObject.SetActive(a >= 1);
		transform.Find("star2").gameObject.SetActive(a >= 2);
		transform.Find("star3").gameObject.SetActive(a >= 3);
	}

	private void setProp(Texture2D image, string lvlName){
		// Wraps the whole texture in a sprite with a centred pivot and 40 pixels per unit.
		transform.Find("ImageMap").GetComponent<Image>().sprite = Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2 (0.5f, 0.5f), 40 );

		transform.Find("edCaption").GetComponent<Text>().text = lvlName;
	}

	public void setLevel(Level lvl){
		this.level = lvl;
		setProp(this.level.MiniMap, game.GetText(this.level.Name));
		this.setActive(true);
		this.gameObject.SetActive(true);
		this.setStars(this.level.BestStars);
	}

	private void selectLevel(){
		// The overlay doubles as the lock, so disabled slots ignore clicks.
		if (disable.activeSelf)
			return;

		game.BeginWait("levelStart", ()=> {
			try {
				// LevelStart takes the level by ref and may replace it, so GotoPlay receives
				// whatever LevelStart left in this.level. The finally block ends the wait even if
				// either call throws.
				GameLoader.LevelStart(ref this.level);

				game.GotoPlay(this.level);
			}finally {
				game.EndWait("levelStart");
			}
		});
	}
}
