/*
 * Top panel for level, experience, currencies and mana, plus a gold reward for watching an ad.
 * Init must run first: it finds the child widgets, initialises both bars, wires the gold button
 * and requests the first interstitial. SetParams shows the current values. setTimer starts the
 * mana countdown, and each expiry adds one mana and restarts the countdown until mana is full.
 * Closing an ad pays the stored prize, refreshes the Game and requests the next ad.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;
using System;

public class ResPanel : MonoBehaviour {
  
  private InterstitialAd interstitial;
  private int manaPeriod;
  private int curMana;
  private int maxMana;
  private int adsPrize;

  private LabelTimer manaTime;
  private ProgressBar barMana;
  private ProgressBar barExp;
  private Game game;
  private ClickedItem btnGold;
  private GameObject icoGold;

  public ResPanel() {

  }
  
  /// <summary>
  /// Write-only. The gold button is visible only while an ad is reported loaded.
  /// </summary>
  private bool adsReady { set { btnGold.gameObject.SetActive(value); } }
  
  // Use this for initialization
  void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  public void Init() {
    game = GameObject.Find("Game").GetComponent<Game>();
    transform.Find("lbLevel").GetComponent<Text>().text = game.GetText("LEVEL");
    manaTime = transform.Find("edManaTime").GetComponent<LabelTimer>();
    barMana = transform.Find("barMana").GetComponent<ProgressBar>();
    barExp = transform.Find("barExp").GetComponent<ProgressBar>();
    icoGold = transform.Find("ico_gold").gameObject;
    btnGold = transform.Find("btnGoldGlow").GetComponent<ClickedItem>();
    // The gold button always offers a prize of 15.
    btnGold.SetOnClick(() => { ShowVideoAds(15); });
    barMana.Init();
    barExp.Init();
    requestVideoAds();
  }

  public void SetParams(int aLvl, int aExp, int aMaxExp, int aRuby, int aGold, int aMana, int aMaxMana) {
    transform.Find("edLvl").GetComponent<Text>().text = aLvl.ToString();    
    transform.Find("edRuby").GetComponent<Text>().text = aRuby.ToString();
    transform.Find("edGold").GetComponent<Text>().text = aGold.ToString();
    curMana = aMana; maxMana = aMaxMana;
    barMana.setValue(curMana, maxMana);
    barExp.setValue(aExp, aMaxExp);
    // The old countdown text is cleared, and the label is shown only while mana is below its
    // maximum.
    manaTime.setText(string.Empty);
    manaTime.gameObject.SetActive(curMana < maxMana);
  }

  public void setTimer(int manaUpdate, int aManaPeriod) {
    this.manaPeriod = aManaPeriod;
    // The first wait is manaUpdate seconds, and each later refill waits manaPeriod seconds.
    manaTime.SetTimer(new Function(onTimer), manaUpdate);
  }

  /// <summary>
  /// Runs from LabelTimer.Update on the main thread. With mana 8 of 10, one expiry gives 9 and
  /// restarts the timer. The next gives 10, hides the label and starts no new timer.
  /// </summary>
  private void onTimer() {
    try
    {
      if (curMana < maxMana) {
        curMana += 1;
        barMana.setValue(curMana, maxMana);
        manaTime.gameObject.SetActive(curMana < maxMana);
        if (manaTime.gameObject.activeSelf)
        {
          manaTime.SetTimer(new Function(onTimer), manaPeriod);
        }
      }
    }
    catch{}
  }

  void onLoad(object sender, EventArgs e) {
    this.adsReady = true;
  }

  void onLoadFailed(object sender, AdFailedToLoadEventArgs e) {
    this.adsReady = false;
  }

  void requestVideoAds() {
    // The button stays hidden until onLoad reports the new ad loaded.
    this.adsReady = false;
    if (this.interstitial != null) { this.interstitial.Destroy(); }
    string adUnitId = "YOUR_AD_UNIT_ID";
    this.interstitial = new InterstitialAd(adUnitId);
    // Called when an ad request has successfully loaded.
    this.interstitial.OnAdLoaded += onLoad;
    // Called when an ad request failed to load.
    this.interstitial.OnAdFailedToLoad += onLoadFailed;
    // Called when the ad is closed.
    this.interstitial.OnAdClosed += onClosed;

    AdRequest request = new AdRequest.Builder().Build();

    // Load the interstitial with the request.
    this.interstitial.LoadAd(request);

  }

  public void ShowVideoAds(int gold) {
    // The prize is stored here and paid in onClosed.
    adsPrize = gold;
    if (this.interstitial.IsLoaded()) {
      this.interstitial.Show();
    }
    else {
      // If no ad is loaded, the player sees a message and a new ad is requested.
      this.game.ShowMessageOK(this.game.GetText("NOT READY"), null, string.Empty); requestVideoAds();
    }
  }

  private void onClosed(object sender, EventArgs e) {
    // The prize is paid when the ad is closed, then the next ad is requested so the button can
    // reappear.
    GameLoader.AddGold(adsPrize);
    this.game.RefreshInfo();
    requestVideoAds();
    this.game.ShowMessageOK(string.Format(this.game.GetText("ADS_PRIZE"), adsPrize.ToString()), null, string.Empty);
  }
}
