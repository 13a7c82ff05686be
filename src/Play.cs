/*
 * Runs one tower-defense level in a Unity scene, and separately pages a grid of level buttons.
 * Init wires pointer callbacks, panel buttons and the result screen once, and SetLevel must follow
 * it for each level: it builds a World, reads each tower and magic type's stats for the panels,
 * resets counters and starts the first wave. Update calls step, which advances the World gameSpeed
 * times per tick, at most every 28 ms, unless paused. Enemy callbacks feed AddHP and AddMoney;
 * running out of HP or waves leads to endLevel and onResponceLevelEnd, whose buttons clear the
 * World and leave. SelectLevel shows six levels per page and opens each one once the previous has
 * stars.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class Play : MonoBehaviour {

    /// <summary>
    /// Upper cap for HP in AddHP, and the starting HP that SetLevel puts in startHP.
    /// </summary>
    static int MAX_HP = 1000;
	/// <summary>
	/// Grid step in field units. Pointer positions are cut toward zero to a multiple of it, e.g. 37
	/// becomes 32.
	/// </summary>
	static int DIVIDER = 8;
    /// <summary>
    /// Created for each level in loadBanner; clearLevel hides and destroys it.
    /// </summary>
    private BannerView banner;

    /// <summary>
    /// SetLevel resets it to false; while it is true, BuyTower keeps the current selection after a
    /// purchase.
    /// </summary>
    private bool ctrlPressed;
	/// <summary>
	/// Steps counted in the current wall-clock second, logged and reset when the second changes.
	/// </summary>
	private int fps;
	private DateTime lastfps;
	/// <summary>
	/// Time of the last step, used by step to keep at least 28 ms between ticks.
	/// </summary>
	private DateTime lasttick;
	private UInt32 tick;

    private Game game;
    private World world;

    /// <summary>
    /// Last pointer position in map coordinates (field position plus map offset), the anchor for
    /// drag panning in onMove.
    /// </summary>
    private Vector3 lastMove;
    /// <summary>
    /// Press position in field coordinates without the map offset; onUp measures against it to tell
    /// a click from a drag.
    /// </summary>
    private Vector3 lastDown;

    /// <summary>
    /// money, mana and HP change only through AddMoney, AddMana and AddHP, which also refresh their
    /// indicators.
    /// </summary>
    private int money;
    private int mana;
    private int HP;
    /// <summary>
    /// Denominator for the HP bar and for the life rate sent in endLevel.
    /// </summary>
    private int startHP;
    /// <summary>
    /// Both lists are reported to GameLoader.LevelEnd when the level ends or is aborted.
    /// </summary>
    private List<UserItem> usedItems;
    private List<int> usedTowers;

    /// <summary>
    /// When true, onWaveEnd starts the next wave on its own; SetLevel sets it true.
    /// </summary>
    private bool noneStop;
    /// <summary>
    /// Number of World.Execute calls per step: 1, 3 or 9, set by onChangePause.
    /// </summary>
    private int gameSpeed;

    //Игра
    private Tower selectedTower;
    /// <summary>
    /// Result of the last placement check in onMove; BuyTower refuses to build while it is false,
    /// unless both coordinates are 0.
    /// </summary>
    private bool canBuild;
    
    
    private Level level;
    private AudioSource audioSrc;

    //Экран игры
    //Игровое поле и объекты
    private PlayField field;
    private GameObject fieldObjects;
    /// <summary>
    /// Overlay of the zones where turrets cannot stand, shown only while a turret is being placed.
    /// </summary>
    private SpriteRenderer deadZonesSprite;

    //Панели
    private GameObject playPanel;
    public UpgradePanel upgradePanel;
    public MagicPanel magicPanel;
    public PlayControls controls;
    private TowersPanel towersPanel;
    private InventoryPanel inventoryPanel;

    private Text edMoney;
    private ProgressBar barWave;    
    private ProgressBar barMagica;    
    private ProgressBar barHP;    
    
    //Экран результата
    private LevelEnd levelEnd;

    /// <summary>
    /// Finds scene children by fixed paths and registers every callback. SetLevel uses the panels,
    /// the field and levelEnd set here, so this has to run first.
    /// </summary>
    public void Init()
    {
        game = GameObject.Find("Game").GetComponent<Game>();
        audioSrc = this.GetComponent<AudioSource>();
        field = transform.Find("WorldSpace/Field").GetComponent<PlayField>();
        deadZonesSprite = transform.Find("WorldSpace/Field/DeadZonesSprite").GetComponent<SpriteRenderer>();
        fieldObjects = transform.Find("WorldSpace/Field/Objects").gameObject;
        
        field.setOnMouseMove(onMove);
        field.setOnMouseDown(onDown);
        field.setOnMouseUp(onUp);
        field.setOnMouseExit(onExit);

        

        transform.Find("Components/PlayPanel/Buttons/btnInventory").GetComponent<ClickedItem>().SetOnClick(onInventory);
        transform.Find("Components/PlayPanel/Buttons/btnMagic").GetComponent<ClickedItem>().SetOnClick(onMagic);
        transform.Find("Components/PlayPanel/Buttons/btnBuild").GetComponent<ClickedItem>().SetOnClick(onBuild);

        edMoney = transform.Find("Components/PlayPanel/Indicators/edMoney").GetComponent<Text>();
        barWave = transform.Find("Components/PlayPanel/Indicators/barWave").GetComponent<ProgressBar>();
        barMagica = transform.Find("Components/PlayPanel/Indicators/barMagica").GetComponent<ProgressBar>();
        barHP = transform.Find("Components/PlayPanel/Indicators/barHP").GetComponent<ProgressBar>();
        barWave.Init();
        barMagica.Init();
        barHP.Init();

        controls = transform.Find("Components/PlayPanel/PlayControls").GetComponent<PlayControls>();        
        controls.Init();
        controls.setOnPause(onChangePause);
        controls.setOnStop(stopLvl);

        upgradePanel = transform.Find("Components/UpgradePanel").GetComponent<UpgradePanel>();        
        upgradePanel.Init();
        magicPanel = transform.Find("Components/MagicPanel").GetComponent<MagicPanel>();        
        magicPanel.Init();
        towersPanel = transform.Find("Components/TowersPanel").GetComponent<TowersPanel>();        
        towersPanel.Init();
        inventoryPanel = transform.Find("Components/InventoryPanel").GetComponent<InventoryPanel>();        
        inventoryPanel.Init();


        playPanel = transform.Find("Components/PlayPanel").gameObject;


        levelEnd = transform.Find("LvlEnd").GetComponent<LevelEnd>();
        levelEnd.Init(game);
        levelEnd.btnOK.SetOnClick(onEndOK);
        levelEnd.btnReplay.SetOnClick(onEndReplay);
        levelEnd.btnGetGold.SetOnClick(onGetBonusGold);
    }

    /// <summary>
    /// The banner calls Show only from its load event, so nothing appears until the ad has loaded.
    /// </summary>
    private void loadBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        banner = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);


        banner.OnAdLoaded += (object sender, EventArgs e) => {
            Debug.Log("banner.OnAdLoaded");
            banner.Show();
        };

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        banner.LoadAd(request);
    }
    
    private void Start()
    {

    }

    /// <summary>
    /// Escape peels off one layer per press: first a global message, then one panel or the
    /// selection. Only when nothing is left open does it ask to abort the level.
    /// </summary>
    private void Update()
    {
        //Play Game
        step();

        //Exit
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (game.HideAllMSG()) return;
            if (hideOne()) return;

            stopLvl();
        }
    }


    /// <summary>
    /// Value 0 stops every manager, and any other value resumes them. Values 1, 2 and 3 map to 1, 3
    /// and 9 Execute calls per step, so 3 runs the simulation nine times per tick. Other values
    /// leave the speed as it was, and with no world nothing happens.
    /// </summary>
    private void onChangePause(object value)
    {
        if (this.world == null) return;

        if ((int)value == 0)
        {
            this.world.EnemyMan.StopAll();
            this.world.FriendMan.StopAll();
            this.world.TowerMan.stopAll();
        }
        else
        {
            this.world.EnemyMan.PlayAll();
            this.world.FriendMan.PlayAll();
            this.world.TowerMan.playAll();
        }

        switch ((int)value)
        {
            case 1:
                gameSpeed = 1;
                break;
            case 2:
                gameSpeed = 3;
                break;
            case 3:
                gameSpeed = 9;
				break;
        }
    }


    /// <summary>
    /// Order matters here: the World and its event hooks exist before any wave runs, and the
    /// counters are zeroed before the Add calls fill them.
    /// </summary>
    public void SetLevel(Level lvl)
    {
        level = lvl;

        field.SetMap(level.Map);
        field.SetMapPos(0, 0);

        world = new World(fieldObjects);
        world.SetLevel(lvl, game.Player);
        // The hooks are set before the first wave starts, so every finish and kill from that wave
        // on reaches HP and money.
        world.EnemyMan.OnEnemyFinish = onEmenyFinish;
        world.EnemyMan.OnEnemyKill = onEmenyKill;
        world.EnemyMan.OmWaveEnd = onWaveEnd;
        world.FriendMan.OmWaveEnd = null;

        levelEnd.gameObject.SetActive(false);
        inventoryPanel.setItems(game.Player.GetBatleUseItems());
        inventoryPanel.gameObject.SetActive(false);
        
        gameSpeed = 1;
        noneStop = true;
        ctrlPressed = false;
        upgradePanel.Hide();
        magicPanel.Hide();
        towersPanel.Hide();
        inventoryPanel.Hide();

        //Создаем необходимые значения
        //Значения магии
        Tower tmpL;
        // Each probe tower is built only to read cost, damage, reload and radius for the panel;
        // its graphic is destroyed right after so it does not stay in the scene.
        tmpL = TowerManager.newTower(null, 101, 0, 0, world);
        magicPanel.itemFire.setProp(tmpL.GetCostMana(), tmpL.GetDamage(), tmpL.GetReload(), tmpL.GetRadius());
        GameObject.Destroy(tmpL.GetGraph());        
        tmpL = TowerManager.newTower(null, 102, 0, 0, world);
        magicPanel.itemIce.setProp(tmpL.GetCostMana(), tmpL.GetDamage(), tmpL.GetReload(), tmpL.GetRadius());
        GameObject.Destroy(tmpL.GetGraph());
        tmpL = TowerManager.newTower(null, 103, 0, 0, world);
        magicPanel.itemLightning.setProp(tmpL.GetCostMana(), tmpL.GetDamage(), tmpL.GetReload(), tmpL.GetRadius());
        GameObject.Destroy(tmpL.GetGraph());

        //Значения башен
        tmpL = TowerManager.newTower(null, 1, 0, 0, world);
        towersPanel.tower1.setProp(tmpL.GetCostMoney(), tmpL.GetDamage(), tmpL.GetReload(), tmpL.GetRadius());
        GameObject.Destroy(tmpL.GetGraph());
        tmpL = TowerManager.newTower(null, 2, 0, 0, world);
        towersPanel.tower2.setProp(tmpL.GetCostMoney(), tmpL.GetDamage(), tmpL.GetReload(), tmpL.GetRadius());
        GameObject.Destroy(tmpL.GetGraph());
        tmpL = TowerManager.newTower(null, 3, 0, 0, world);
        towersPanel.tower3.setProp(tmpL.GetCostMoney(), tmpL.GetDamage(), tmpL.GetReload(), tmpL.GetRadius());
        GameObject.Destroy(tmpL.GetGraph());
        tmpL = TowerManager.newTower(null, 4, 0, 0, world);
        towersPanel.tower4.setProp(tmpL.GetCostMoney(), tmpL.GetDamage(), tmpL.GetReload(), tmpL.GetRadius());
        GameObject.Destroy(tmpL.GetGraph());
        tmpL = TowerManager.newTower(null, 5, 0, 0, world);
        towersPanel.tower5.setProp(tmpL.GetCostMoney(), tmpL.GetDamage(), tmpL.GetReload(), tmpL.GetRadius());
        GameObject.Destroy(tmpL.GetGraph());
        magicPanel.itemFire.SetMouseClick(onFireMagic);
        magicPanel.itemIce.SetMouseClick(onIceMagic);
        magicPanel.itemLightning.SetMouseClick(onLightningMagic);
        towersPanel.tower1.SetMouseClick(onTower1);
        towersPanel.tower2.SetMouseClick(onTower2);
        towersPanel.tower3.SetMouseClick(onTower3);
        towersPanel.tower4.SetMouseClick(onTower4);
        towersPanel.tower5.SetMouseClick(onTower5);
        upgradePanel.btnSale.SetOnClick(onTowerSell);
        upgradePanel.btnUpgrade.SetOnClick(onTowerUpgrate);
        
        // Clearing the selection also hides the upgrade panel and the dead-zone overlay.
        setSelectTower(null);
        

        loadBanner();

        //Заполняем счетчики
        usedItems = new List<UserItem>();
        usedTowers = new List<int>();
        // MinValue lets the first step run at once and makes the first second check log straight
        // away.
        lastfps = DateTime.MinValue;
        lasttick = DateTime.MinValue;
        fps = 0;
        // The Add methods add to the current value, so these must be zero first; HP becomes 0 +
        // 1000 = 1000, within MAX_HP.
        money = 0;
        mana = 0;
        HP = 0;
        startHP = MAX_HP;
        AddMoney(level.BaseMoney);
        // AddMana caps this at the player's maximum mana.
        AddMana(game.Player.GetMana());
        AddHP(startHP);
        // setCurrentWave reads world.EnemyMan.Waves, so it can only run after the World exists.
        setCurrentWave(0);
        
        world.ShowArrows();
        
		//Start Play!
		controls.onPauseClick();
        // The first wave is started while the controls show pause, and StartLvl presses play
        // afterwards.
        onNextWave();
        StartLvl();
    }

	private void StartLvl() {
        controls.onPlayClick();
    }


    /// <summary>
    /// The managers are emptied and drawn once more before world is dropped. step and onChangePause
    /// return early while world is null.
    /// </summary>
    private void clearLevel()
    {
        world.EnemyMan.ClearAll();
        world.FriendMan.ClearAll();
        world.TowerMan.ClearAll();
        world.Display();
        world.ClearLevel();
        world = null;
        if (banner != null)
        {
            banner.Hide();
            banner.Destroy();
        }
    }
    
	/// <summary>
	/// Runs only when a World exists, its DrawMan is ready and 28 ms have passed since the last
	/// tick, so at most about 35 steps a second. At gameSpeed 3, each step runs three simulation
	/// passes before one draw.
	/// </summary>
	private void step()
	{
		if (world == null)
        {
			return;
        }

        if (!world.DrawMan.Ready())		
            return;

        if ((DateTime.Now - lasttick).TotalMilliseconds < 28)
			return;

		// Locking on world makes this step wait for any other code that holds the same lock.
		lock(world)
		{
			tick++;

            //Если не на паузе выполняем юниты
            if (!controls.getPause())
            {
                //Выполнить необходимое количество раз
                for (int i = 0; i < gameSpeed; i++)
                    world.Execute();
            }

			lasttick = DateTime.Now;
			// Only the seconds field is compared, so a new count starts whenever the clock second
			// changes.
			if (lasttick.Second != lastfps.Second)
			{
				lastfps = lasttick;
				Debug.Log("FPS-"+ fps);
				fps = 0;
			}
			fps++;

			// Display runs even while paused, so the field keeps being drawn.
			world.Display();
		}
	}

	public int GetGameSpeed()
    {
        return gameSpeed;
    }


    /// <summary>
    /// Pauses only when the game actually shows that help page. The return value lets callers chain
    /// help pages and decide whether to resume.
    /// </summary>
    public bool ShowHelp(int index)
    {
        if (game.ShowHelp(index))
        {
            controls.onPauseClick();
            return true;
        }
        return false;
    }

    private void stopLvl()
    {
        // A level whose result shows has ended already.
        if (levelEnd.gameObject.activeSelf) return;
        // Pausing and closing all panels and the selection come before the question. stopLevel
        // runs only if the player confirms.
        controls.onPauseClick();
        
        hideAll(null);
        game.ShowMessageYesNo(game.GetText("WANT_ABORT_STAGE"), stopLevel, null, game.GetText("ABORT"), game.GetText("CANCEL"));
    }

    /// <summary>
    /// An aborted level reports zero money, zero wave rate and zero life rate, but the current
    /// mana. The result goes through the same result screen as a normal end. The finally block
    /// calls EndWait even if the report throws.
    /// </summary>
    private void stopLevel()
    {
        game.BeginWait("levelEnd", () =>
        {
            try
            {
                onResponceLevelEnd(GameLoader.LevelEnd(level, 0, mana, 0, 0, usedTowers, usedItems));
            }
            finally
            {
                game.EndWait("levelEnd");
            }
        });
    }


    #region Events
    /// <summary>
    /// Works only while the primary button is held. With no selection it pans the map; while a
    /// tower is being placed (NoBuild), the tower's graphic follows the pointer.
    /// </summary>
    private void onMove()
    {
        //ChangeCamera
        if (!Input.GetMouseButton(0)) return;
        if (selectedTower == null)
        {
            Vector3 mpt = field.GetMousePos();
            mpt.x = mpt.x + field.GetMapPosX();
            mpt.y = mpt.y + field.GetMapPosY();

            // New map offset is the current offset minus the drag delta in map coordinates. The
            // pan is applied only when the pointer moved.
            var dx = field.GetMapPosX() - (lastMove.x - mpt.x);
            var dy = field.GetMapPosY() - (lastMove.y - mpt.y);
            if (mpt != lastMove)
            {
                if (field.SetMapPos(dx, dy))
                {
                    upgradePanel.Hide();
                }
            }

            lastMove = mpt;
            return;
        }
        
        //Если башня создается
        if (selectedTower.State == TowerState.NoBuild) 
        {
            Vector3 v = field.GetMousePos();

            // Swaps x and y, using z as a temporary, then clears z; e.g. pointer (10, 50) becomes
            // local (50, 10).
            v.z = v.x;
            v.x = v.y;
            v.y = v.z;
            v.z = 0;

            // Snaps to the grid, e.g. (53, 18) becomes (48, 16).
            v.x -= v.x % DIVIDER;
            v.y -= v.y % DIVIDER;
            if (selectedTower is Turret)
            {
                // Turrets are moved back 64 units on both axes after snapping.
                v.x -= 64;
                v.y -= 64;
            }

            GameObject go = selectedTower.GetGraph();
            GameObject goRange = selectedTower.GetRange();

            //Создаем спрайт
            if (!go.activeSelf)
            {
                go.SetActive(true);
                go.transform.parent = world.Field.transform;
                go.transform.localScale = new Vector3(100, 100, 0);
                go.transform.localPosition = new Vector3(-1000, -1000, 0);
            }

            //Перемещаем
            go.transform.localPosition = v;
            if (selectedTower is Turret)
            {                
                // The footprint is one sprite square whose corner is the swapped position minus
                // half a sprite. DeadZones decides whether that square can be built on.
                Point pt = new Point((int)go.transform.localPosition.y - Tower.SPRITE_SIZE / 2, (int)go.transform.localPosition.x - Tower.SPRITE_SIZE / 2);
                canBuild = world.DeadZones.CanBuild(pt, new Point(pt.x + Tower.SPRITE_SIZE, pt.y + Tower.SPRITE_SIZE));
                deadZonesSprite.gameObject.SetActive(true);
            }
            else
                canBuild = true;
            // The range circle shows only when the spot is allowed, which gives the player the
            // signal.
            goRange.SetActive(canBuild);
            
        }
    }

    private void onUp()
    {
        //Радиус для определения, что это клик
        Vector3 v = field.GetMousePos();
        // A release less than 8 units from the press counts as a click, not a drag.
        bool isClick = MyMath.distPoints(v.x, v.y, lastDown.x, lastDown.y) < 8;

        v.x -= v.x % DIVIDER;
        v.y -= v.y % DIVIDER;


        if ((selectedTower != null) && (selectedTower.State == TowerState.NoBuild))
        {
            // Releasing after a drag places any type. Releasing after a click places only
            // non-turrets, so a tap leaves a turret still in hand. The graphic's y and x are
            // passed as aX and aY, undoing the swap made in onMove.
            if ((!isClick) || (!(selectedTower is Turret)))
            {
                //Строим башню
                BuyTower(
                    selectedTower.GetTypeID(),
                    (int)selectedTower.GetGraph().transform.localPosition.y,
                    (int)selectedTower.GetGraph().transform.localPosition.x,
                    selectedTower.GetCostMoney(),
                    selectedTower.GetCostMana(),
                    0);

                //Если обьект не развести то продолжаем обработку

                if (selectedTower != null)
                    setSelectTower(null);
            }
        }
        else
        {
            // A click on one of the panels clears the selection. Anywhere else, it selects the
            // tower at the snapped spot; getTower's result, possibly null, becomes the new
            // selection.
            if (isClick)
            {
                //Проверяем, не на какой из актиынных панелей находится кнопка
                GameObject objectOnMouse = getObjecOnMouse();
                if (objectOnMouse == playPanel
                    || objectOnMouse == upgradePanel.gameObject
                    || objectOnMouse == towersPanel.gameObject
                    || objectOnMouse == magicPanel.gameObject
                    || objectOnMouse == inventoryPanel.gameObject)
                {
                    setSelectTower(null);
                    return;
                }

                //Выбрать башню в текущей позиции
                setSelectTower(world.TowerMan.getTower((int)v.x, (int)v.y));
            }
        }
    }

    /// <summary>
    /// lastDown keeps the raw field position for click detection. lastMove adds the map offset so
    /// panning works in map coordinates.
    /// </summary>
    private void onDown()
    {
        
        Vector3 v = field.GetMousePos();
        lastDown = v;
        v.x = v.x + field.GetMapPosX();
        v.y = v.y + field.GetMapPosY();
        lastMove = v;
    }

    /// <summary>
    /// Leaving the field cancels only a placement in progress; a built tower stays selected.
    /// </summary>
    void onExit()
    {
        if ((selectedTower != null) && (selectedTower.State == TowerState.NoBuild))
        {
            setSelectTower(null);
        }
    }

    #endregion

    /// <summary>
    /// A physics ray from the main camera through the pointer; panels are found only if they carry
    /// colliders. Returns null on no hit.
    /// </summary>
    private GameObject getObjecOnMouse()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out hit))
        {
            return hit.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// The old selection first loses its range. If it was never built, its graphic is detached and
    /// destroyed, and any exception there is swallowed. The new selection then sets the overlay,
    /// the help page and, for a built tower, the upgrade panel.
    /// </summary>
    private void setSelectTower(Tower aTower)
    {
        if (selectedTower != null)
        {
            selectedTower.DrawRange = false;

            //Удаляем в случае создания башни
            if (selectedTower.State == TowerState.NoBuild)
            {
                try
                {
                    selectedTower.GetGraph().transform.parent = null;
                    selectedTower.GetGraph().SetActive(false);
                    GameObject.Destroy(selectedTower.GetGraph());
                    selectedTower = null;
                }
                catch
                {
                }
            }
        }

        selectedTower = aTower;

        if (selectedTower == null)
        {
            upgradePanel.Hide();
            deadZonesSprite.gameObject.SetActive(false);
        }
        else if (selectedTower.State == TowerState.NoBuild)
        {
            if (selectedTower is Turret)
            {
                deadZonesSprite.sprite = world.DeadZones.GetSprite();
                deadZonesSprite.gameObject.SetActive(true);
            }
            else
                deadZonesSprite.gameObject.SetActive(false);

            if (selectedTower is Turret)
                ShowHelp(6);
            else
            {
                // Non-turret placements resume play before help 0 is requested.
                controls.onPlayClick();
                ShowHelp(0);
            }
        }
        else
        {
            deadZonesSprite.gameObject.SetActive(false);
            selectedTower.DrawRange = true;
            hideAll(upgradePanel.gameObject, false);
            // The panel position comes from the tower's field position times zoom, offset by 480
            // and 300 and by the map offset; e.g. Pos (100, 50), zoom 2, offset 0 gives (-280,
            // 200).
            upgradePanel.Show(
                selectedTower.Pos.x * field.Zoom - 480 + field.GetMapPosX(),
                300 - selectedTower.Pos.y * field.Zoom - field.GetMapPosY());
            // -1 tells the panel the tower is at its max level and has no upgrade.
            int cost = -1;
			if (selectedTower.GetLevel() < selectedTower.GetMaxLevel())
				cost = selectedTower.GetCostUpgrade();

			upgradePanel.setProp(
				selectedTower.GetSalePrise(),
				cost,
				selectedTower.GetDamage(), 
				selectedTower.GetRadius(), 
				selectedTower.GetReload(), 
				selectedTower.GetDamageUp(), 
				selectedTower.GetRadiusUp(), 
				selectedTower.GetReloadUp());
			ShowHelp(8);
        }
    }




    #region Towers
    /// <summary>
    /// Both money and mana must cover the cost; on success both are deducted and the type is
    /// recorded. Help 7 comes first; if it does not show, magic asks for 12, and a tower asks for 0
    /// and resumes play when that shows. When funds are short, only mana purchases ask for help 60.
    /// </summary>
    public void BuyTower(int aType, int aX, int aY, int aMoney, int aMana, int aPower)
    {
        if (!canBuild && !(aX == 0 && aY == 0))
            return;

        if ((money >= aMoney) && (mana >= aMana))
        {
            world.TowerMan.buyTower(aType, aX, aY);
            AddMoney(-aMoney);
            AddMana(-aMana);
            usedTowers.Add(aType);
            playSound("gui/sound/click");
            if (!ctrlPressed)
                setSelectTower(null);

            if (!ShowHelp(7))
                if (aMana > 0)
                    ShowHelp(12);
                else 
                    if (ShowHelp(0))
                        controls.onPlayClick();
            
        }
        else
            if (aMana > 0)
                ShowHelp(60);
    }

    /// <summary>
    /// Upgrade returns the amount that is deducted. Selecting the same tower again refreshes the
    /// panel with its new stats.
    /// </summary>
    private void onTowerUpgrate()
    {
        //Если для улучшения хватает
        int cost = selectedTower.GetCostUpgrade();
        if (money >= cost)
        {
            AddMoney(-selectedTower.Upgrade());
            setSelectTower(selectedTower);
            if (ShowHelp(9))
                hideAll();
            playSound("gui/sound/coins");
        }
    }
	#endregion


	#region Save/Load
    /// <summary>
    /// hideOne closes at most one thing per call and returns false once nothing is left, so the
    /// loop ends with everything closed except noHide.
    /// </summary>
    private void hideAll(GameObject noHide = null, bool cancelTower = true)
    {
        while(hideOne(noHide, cancelTower)){}
    }


    /// <summary>
    /// Closes in a fixed order: towers, magic, upgrade, inventory, then the selection. noHide is
    /// skipped, and cancelTower false keeps the selection.
    /// </summary>
    private bool hideOne(GameObject noHide = null, bool cancelTower = true)
    {
        if (towersPanel.gameObject.activeSelf && towersPanel.gameObject != noHide)
        {
            towersPanel.Hide();
            return true;
        }

        if (magicPanel.gameObject.activeSelf && magicPanel.gameObject != noHide)
        {
            magicPanel.Hide();
            return true;
        }

        if (upgradePanel.gameObject.activeSelf && upgradePanel.gameObject != noHide)
        {
            upgradePanel.Hide();
            return true;
        }
        
        if (inventoryPanel.gameObject.activeSelf && inventoryPanel.gameObject != noHide)
        {
            inventoryPanel.Hide();
            return true;
        }

        if (cancelTower && selectedTower != null)
        {
            setSelectTower(null);
            return true;
        }

        return false;

    }

    /// <summary>
    /// The refund from sellTower goes to money only after the player confirms.
    /// </summary>
    private void onTowerSell()
    {
        game.ShowMessageYesNo(string.Format(game.GetText("WANT_SELL_TOWER"), selectedTower.GetSalePrise().ToString()),
            () =>
            {
                AddMoney(world.TowerMan.sellTower(selectedTower));
                playSound("gui/sound/coins");
                setSelectTower(null);
            }, null, game.GetText("SELL"), game.GetText("CANCEL"));
    }

    private void onTowerCancel()
    {
        setSelectTower(null);
    }

    /// <summary>
    /// The new tower starts at the screen pointer position and becomes the selection. Panels close
    /// with cancelTower false, so this selection survives.
    /// </summary>
    private void onTower(int towerType)
    {
        Vector3 v = Input.mousePosition;
        setSelectTower(TowerManager.newTower(null, towerType, (int)v.x, (int)v.y, world));
		hideAll(null, false);
    }

    /// <summary>
    /// Types 1 to 5 are towers and 101 to 103 are magic, the same ids SetLevel reads stats for.
    /// </summary>
    private void onTower1() {
        onTower(1);
    }

    private void onTower2() {
        onTower(2);
    }

    private void onTower3() {
        onTower(3);
    }

    private void onTower4() {
        onTower(4);
    }

    private void onTower5() {
        onTower(5);
    }

    private void onFireMagic()
    {
        onTower(101);
    }

    private void onIceMagic() {
        onTower(102);
    }

    private void onLightningMagic() {
        onTower(103);
    }

    /// <summary>
    /// Toggles the panel and enables entries by current money. hideAll then closes every other
    /// panel and also drops any selection.
    /// </summary>
    private void onBuild()
    {
        if (towersPanel.gameObject.activeSelf)
        {
            towersPanel.Hide();
        }
        else
        {
            towersPanel.Show();
            ShowHelp(5); //Помощь башни
        }
        towersPanel.UpdateEnable(money);
        hideAll(towersPanel.gameObject);
    }
    
    private void onMagic()
    {
        
        if (magicPanel.gameObject.activeSelf)
        {
            magicPanel.Hide();
        }
        else
        {
            magicPanel.Show();
            ShowHelp(11); 
        }
        // The magic panel enables its entries by current mana, not money.
        magicPanel.UpdateEnable(mana);
        hideAll(magicPanel.gameObject);
        
    }

    private void onInventory()
    {
        if (inventoryPanel.gameObject.activeSelf)
        {
            inventoryPanel.Hide();
        }
        else
        {
            inventoryPanel.Show();
            inventoryPanel.buildList(0);
        }
        hideAll(inventoryPanel.gameObject);
    }
    #endregion

    #region Wawes Processed
    /// <summary>
    /// The bar shows the wave index plus one, e.g. index 0 shows as wave 1 of N. From index 5 on,
    /// help 10 is requested.
    /// </summary>
    private void onNextWave()
    {        
        world.EnemyMan.RunNextWave();
        setCurrentWave(world.EnemyMan.CurrentWave + 1);

        if (world.EnemyMan.CurrentWave >= 5)
        {
            ShowHelp(10);
        }
    }
    #endregion

    #region LevelEnd
    /// <summary>
    /// The World is torn down before LevelStart refreshes level by reference and the game returns
    /// to play with it.
    /// </summary>
    private void onEndReplay()
    {
        game.BeginWait("levelReplay", () =>
        {
            try
            {
                clearLevel();
                GameLoader.LevelStart(ref level);
                game.GotoPlay(level);
            }
            finally
            {
                game.EndWait("levelReplay");
            }
        });
    }

    private void onEndOK()
    {
        clearLevel();
        game.GotoCamp();

        // Help 20 if the first star is not shown, otherwise 30.
        bool isHelp = (!levelEnd.star1.activeSelf) ?
            ShowHelp(20) : //Help попробуй еше раз
            ShowHelp(30); //Help переходи к следующему заданию
        // Asks for a rating only on level ID 3 or higher, when the app is not yet rated, no help
        // page came up and HP is still at its starting value.
        if ((level.ID >= 3) && (!game.Player.IsRateApp()) && (!isHelp && (HP == startHP)))
        {
            game.ShowMessageYesNo(game.GetText("WANT_RATEAPP"), GameLoader.RateApp, null, game.GetText("RATEAPP"), game.GetText("LATER"));
        }
        
    }

    private void onGetBonusGold()
    {
        clearLevel();
        game.GotoCamp();
        bool isHelp = (!levelEnd.star1.activeSelf) ?
            ShowHelp(20) : //Help попробуй еше раз
            ShowHelp(30); //Help переходи к следующему заданию

        int gold = 0;
        // Reads the gold that onResponceLevelEnd wrote to the screen; text that does not parse
        // leaves 0.
        int.TryParse(levelEnd.transform.Find("edGold").GetComponent<Text>().text, out gold);
        game.ShowVideoADS(gold);
    }
    #endregion

    #region Processed units

    private void setCurrentWave(int aWaveNum) { 
        barWave.setValue(aWaveNum, world.EnemyMan.Waves.Count);
	}

    #endregion




    /// <summary>
    /// Each use adds a separate entry with count 1, so repeated items appear more than once.
    /// </summary>
    public void UseItem(Item item)
    {
        usedItems.Add(new UserItem(item.GetTypeID(), 1));
    }


    /// <summary>
    /// No lower bound; negative values spend.
    /// </summary>
    public void AddMoney(int value)
    {
		money += value;
        edMoney.text = money.ToString();
    }

    public void AddMana(int value)
    {
        // Capped above at the player's maximum but not below; e.g. 90 + 30 with max 100 gives 100.
        mana = Math.Min(mana + value, game.Player.GetMaxMana());
        barMagica.setValue(mana, -game.Player.GetMaxMana());
    }

    public void AddHP(int value)
    {
        
        // Capped at MAX_HP. At 0 or below it pauses and ends the level; e.g. 1000 HP minus an
        // enemy with 1200 life gives -200 and ends.
        HP = Math.Min(value + HP, MAX_HP);
        barHP.setValue(HP, startHP);
        if (HP <= 0)
        {
            controls.onPauseClick();
            endLevel();
        }
    }

    /// <summary>
    /// The single unit is wrapped in its own wave on FriendMan and started at once.
    /// </summary>
    public void AddMercenary(int aType)
    {
        Wave wave = new Wave(world.FriendMan);
        Unit unit = Unit.CreateUnit(world.FriendMan, 20, aType, 1);
        wave.addEnemy(unit);
        world.FriendMan.AddWave(wave);
        world.FriendMan.RunNextWave();
    }





    #region Events
    private void onEmenyFinish(object aEenemy)
    {        
        // A finishing enemy costs HP equal to its remaining life.
        AddHP((int)((Enemy)aEenemy).Life * -1);
        playSound("gui/sound/toom");
    }

    private void onEmenyKill(object aEenemy)
    {
        AddMoney(((Enemy)aEenemy).GetCost());
    }

    private void onWaveEnd()
    {
        // Only on the last wave index (9 of 10 waves) can the level end, and only once every wave
        // is dead. Earlier waves chain on while noneStop holds.
        if (world.EnemyMan.CurrentWave == world.EnemyMan.Waves.Count - 1)
        {
            if (world.EnemyMan.AllWavesDead())
                endLevel();
        }
        else 
        {
            if (noneStop)
            {
                onNextWave();
            }
        }
    }
    #endregion


    #region Level End

    private void endLevel()
    {
        hideAll();

        //Отправляем на сервер результат
        double rate = (double)(world.EnemyMan.CurrentWave + 1) / world.EnemyMan.Waves.Count;
        // Integer math before the conversion: 333 HP of 1000 gives 33. A negative HP is forced to
        // 0 below.
        double rateLife = HP * 100 / startHP; //Результат по ХП в текущем случае не нужен
		if (HP <= 0)
			rateLife = 0;
		onResponceLevelEnd(GameLoader.LevelEnd(level, money, mana, rate, rateLife, usedTowers, usedItems));
    }
    
    /// <summary>
    /// Fills the result screen from the server data and the local money and HP. The dropped item
    /// shows only for an ID above 0. A positive rate offers bonus gold; otherwise it offers replay.
    /// </summary>
    private void onResponceLevelEnd(LevelEndData data)
    {
        level.BestStars = data.bestStars;

        //Отображаем на панели
        levelEnd.transform.Find("edMoney").GetComponent<Text>().text = money.ToString();
       
        levelEnd.transform.Find("edLife").GetComponent<Text>().text = HP.ToString();

        //Отображаем награды
        levelEnd.transform.Find("edRuby").GetComponent<Text>().text = data.ruby.ToString();
        levelEnd.transform.Find("edGold").GetComponent<Text>().text = data.gold.ToString();
        levelEnd.transform.Find("edExp").GetComponent<Text>().text = data.exp.ToString();
        


        //Отображаем выпавший предмет
        StorageItem itemInfo = levelEnd.transform.Find("Item").GetComponent<StorageItem>();
        itemInfo.Init();
        itemInfo.gameObject.SetActive(data.priceItem.ItemID > 0);
        if (itemInfo.gameObject.activeSelf)
        {
            Item item = game.CreateItemByTypeID(data.priceItem.ItemID, data.priceItem.Count);
            if (item != null)
            {
                itemInfo.setProp(item.GetName(), item, item.GetCount(), item.GetDetails());
            }
        }

        //Если уровень увеличился
        if (data.isLVLup)
            game.ShowLvlUp();

        levelEnd.btnGetGold.gameObject.SetActive(false);
        levelEnd.btnReplay.gameObject.SetActive(false);
        levelEnd.gameObject.SetActive(true);

        if (data.rate > 0)
        {            
            playSound("gui/sound/win");
            levelEnd.btnGetGold.gameObject.SetActive(true);
        }
        else
        {
            playSound("gui/sound/fail");
            levelEnd.btnReplay.gameObject.SetActive(true);
        }
        
        levelEnd.setStarCount(data.stars);
    }

    #endregion


    #region Sound

    /// <summary>
    /// Loads the clip on each call and replaces whatever is playing. A clip that fails to load
    /// plays nothing.
    /// </summary>
    private void playSound(string sound)
    {
        AudioClip audioClip = GameLoader.LoadAudio(sound);
        if (audioClip != null)
        {
            audioSrc.clip = audioClip;
            audioSrc.Play();
        }
    }
    #endregion
}



/// <summary>
/// Shows levels six at a time in fixed slots, with paging buttons.
/// </summary>
public class SelectLevel : MonoBehaviour
{
    private Level selectedLevel;
    private int page;
    private const int max_levels = 6;
    private Game game;

    private void Start()
    {
    }

    private void Update()
    {

    }

    public void Init()
    {
        game = GameObject.Find("Game").GetComponent<Game>();
        page = 0;
        transform.Find("stages/btnLeft").GetComponent<ClickedItem>().SetOnClick(onLeft);
        transform.Find("stages/btnRight").GetComponent<ClickedItem>().SetOnClick(onRight);

        for(int i=0; i<max_levels; i++)
           getItem(i + 1).Init();
    }
    

    public void buildList(int aPage)
    {
        int startInd;
        int length = game.LevelCount();
        // The last page is (length-1)/6 in integer math, e.g. 13 levels give pages 0 to 2. A
        // request past it does nothing.
        if (aPage > Mathf.Floor((length - 1) / max_levels))
            return;

        // Every slot, 1 to max_levels, is hidden first, so a shorter page keeps none of the last one.
        for (int i = 1; i <= max_levels; i++)
            getItem(i).gameObject.SetActive(false);
        
        page = aPage;
        int from = aPage*max_levels;
        int to = Math.Min(from + max_levels, length);

        for (int i=from; i < to; i++)
        {            
            startInd = i - from;
            StageItem item=getItem(startInd + 1);
            item.setLevel(game.GetLevel(i));
            // The first level is always open; each later one opens once the previous level has a
            // best star count above zero.
            if (i == 0)
                item.setActive(true);
            else
                item.setActive(game.GetLevel(i - 1).BestStars > 0);
        }
    }

    /// <summary>
    /// Maps slot numbers 1 to 6 to fixed children; any other number gives null.
    /// </summary>
    private StageItem getItem(int ind)
    {
        switch (ind)
        {
            case 1:
                return transform.Find("stages/Item1").GetComponent<StageItem>();
            case 2:
                return transform.Find("stages/Item2").GetComponent<StageItem>();
            case 3:
                return transform.Find("stages/Item3").GetComponent<StageItem>();
            case 4:
                return transform.Find("stages/Item4").GetComponent<StageItem>();
            case 5:
                return transform.Find("stages/Item5").GetComponent<StageItem>();
            case 6:
                return transform.Find("stages/Item6").GetComponent<StageItem>();
        }
        return null;
    }

    #region Events
    private void onLeft()
    {
        if (page > 0)
            buildList(page - 1);
    }

    private void onRight()
    {
        // buildList makes the final range check; e.g. with 12 levels, page 1 may ask for page 2
        // here, and buildList returns because its last page is 1.
        if (page < Mathf.Floor(game.LevelCount() / max_levels))
            buildList(page + 1);
    }

    #endregion
}
