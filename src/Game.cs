/*
 * Central screen controller for a Unity scene. On the first Update it creates the player and
 * translator, looks up every form and message panel by scene path and hides them. Under a keyed
 * wait overlay it then loads settings, levels, shop items, skills and achievements, and after a
 * one-second delay opens the camp screen. The Goto methods switch screens by deactivating every
 * form and activating one along with the shared panels. The NeedRefresh flag, set on load and when
 * a battle starts, makes the next GotoCamp reload player info first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    public const int Width = 960;
    public const int Height = 600;
    public const string VERSION = "1.0.11";
    private List<Level> levels;
    /// <summary>
    /// Set false in Awake and true on the first Update, so LoadAll runs exactly once, after every
    /// object's Awake has run.
    /// </summary>
    private bool isLoaded;
    public Player Player;
    /// <summary>
    /// When true, the next GotoCamp refreshes player data before showing the camp; each Goto method
    /// clears it.
    /// </summary>
    public bool NeedRefresh;
    private Play frmPlay;
    private ResPanel resPanel;
    private AudioSource backgroundMusic;

    private MainPages mainPages;
    private Sience frmSience;
    private SelectLevel frmSelectStage;
    private Storage frmStorage;
    private Shop frmShop;
    private Camp frmCamp;
    private WaitLoader waitLoader;
    /// <summary>
    /// Key of the current owner of the wait overlay; EndWait only hides the overlay for this key or
    /// the forced "---" key.
    /// </summary>
    private string waitKey;

    private GameObject msg2;
    private GameObject msg1;
    private GameObject msg1Big;
    private GameObject msgItem;
    private GameObject msgLanguage;
    private MSGHelp msgHelp;
    /// <summary>
    /// Highest index ShowHelp has been called with; only ShowHelp writes it.
    /// </summary>
    private int helpIndex;

    private Translator translator;

    private void Start()
    {

    }

    void Update()
    {
        if (!isLoaded)
        {
            isLoaded = true;
            LoadAll();
        }

        // Escape is ignored while the battle form is active. Otherwise, if any dialog was open it
        // is closed, and only when none was open does the exit confirmation appear.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Play battle = GetCurrentBatle();
            if (battle == null)
            {
                if (!HideAllMSG())
                {
                    ShowMessageYesNo(GetText("WANT_EXIT"), Application.Quit, null, GetText("EXIT"), GetText("CANCEL"));
                }
            }
        }
    }

    private void Awake()
    {
        isLoaded = false;
    }

    public void LoadAll()
    {
        // This catch covers only the synchronous lookups below. The delegate passed to BeginWait
        // runs later inside a coroutine, so its exceptions are not caught here.
        try
        {
            Player = new Player();
            Player.RefreshInfo();
            translator = new Translator();
            levels = new List<Level>();
            // Every Find path must exist in the scene; a missing object makes GetComponent throw,
            // and the error ends up in OnError.
            waitLoader = GameObject.Find("Game/Messages/WaitLoader").GetComponent<WaitLoader>();
            waitLoader.gameObject.SetActive(true);
            mainPages = transform.Find("Canvas/background/MainPages").GetComponent<MainPages>();
            resPanel = transform.Find("Canvas/background/ResPanel").GetComponent<ResPanel>();
            frmSelectStage = transform.Find("Canvas/frmSelectLevel").GetComponent<SelectLevel>();
            frmSience = transform.Find("Canvas/frmSience").GetComponent<Sience>();
            frmStorage = transform.Find("Canvas/frmStorage").GetComponent<Storage>();
            frmShop = transform.Find("Canvas/frmShop").GetComponent<Shop>();
            frmCamp = transform.Find("Canvas/frmCamp").GetComponent<Camp>();
            frmPlay = transform.Find("Canvas/frmPlay").GetComponent<Play>();
            transform.Find("Canvas/background").gameObject.SetActive(true);
            backgroundMusic = transform.Find("Canvas/background").GetComponent<AudioSource>();

            msg1 = GameObject.Find("Game/Messages/MSG1");
            msg2 = GameObject.Find("Game/Messages/MSG2");
            msg1Big = GameObject.Find("Game/Messages/MSG1Big");
            msgItem = GameObject.Find("Game/Messages/MSGItem");
            msgHelp = GameObject.Find("Game/Messages/MSGHelp").GetComponent<MSGHelp>();
            msgLanguage = GameObject.Find("Game/Messages/MSGLanguage");

            // Everything is hidden so that only the wait overlay is visible until loading
            // finishes.
            allFormsActive(false);
            mainPages.gameObject.SetActive(false);
            resPanel.gameObject.SetActive(false);
            HideAllMSG();

            BeginWait("loadAll", delegate ()
            {
                try
                {
                    // ApplySettings runs first because it reloads the translator and initialises
                    // every form before the forms are filled with data.
                    ApplySettings(Player.GetSettings());
                    levels = GameLoader.LoadLevelList();
                    // Passed by ref so the loader can work on the list it was given.
                    GameLoader.LoadMiniMaps(ref levels);
                    frmShop.FillItems(GameLoader.LoadShopItems(this));
                    frmSience.FillItems(GameLoader.LoadSkills(this));
                    frmCamp.FillItems(GameLoader.LoadAchives(this));
                }
                finally
                {
                    StartCoroutine(_wait(1f, delegate ()
                    {
                        NeedRefresh = true;
                        GotoCamp();
                        // A player with zero absolute experience is treated as new and shown the
                        // first help page.
                        if (Player.GetExperienceAbsolute() == 0)
                        {
                            BeginHelp();
                        }
                        EndWait("loadAll");
                    }));
                }
            });
        }
        catch (System.Exception e) { OnError("loadAll:" + e.Message); }
    }

    /// <summary>
    /// Called from ApplySettings, so changing settings re-initialises every form and the help
    /// panel.
    /// </summary>
    void InitAll()
    {
        mainPages.Init();
        resPanel.Init();

        frmSelectStage.Init();
        frmSience.Init();
        frmStorage.Init();
        frmShop.Init();
        frmCamp.Init();
        frmPlay.Init();

        msgHelp.Init();
    }

    /// <summary>
    /// Reports whether any dialog was visible before hiding them all, which the Escape handler uses
    /// to decide between closing dialogs and asking to exit.
    /// </summary>
    public bool HideAllMSG()
    {
        bool result = (msg1.activeSelf) || (msg2.activeSelf) || (msg1Big.activeSelf) ||
            (msgItem.activeSelf) || (msgHelp.gameObject.activeSelf) || (msgLanguage.activeSelf);
        msg1.SetActive(false);
        msg2.SetActive(false);
        msg1Big.SetActive(false);
        msgItem.SetActive(false);
        msgHelp.gameObject.SetActive(false);
        msgLanguage.SetActive(false);

        return (result);
    }

    public void ApplySettings(UserSettings settings)
    {
        // A nonzero Sound value mutes all audio through the global listener; zero restores full
        // volume.
        if (settings.Sound != 0)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
        translator.Reload((Lang)settings.Lang);
        InitAll();
        frmCamp.SetParams(Player.GetLvl(), Player.GetRate(), settings);
    }

    public string GetText(string key)
    {
        return translator.GetText(key);
    }

    private void allFormsActive(bool value)
    {
        frmSelectStage.gameObject.SetActive(value);
        frmSience.gameObject.SetActive(value);
        frmStorage.gameObject.SetActive(value);
        frmShop.gameObject.SetActive(value);
        frmCamp.gameObject.SetActive(value);
        frmPlay.gameObject.SetActive(value);
    }

    /// <summary>
    /// Returns false without doing anything when the resource panel has not been looked up yet,
    /// that is, before LoadAll has run.
    /// </summary>
    public bool SetResTimer(int manaUpd, int manaPer)
    {
        if (resPanel != null)
        {
            resPanel.setTimer(manaUpd, manaPer);
            return (true);
        }
        return (false);
    }

    public void ShowVideoADS(int gold)
    {
        resPanel.ShowVideoAds(gold);
    }

    /// <summary>
    /// Always forces the wait overlay closed with the "---" key; an empty message is not logged.
    /// </summary>
    public void OnError(string msg)
    {
        EndWait("---");
        if (msg == string.Empty)
            return;
        OutputError(msg);
    }

    void OutputError(string msg)
    {
        Debug.Log("OutputError: " + msg + "\n");
    }

    /// <summary>
    /// Resets the help panel's last-shown index to 0 before showing page 1. The camp form is told
    /// the language changed only when the help panel reports that the page was shown.
    /// </summary>
    public void BeginHelp()
    {
        msgHelp.SetLastHelp(0);
        if (ShowHelp(1))
            frmCamp.OnLanguageChange();
    }

    /// <summary>
    /// The return value comes from the help panel, not from the comparison with helpIndex.
    /// </summary>
    public bool ShowHelp(int index)
    {
        bool result = index > helpIndex;
        if (result)
            helpIndex = index;
        return (msgHelp.ShowHelp(index));
    }

    /// <summary>
    /// With time 0 the coroutine waits until the overlay is active. BeginWait activates it
    /// beforehand, so this only defers the callback to a later coroutine step. Any other time is a
    /// plain delay in seconds.
    /// </summary>
    IEnumerator _wait(float time, System.Action callback)
    {
        if (time == 0)
        {
            yield return new WaitWhile(() => !waitLoader.gameObject.activeSelf);
        }
        else
        {
            yield return new WaitForSeconds(time);
        }
        callback();
    }
    public void BeginWait(string key, System.Action callback)
    {
        waitLoader.gameObject.SetActive(true);
        waitKey = key;
        StartCoroutine(_wait(0, callback));
    }

    /// <summary>
    /// Nested waits do not stack. For example, BeginWait("loadAll") followed by EndWait("other")
    /// leaves the overlay shown. A later BeginWait replaces waitKey, so the earlier key can no
    /// longer close it.
    /// </summary>
    public void EndWait(string key = "")
    {
        if (waitLoader.gameObject.activeSelf)
            if (key == waitKey || key == "---")
            {
                waitLoader.gameObject.SetActive(false);
                waitKey = string.Empty;
            }
    }

    public int LevelCount()
    {
        return levels.Count;
    }

    /// <summary>
    /// Every LevelID in the list must match a loaded level. Find returns null otherwise, and
    /// setting BestStars on it throws.
    /// </summary>
    public void SetLevelStars(List<UserLevel> list)
    {
        foreach (UserLevel ul in list)
        {
            levels.Find(x => x.ID == ul.LevelID).BestStars = ul.Stars;
        }
    }

    /// <summary>
    /// The index must be in 0..LevelCount()-1; it is a list index, not a level ID.
    /// </summary>
    public Level GetLevel(int index)
    {
        return (levels[index]);
    }

    /// <summary>
    /// The battle counts as current only while the play form is active.
    /// </summary>
    public Play GetCurrentBatle()
    {
        if (frmPlay.gameObject.activeSelf)
            return frmPlay;
        return null;
    }

    public void RefreshInfo()
    {
        Player.RefreshInfo();
        onRefreshInfo();
    }

    /// <summary>
    /// Errors are routed to OnError, which also closes the wait overlay, instead of propagating.
    /// </summary>
    private void onRefreshInfo()
    {
        try
        {
            frmCamp.SetParams(Player.GetLvl(), Player.GetRate(), Player.GetSettings());
            resPanel.SetParams(Player.GetLvl(), Player.GetExperience(), Player.GetMaxExperience(),
                Player.GetRuby(), Player.GetGold(), Player.GetMana(), Player.GetMaxMana());
        }
        catch (System.Exception e) { OnError("onRefreshInfo:" + e.Message); }
    }

    /// <summary>
    /// Builds an item from the shop template with the same type ID. A positive count yields prices
    /// of 0 (for example, count 3 gives an item with 3 units and no price). A count of 0 or less
    /// copies the template's gold and ruby prices. Returns null for an unknown type.
    /// </summary>
    public Item CreateItemByTypeID(int aTypeID, int aCount)
    {
        Item tmp = frmShop.getItemByTypeID(aTypeID);
        if (tmp != null)
        {
            if (aCount > 0)
                return (Item.NewItem(this, tmp.GetCategory(), tmp.GetName(), tmp.GetTypeID(), tmp.GetPower(), tmp.GetDetails(),
                    0, 0, aCount));
            else
                return (Item.NewItem(this, tmp.GetCategory(), tmp.GetName(), tmp.GetTypeID(), tmp.GetPower(), tmp.GetDetails(),
                    tmp.GetPriceGold(), tmp.GetPriceRuby(), aCount));
        }
        else
            return (null);
    }

    /// <summary>
    /// Same pattern as items: a positive value gives a zero ruby price, otherwise the template's
    /// price at index 0 is used. Returns null when the shop has no skill with that ID.
    /// </summary>
    public Skill CreateSkillByID(int aSkillID, int aValue)
    {
        Skill tmp = frmSience.getSkillByID(aSkillID);
        if (tmp != null)
        {
            if (aValue > 0)
                return (Skill.NewSkill(this, tmp.GetTypeID(), tmp.GetCategoryID(), tmp.GetName(), tmp.GetCaption(), tmp.GetInfo(), tmp.GetPower(),
                    0, aValue));
            else
                return (Skill.NewSkill(this, tmp.GetTypeID(), tmp.GetCategoryID(), tmp.GetName(), tmp.GetCaption(), tmp.GetInfo(), tmp.GetPower(),
                    tmp.GetPriceRuby(0), aValue));
        }
        else
            return (null);
    }

    /// <summary>
    /// Unlike items and skills, the value never changes what is copied from the template.
    /// </summary>
    public Achive CreateAchiveByID(int aAchiveID, int aValue)
    {
        Achive tmp = frmCamp.getAchiveByTypeID(aAchiveID);
        if (tmp != null)
            return (Achive.NewAchive(this, tmp.GetParentID(), tmp.GetTypeID(), tmp.GetName(), tmp.GetCaption(), tmp.GetInfo(), tmp.GetMax(), aValue));
        else
            return (null);
    }

    public void ShowMessageLanguage(Function1 call)
    {
        msgLanguage.GetComponent<MSGLanguage>().showMSGLanguage(call);
    }

    /// <summary>
    /// Empty button captions fall back to the translated YES and NO texts; the second callback may
    /// be null.
    /// </summary>
    public void ShowMessageYesNo(string msg, Function aMsgOn1, Function aMsgOn2 = null, string aText1 = "", string aText2 = "")
    {
        if (aText1 == string.Empty)
            aText1 = GetText("YES");
        if (aText2 == string.Empty)
            aText2 = GetText("NO");
        lock (msg2)
        {
            msg2.GetComponent<MSG2>().showMSG(aText1, aText2, msg, aMsgOn1, aMsgOn2);
        }
    }

    public void ShowMessageOK(string msg, Function aMsgOn1 = null, string aText = "")
    {
        if (aText == string.Empty)
            aText = GetText("OK");
        lock (msg1)
        {
            msg1.GetComponent<MSG1>().showMSG(aText, msg, aMsgOn1);
        }
    }

    public void ShowMessageItem(string msg, Item itm, Function aMsgOn1 = null, string aText = "")
    {
        if (aText == string.Empty)
            aText = GetText("OK");
        lock (msgItem)
        {
            msgItem.GetComponent<MSGItem>().showMSG(aText, itm, msg, aMsgOn1);
        }
    }


    public void ShowBigMessageOK(string msg, Function aMsgOn1 = null, string aText = "")
    {
        if (aText == string.Empty)
            aText = GetText("OK");
        lock (msg1Big)
        {
            msg1Big.GetComponent<MSG1Big>().showMSG(aText, msg, aMsgOn1);
        }
    }

    public void ShowLvlUp()
    {
        ShowMessageOK(GetText("NEW_LVL"), null, string.Empty);
    }

    public void GotoSelectLevel()
    {
        allFormsActive(false);
        frmSelectStage.gameObject.SetActive(true);
        resPanel.gameObject.SetActive(true);
        frmSelectStage.buildList(0);
        mainPages.gameObject.SetActive(true);
        mainPages.onSelectLevel();
        ShowHelp(3);
        NeedRefresh = false;
    }

    public void GotoSeince()
    {
        allFormsActive(false);
        frmSience.onArrowPage();
        frmSience.gameObject.SetActive(true);
        resPanel.gameObject.SetActive(true);
        mainPages.gameObject.SetActive(true);
        mainPages.onSeince();
        ShowHelp(21);
        NeedRefresh = false;
    }

    public void GotoStorage()
    {
        allFormsActive(false);
        frmStorage.onPotionPage();
        frmStorage.gameObject.SetActive(true);
        resPanel.gameObject.SetActive(true);
        mainPages.gameObject.SetActive(true);
        mainPages.onStorage();
        ShowHelp(41);
        NeedRefresh = false;
    }

    public void GotoShop()
    {
        allFormsActive(false);
        frmShop.onPotionPage();
        frmShop.gameObject.SetActive(true);
        resPanel.gameObject.SetActive(true);
        mainPages.gameObject.SetActive(true);
        mainPages.onShop();
        ShowHelp(31);
        NeedRefresh = false;
    }

    /// <summary>
    /// When NeedRefresh is set, it is cleared before the recursive call, so the method recurses at
    /// most once and then takes the normal path with fresh player data.
    /// </summary>
    public void GotoCamp()
    {
        if (NeedRefresh)
        {
            NeedRefresh = false;
            RefreshInfo();
            GotoCamp();
            return;
        }
        // The camp track is reloaded and restarted only when a different clip, or no clip, is set,
        // so moving between menu screens does not restart the music.
        if (backgroundMusic.clip == null || backgroundMusic.clip.name != "field02")
        {
            backgroundMusic.clip = GameLoader.LoadAudio("gui/sound/field02");
            backgroundMusic.Play();
        }

        allFormsActive(false);
        frmCamp.onInfoPage();
        frmCamp.gameObject.SetActive(true);
        resPanel.gameObject.SetActive(true);
        mainPages.gameObject.SetActive(true);
        mainPages.onCamp();
        NeedRefresh = false;
    }

    /// <summary>
    /// Player info is refreshed before the battle starts, and NeedRefresh is set so that returning
    /// to the camp refreshes it again with the battle's results.
    /// </summary>
    public void GotoPlay(Level aLevel)
    {
        allFormsActive(false);
        RefreshInfo();
        resPanel.gameObject.SetActive(false);
        mainPages.gameObject.SetActive(false);
        NeedRefresh = true;

        frmPlay.gameObject.SetActive(true);
        frmPlay.SetLevel(aLevel);

        // Clearing the clip, not just stopping it, makes the next GotoCamp see a null clip and
        // reload the camp track.
        backgroundMusic.clip = null;
        backgroundMusic.Stop();
        ShowHelp(4);
    }
}
