/*
 * Runs the main menu scene as a small page state machine. A page name string decides what Escape
 * does. Each transition plays the outgoing page's "Out" animator trigger, then after 0.25 s
 * invokes the next page's tween method, which sets the new page name and plays "In". Flow goes
 * from the title menu to the mission list, then to player selection, where one of five characters
 * is bought or maxed with coins before the InGame scene loads. Coins, stars, unlocks and stats are
 * read and written through GameData, and rewarded video results arrive later in OnCallBackVideo,
 * which pays according to the rewardType set just before the request.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public class Menu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so MissionButton listeners can reach the menu; a later Menu waking would
    /// overwrite it.
    /// </summary>
    public static Menu instance;

    /// <summary>
    /// Awake shows invalid and hides valid only when BigAd2017.showInvalid is set; otherwise both
    /// keep their scene state.
    /// </summary>
    public GameObject valid, invalid;
    public RectTransform RT_scrollerLevel;

    public GameObject backBtn, currencyBar;
    public Text coinsTxt,starsTxt;
    /// <summary>
    /// Visible page: "Menu", "Settings", "Mission", "PlayerSelection", "Store" or "Exit".
    /// HandleBack switches on it, so a new page also needs a case there. It is null until Start
    /// opens the first page, and then Escape does nothing.
    /// </summary>
    string currentPage;
    /// <summary>
    /// Page the store was opened from, saved by TweenStore so HandleBack can reopen it.
    /// </summary>
    string lastPage;
    public GameObject exitPage;

    public GameObject title_Menu;
    public GameObject mission_Menu;
    public GameObject settings_Menu;
    public GameObject playMenu;


    public GameObject settingsPanel;
    public GameObject storePanel;

    public GameObject panelT_Mission,bottomT_Mission;
    /// <summary>
    /// Mission last tapped, saved even when it is locked so that a video started from the lock
    /// popup unlocks this mission in OnCallBackVideo.
    /// </summary>
    int currentMissionClick;
    int currentMissionNo;

    /// <summary>
    /// Selected character, kept between 1 and 5 by OnNextPS and OnPrePS. It indexes priceMaxAll,
    /// playerPrice and playerObj directly, so index 0 of each is never read here.
    /// </summary>
    int index_PS=1;
    /// <summary>
    /// Coin cost to raise all of a character's stats to maximum, by character index; e.g. character
    /// 3 costs 12000.
    /// </summary>
    int[] priceMaxAll = {0,5000,8000,12000,15000,18000};
    /// <summary>
    /// Coin cost to buy a locked character, by index; e.g. character 2 costs 6000 and character 1
    /// costs 0.
    /// </summary>
    int[] playerPrice = {0, 0,6000 ,9000, 12000, 14000, 16000};
    public GameObject featurePanel_PS, bottomPanel_PS, playBtn_PS, camObj;
    public Text priceText;

    public GameObject BuyButton, playButton_PS;

    public Text costIntMaxPanel;
    public GameObject[] playerObj;
    public Image sizeFillingBar;
    public Image speedFillingBar,boostFillingBar;
    public GameObject middlePObj, leftPObj, rightPObj;
    public GameObject page_InsufficentCions, page_successUnlockMission, page_successGetCoins, page_maxPlayer, page_successMax, page_missionLock,page_getStarsAndCoins,page_successEquippedPlayer;
    public GameObject fadeObj,loadingObj;


    public Image signInImage;
    public Sprite signInG, signOutG;

    /// <summary>
    /// Decides what OnCallBackVideo pays. It is set just before each video request or the external
    /// like page, and only OnApplicationFocus clears it.
    /// </summary>
    string rewardType = "";


    /// <summary>
    /// Static, so it keeps counting across reloads of the menu scene within a session;
    /// ShowAdvanceAd uses it to pick the ad type.
    /// </summary>
    public static int countSBig = 0;




    /// <summary>
    /// Time.time when the external like page was opened; OnApplicationFocus compares against it.
    /// </summary>
    float nativeOutTime;
    /// <summary>
    /// IsClickAble accepts a click only when more than this many seconds have passed since the last
    /// accepted one.
    /// </summary>
    float clickdelay = .35f;
    float lastclicktime;

    void Awake()
    {
        if (BigAd2017.showInvalid)
        {
            invalid.SetActive(true);
            valid.SetActive(false);
        }
        // Must be read before AdjustContentScrollerLevel, which scrolls by it.
        currentMissionNo = GameData.GetCurrentMissionNo();
        instance = this;
        CheckBgMusic();
        AdjustContentScrollerLevel();
    }
    void AdjustContentScrollerLevel()
    {
        // Moves the list content up 30 units per mission after the first; e.g. mission 4 gives y
        // 90, mission 1 gives 0.
        RT_scrollerLevel.anchoredPosition = new Vector2(0, ((currentMissionNo ) - 1)*30);
    }
    public void CheckBgMusic()
    {

        // Any stored value other than "Off", including no value at all, leaves the music on.
        if (PlayerPrefs.GetString("Music") == "Off")
        {
            GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            GetComponent<AudioSource>().enabled = true;
        }
    }
    void Start()
    {
        // countSBig is incremented inside ShowAdvanceAd, so only the first menu visit of the
        // session shows an ad from here.
        if (countSBig == 0) { ShowAdvanceAd(); }

        HideBanner();
        HideGPlus();

        // Coming back with "COM" skips the title menu and reopens player selection. The flag is
        // cleared so the next entry opens the title menu.
        if (GameData.GetComeFrom() == "COM")
        {
            Invoke("ShowGPlus", 1.5f);
            GameData.SetComeFrom("");
            TweenPlayerSelection();
        }
        else { 
        TweenMenu();
        }

        UpdateCurrency();

    }
    void UpdateCurrency()
    {
        coinsTxt.text = "" + GameData.GetCoins();
        starsTxt.text = "" + GameData.GetStars();
    }

    // Update is called once per frame
    void Update()
    {
        // On Android the hardware back button arrives as Escape, so it also goes through
        // HandleBack.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleBack();
        }
    }

    public void OnQuit()
    {
        Application.Quit();
    }
    public void HandleBack()
    {

        // Settings, Mission and PlayerSelection reuse their on-screen close handlers, including
        // the IsClickAble debounce, so fast repeated presses can be ignored. Exit, Menu and Store
        // bypass it.
        switch (currentPage)
        {
            case "Exit":
                if (JAdsHandler.instance)
                {
                    JAdsHandler.instance.HideAll();
                }
                currentPage = "Menu";
                fadeObj.SetActive(false);
                exitPage.SetActive(false);
                if (PlayerPrefs.GetString("Sound") != "Off")
                {
                    exitPage.GetComponent<AudioSource>().enabled = false;
                }
                break;
            // Back on the title menu opens the exit confirmation instead of quitting; OnQuit does
            // the actual quit.
            case "Menu":

                if (JAdsHandler.instance)
                {
                    JAdsHandler.instance.ShowExitPage();
                }
                currentPage = "Exit";
                fadeObj.SetActive(true);
                exitPage.SetActive(true);
                if (PlayerPrefs.GetString("Sound") != "Off")
                {
                    exitPage.GetComponent<AudioSource>().enabled = true;
                }
                break;
            case "Settings":
                OnCloseSettings();
                break;
            case "Mission":
                OnMissionBack();
                break;
            case "PlayerSelection":
                OnPlayerSelectionBack();
                break;
            // The store has no close handler of its own. It plays Out and, after 0.25 s, reopens
            // the page in lastPage; only "Mission" and "PlayerSelection" are restored.
            case "Store":
                DeTweenStore();
                switch (lastPage)
                {
                    case "Mission":
                        Invoke("TweenMission", 0.25f);
                        break;
                    case "PlayerSelection":
                        Invoke("TweenPlayerSelection", 0.25f);
                        break;
                }
                break;
        }

    }
        #region Menu

    public void TweenMenu()
    {
        StartCoroutine(ShowAd("storepage", 1.45f, 1.65f));
        currentPage = "Menu";
        Animate(title_Menu, "In");
        Animate(mission_Menu, "In");
        Animate(playMenu, "In");
        // The settings button bounces in after 0.5 s. On the title menu the back button and
        // currency bar sit at local y 256, while the mission page puts the currency bar at 0 and
        // player selection puts both at 0.
        iTween.MoveTo(settings_Menu.gameObject, iTween.Hash("x", 0, "islocal", true, "time", 1.0, "delay", 0.5, "easetype", "bounce"));
        iTween.MoveTo(backBtn.gameObject, iTween.Hash("y", 256, "islocal", true, "time", 0.5, "delay",0, "easetype", "bounce"));
        iTween.MoveTo(currencyBar.gameObject, iTween.Hash("y", 256, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
    }

    public void DeTweenMenu()
    {
        Animate(title_Menu, "Out");
        Animate(mission_Menu, "Out");
        Animate(playMenu, "Out");
        iTween.MoveTo(settings_Menu.gameObject, iTween.Hash("x", -258, "islocal", true, "time", .25, "delay", 0, "easetype", "bounce"));
    }



    /// <summary>
    /// The out animation runs first, then the next page tweens in after 0.25 s. This matches the
    /// 0.25 s settings-button tween in DeTweenMenu.
    /// </summary>
    public void OnSettingsClick()
    {
        if (!IsClickAble()) { return; }
        DeTweenMenu();
        Invoke("TweenSettings", 0.25f);
    }

    public void OnPlayAtMenu()
    {

        if (!IsClickAble()) { return; }
        DeTweenMenu();
        Invoke("TweenMission", 0.25f);
    }
    #endregion
    #region Settings
    /// <summary>
    /// The only place currentPage becomes "Settings", so Escape closes settings only after this
    /// invoke has run.
    /// </summary>
    void TweenSettings()
    {
        currentPage = "Settings";
        Animate(settingsPanel, "In");
    }
    void DeTweenSettings()
    {
        Animate(settingsPanel, "Out");
    }
    public void OnCloseSettings()
    {
        if (!IsClickAble()) { return; }
        DeTweenSettings();
        Invoke("TweenMenu", 0.25f);
    }
    #endregion

    #region Store
    void TweenStore()
    {
        StartCoroutine(ShowAd("storepage", 1.45f, 1.65f));
        // Saved before currentPage is overwritten so that HandleBack can return to it.
        lastPage = currentPage;
        currentPage = "Store";
        iTween.MoveTo(backBtn.gameObject, iTween.Hash("y", 256, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
        Animate(storePanel, "In");
    }
    void DeTweenStore()
    {
        Animate(storePanel, "Out");
    }
    public void OnPlusClick()
    {
        if (!IsClickAble()) { return; }
        // Opening the store again would overwrite lastPage with "Store" and lose the way back.
        if (currentPage == "Store") { return; }
        switch (currentPage)
        {
            case "Mission":
                DeTweenMission();
                break;
            case "PlayerSelection":
                DeTweenPlayerSelection();
                break;
        }

        Invoke("TweenStore", 0.25f);
    }
    #endregion
    #region Mission
    void TweenMission()
    {
        StartCoroutine(ShowAd("levelsel", 1.45f, 1.65f));
        currentPage = "Mission";
        iTween.MoveTo(backBtn.gameObject, iTween.Hash("y", 256, "islocal", true, "time", 0.5, "delay", 0.5, "easetype", "bounce"));
        iTween.MoveTo(currencyBar.gameObject, iTween.Hash("y", 0, "islocal", true, "time", 0.5, "delay", 0.5, "easetype", "bounce"));

        Animate(panelT_Mission, "In");
        iTween.MoveTo(bottomT_Mission.gameObject, iTween.Hash("y", 0, "islocal", true, "time", 0.25, "delay", 0, "easetype", "bounce"));
    }
    void DeTweenMission()
    {
        Animate(panelT_Mission, "Out");
        iTween.MoveTo(bottomT_Mission.gameObject, iTween.Hash("y", -258, "islocal", true, "time", 0.25, "delay", 0, "easetype", "bounce"));
    }

    /// <summary>
    /// Wired up by MissionButton. A locked mission only shows the lock popup, but
    /// currentMissionClick is still recorded first so that OnUnlockMission targets it.
    /// </summary>
    public void OnMissionClick(int missionNo, Mission mission)
    {
        currentMissionClick = missionNo;


        if (!GameData.IsMissionUnlock(missionNo))
        {
            ShowPopUp(page_missionLock);
            return;
        }
        Debug.Log("Mission " + missionNo + " Click");
        GameData.SetCurrentMissionNo(missionNo);
        GameData.currentMission = mission;
        DeTweenMission();
        Invoke("TweenPlayerSelection", 0.25f);
    }


    /// <summary>
    /// Only requests the video. The unlock happens later in OnCallBackVideo under the "Mission"
    /// reward type, for currentMissionClick.
    /// </summary>
    public void OnUnlockMission()
    {
        if (!IsClickAble()) { return; }
        rewardType = "Mission";
        if (JUnityAds.instance)
        {
            JUnityAds.instance.GiveRewards();
        }
    }


    public void OnMissionBack()
    {
        if (!IsClickAble()) { return; }
        DeTweenMission();
        Invoke("TweenMenu", 0.25f);
    }

    #endregion
    #region PlayerSelection

    void TweenPlayerSelection()
    {
        StartCoroutine(ShowAd("upgradepage", 1.45f, 1.65f));

        // Refreshes buttons, stat bars and model positions for the current index before the panels
        // animate in, so a purchase made elsewhere shows up.
        SetPlayerDetail(index_PS);
        currentPage = "PlayerSelection";
        Animate(featurePanel_PS, "In");
        Animate(playBtn_PS, "In");
        iTween.MoveTo(backBtn.gameObject, iTween.Hash("y", 0, "islocal", true, "time", 0.5, "delay", 0.5, "easetype", "bounce"));
        iTween.MoveTo(currencyBar.gameObject, iTween.Hash("y", 0, "islocal", true, "time", 0.5, "delay", 0.5, "easetype", "bounce"));
        // The camera drops to local y -1.26 over 2 s while this page is open;
        // DeTweenPlayerSelection returns it to 0.
        iTween.MoveTo(camObj.gameObject, iTween.Hash("y", -1.26f, "islocal", true, "time", 2, "delay", 0.5, "easetype", "bounce"));
    }
    void DeTweenPlayerSelection()
    {
        Animate(featurePanel_PS, "Out");
        Animate(playBtn_PS, "Out");
        iTween.MoveTo(camObj.gameObject, iTween.Hash("y", 0, "islocal", true, "time", 1, "delay", 0, "easetype", "bounce"));

    }
    void OnPlayerSelectionBack()
    {
        if (!IsClickAble()) { return; }
        DeTweenPlayerSelection();
        Invoke("TweenMission", 0.25f);
    }
    public void OnNextPS()
    {
        if (!IsClickAble()) { return; }

        // Stops at 5. At either end the tap still passes the debounce and plays the click sound,
        // but nothing changes.
        if (index_PS < 5)
        {
            index_PS++;
            SetPlayerDetail(index_PS);
        }
    }
    public void OnPrePS()
    {
        if (!IsClickAble()) { return; }

        if (index_PS > 1)
        {
            index_PS--;
            SetPlayerDetail(index_PS);
        }
    }

    public void MaxAll()
    {
        if (!IsClickAble()) { return; }
        // Only shows the price in the confirm popup; coins are checked and taken in OnConfirmMax.
        costIntMaxPanel.text = "" + priceMaxAll[index_PS];
        ShowPopUp(page_maxPlayer);
    }


    public void OnBuyPlayer()
    {
        if (!IsClickAble()) { return; }
        // Price comes from the current index; e.g. with 7000 coins, buying character 2 for 6000
        // leaves 1000.
        if (GameData.GetCoins() >= playerPrice[index_PS])
        {

            ShowPopUp(page_successEquippedPlayer);

            GameData.SetCoins(GameData.GetCoins() - playerPrice[index_PS]);
            UpdateCurrency();
            // The unlock is stored before SetPlayerDetail runs, so the buy button is swapped for
            // the play button straight away.
            GameData.SetPlayerUnlockTo("true", index_PS);
            SetPlayerDetail(index_PS);
        }
        else
        {
            ShowPopUp(page_InsufficentCions);
        }
    }

    /// <summary>
    /// Deducts the maximise price, saves the chosen whale's maximum stats and shows success.
    /// </summary>
    public void OnConfirmMax()
    {
        if (!IsClickAble()) { return; }
        if (GameData.GetCoins() >= priceMaxAll[index_PS])
        {
            GameData.SetCoins(GameData.GetCoins() - priceMaxAll[index_PS]);
            UpdateCurrency();
            // Each stat is set to its feature maximum, and SetPlayerDetail then recomputes the
            // bars from the stored values.
            PlayerFeatures max = GameData.GetPlayerFeature(index_PS);
            GameData.SetPlayer("Size", index_PS, max.maxSize);
            GameData.SetPlayer("Speed", index_PS, max.maxSpeed);
            GameData.SetPlayer("Boost", index_PS, max.maxBoost);
            SetPlayerDetail(index_PS);
            HidePopUp(page_maxPlayer);
            ShowPopUp(page_successMax);

        }
        else
        {
            // The confirm popup is hidden before the error popup is shown. Both toggle the shared
            // fadeObj, so the reverse order would leave the fade off behind the new popup.
            HidePopUp(page_maxPlayer);
            ShowPopUp(page_InsufficentCions);

        }
    }

    /// <summary>
    /// Starts from the unlocked layout (play on, buy off) and switches to buy with price when the
    /// character is locked. It then fills the three stat bars and moves the models. TweenPlayer
    /// reads index_PS rather than playerNo; every caller here passes index_PS.
    /// </summary>
    public void SetPlayerDetail(int playerNo)
    {
        BuyButton.SetActive(false);
        playButton_PS.SetActive(true);

        if (!GameData.IsPlayerUnlock(playerNo))
        {
            playButton_PS.SetActive(false);
            priceText.text = "" + playerPrice[playerNo];
            BuyButton.SetActive(true);
        }

        PlayerFeatures features = GameData.GetPlayerFeature(playerNo);
        // Stored stats are strings parsed as floats, and float.Parse throws on text that is not a
        // number. Fill is (current - min) / max; e.g. size 6 with min 2 and max 10 gives 0.4.
        sizeFillingBar.fillAmount = (float.Parse(GameData.GetPlayer("Size", playerNo)) - features.minSize) / features.maxSize;
        speedFillingBar.fillAmount = (float.Parse(GameData.GetPlayer("Speed", playerNo)) - features.minSpeed) / features.maxSpeed;
        boostFillingBar.fillAmount = (float.Parse(GameData.GetPlayer("Boost", playerNo)) - features.minBoost) / features.maxBoost;

        TweenPlayer();

    }

    void TweenPlayer()
    {
        // A model that is not already in the centre is placed at the left slot first, so it slides
        // in from there.
        if (playerObj[index_PS].transform.position != middlePObj.transform.position)
        {
            playerObj[index_PS].transform.position = leftPObj.transform.position;
        }
        // Models below the selection go to the right slot, the selected one to the centre and
        // those above to the left; e.g. index 3 sends 1 and 2 right, 3 to the centre, and 4 and 5
        // left. Only x is tweened, and playerObj needs entries 1 through 5.
        switch (index_PS)
        {
            case 1:

                iTween.MoveTo(playerObj[1].gameObject, iTween.Hash("x", middlePObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[2].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[3].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[4].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[5].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                break;
            case 2:
                iTween.MoveTo(playerObj[1].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[2].gameObject, iTween.Hash("x", middlePObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[3].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[4].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[5].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                break;
            case 3:
                iTween.MoveTo(playerObj[1].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[2].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[3].gameObject, iTween.Hash("x", middlePObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[4].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[5].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                break;
            case 4:
                iTween.MoveTo(playerObj[1].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[2].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[3].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[4].gameObject, iTween.Hash("x", middlePObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[5].gameObject, iTween.Hash("x", leftPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                break;
            case 5:
                iTween.MoveTo(playerObj[1].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[2].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[3].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[4].gameObject, iTween.Hash("x", rightPObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                iTween.MoveTo(playerObj[5].gameObject, iTween.Hash("x", middlePObj.transform.position.x, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
                break;

        }

    }

    public void OnPlayAtPS()
    {
        if (!IsClickAble()) { return; }
        // Moves the back button and currency bar to 456 as the page leaves.
        iTween.MoveTo(backBtn.gameObject, iTween.Hash("y", 456, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
        iTween.MoveTo(currencyBar.gameObject, iTween.Hash("y", 456, "islocal", true, "time", 0.5, "delay", 0, "easetype", "bounce"));
        DeTweenPlayerSelection();
        // Saved before the scene change so the chosen character persists through GameData.
        GameData.SetCurrentPlayerNo(index_PS);
        StartCoroutine(LoadGame());
    }
    #endregion
    void Animate(GameObject obj, string val)
    {
        // Each animated object needs an Animator with "In" and "Out" triggers.
        obj.GetComponent<Animator>().SetTrigger(val);
    }

    /// <summary>
    /// Shows obj over fadeObj. When sound is on, it enables obj's AudioSource if there is one.
    /// HidePopUp undoes each of these steps.
    /// </summary>
    public void ShowPopUp(GameObject obj)
    {

        if (JAdsHandler.instance)
        {
            JAdsHandler.instance.ShowExitPage();
        }

        fadeObj.SetActive(true);
        if (obj.GetComponent<AudioSource>() && PlayerPrefs.GetString("Sound") != "Off")
        {
            obj.GetComponent<AudioSource>().enabled = true;
        }
        obj.SetActive(true);

    }
    public void HidePopUp(GameObject obj)
    {
        if (JAdsHandler.instance)
        {
            JAdsHandler.instance.HideAll();
        }
        LoadHidePopUpSound();
        fadeObj.SetActive(false);

        if (obj.GetComponent<AudioSource>())
        {
            obj.GetComponent<AudioSource>().enabled = false;
        }
        obj.SetActive(false);

    }



    /// <summary>
    /// Waits 0.35 s for the exit tweens, shows the loading object for 3 s, then loads InGame.
    /// </summary>
    IEnumerator LoadGame()
    {
        yield return new WaitForSeconds(.35f);
        loadingObj.SetActive(true);

        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("InGame");
    }

    public void CallBackSignInFacebook()
    {

    }

    public void SignInGoogle()
    {
        if (JGameServices.instance) { JGameServices.instance.SignIn(); }
    }
    /// <summary>
    /// Shows signOutG when connected and signInG otherwise; without JGameServices the sprite is
    /// left as is.
    /// </summary>
    public void CallBackSignInGoogle()
    {
        if (JGameServices.instance)
        {
            if (JGameServices.instance.isAlreadyConnected())
            {
                signInImage.sprite = signOutG;
            }
            else
            {
                signInImage.sprite = signInG;
            }
        }

    }


    public void Rate()
    {
        Application.OpenURL("market://details?id=com.example.seagame");
    }

    public void Share()
    {
        if (JFacebook.instance)
            JFacebook.instance.PostMsg();
    }

    void ShowCBigAd()
    {
        if (JAdsHandler.instance)
        {
            JAdsHandler.instance.ShowCBigAds();
        }
    }




    public void OnLeaderBoard()
    {
        if (JGameServices.instance) { JGameServices.instance.showLeaderBoard(); }
    }
    public void OnShare()
    {
        if (JFacebook.instance)
            JFacebook.instance.PostMsg();
    }
    public void OnAchievements()
    {
        if (JGameServices.instance) { JGameServices.instance.showAchievementsUI(); }
    }

    public void MoreGames()
    {
        if (JAdsHandler.instance)
            JAdsHandler.instance.ShowMoreGame();

    }


    void ShowGPlus()
    {
        if (JAdController.instance) {
            JAdController.instance.ShowGPlus();
            JAdController.instance.ChangePositionToDefaultGplus();
        }
    }
    void HideGPlus()
    {
        if (JAdController.instance)
        {
            JAdController.instance.HideGPlus();
        }
    }
    void ShowBanner()
    {
        if (JAdController.instance)
        {
            JAdController.instance.ShowBanner();
        }
    }
    void HideBanner()
    {
        if (JAdController.instance)
        {
            JAdController.instance.HideBanner();
        }
    }
    /// <summary>
    /// At 0 or at 4 and above, the big ad is shown immediately; counts 1 to 3 schedule a "menu" ad
    /// after 0 to 0.45 s. Start calls this only at 0, so the first branch is the one reached from
    /// there.
    /// </summary>
    void ShowAdvanceAd()
    {
        if (countSBig == 0 || countSBig >= 4)
        {
            ShowCBigAd();
        }
        else
        {
            StartCoroutine(ShowAd("menu", 0.0f, 0.45f));
        }
        countSBig++;

    }
    /// <summary>
    /// Waits a random time between xval and yval, then asks the JAdController found in the scene
    /// for the ad named by at, if one exists.
    /// </summary>
    IEnumerator ShowAd(string at, float xval, float yval)
    {
        yield return new WaitForSeconds(Random.Range(xval, yval));

        if (FindObjectOfType<JAdController>() != null)
            FindObjectOfType<JAdController>().ShowAd(at);
    }




    /// <summary>
    /// Sets the reward type before the request. OnCallBackVideo later pays 100 coins.
    /// </summary>
    public void WatchVideoToGetCoins()
    {

        rewardType = "Coins";
        if (JUnityAds.instance)
        {
            JUnityAds.instance.GiveRewards();
        }

    }
    /// <summary>
    /// Paid later in OnCallBackVideo: 1000 coins and 1000 stars.
    /// </summary>
    public void WatchVideo3Times()
    {

        rewardType = "Coins3Times";
        if (JUnityAds.instance)
        {
            JUnityAds.instance.GiveRewards();
        }

    }
    /// <summary>
    /// Paid later in OnCallBackVideo: 2000 coins and 2000 stars.
    /// </summary>
    public void WatchVideo5Time()
    {

        rewardType = "Coins5Times";
        if (JUnityAds.instance)
        {
            JUnityAds.instance.GiveRewards();
        }
    }

    /// <summary>
    /// Paid later in OnCallBackVideo: 500 coins and 200 stars.
    /// </summary>
    public void WatchVideoValid()
    {

        rewardType = "ValidWatch";
        if (JUnityAds.instance)
        {
            JUnityAds.instance.GiveRewards();
        }
    }

    /// <summary>
    /// No reward here. OnApplicationFocus decides it when the app regains focus.
    /// </summary>
    public void OnfacebookLike()
    {
        rewardType = "FBLike";
        Application.OpenURL("https://social.example/studio-page/");
        nativeOutTime = Time.time;
    }

    /// <summary>
    /// Pays 1000 coins and 200 stars only if at least 8 s of Time.time have passed since leaving;
    /// e.g. leaving at 20 and returning at 27 pays nothing. rewardType is cleared in both cases, so
    /// each visit is judged once.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (rewardType == "FBLike" && focus)
        {
            if (Time.time >= nativeOutTime + 8)
            {
                rewardType = "";
                GameData.SetCoins(GameData.GetCoins() + 1000);
                GameData.SetStars(GameData.GetStars() + 200);
                UpdateCurrency();
                ShowPopUp(page_getStarsAndCoins);
            }
            else
            {
                rewardType = "";
            }
        }
    }

    /// <summary>
    /// Pays by rewardType after a video. "WhaleSize", an empty value or any unlisted value pays
    /// nothing, but the currency text is still refreshed.
    /// </summary>
    public void OnCallBackVideo()
    {
        switch (rewardType)
        {
            case "Coins":
                GameData.SetCoins(GameData.GetCoins() + 100);
                ShowPopUp(page_successGetCoins);
                break;
            case "Mission":
                GameData.SetMissionUnlockTo("true", currentMissionClick);
                ShowPopUp(page_successUnlockMission);
                // Every MissionButton in the scene reloads its data, so the newly unlocked one
                // hides its lock icon.
                foreach (MissionButton missionButton in FindObjectsOfType<MissionButton>())
                {

                    missionButton.CheckMissionLock();
                }
                break;
            case "Coins3Times":
                GameData.SetCoins(GameData.GetCoins() + 1000);
                GameData.SetStars(GameData.GetStars() + 1000);
                ShowPopUp(page_getStarsAndCoins);
                break;
            case "Coins5Times":
                GameData.SetCoins(GameData.GetCoins() + 2000);
                GameData.SetStars(GameData.GetStars() + 2000);
                ShowPopUp(page_getStarsAndCoins);
                break;
            case "ValidWatch":
                GameData.SetCoins(GameData.GetCoins() + 500);
                GameData.SetStars(GameData.GetStars() + 200);
                ShowPopUp(page_getStarsAndCoins);
                break;
            case "WhaleSize":
                break;
        }
        UpdateCurrency();
    }

    /// <summary>
    /// Debounce shared by the buttons. A rejected tap does not move lastclicktime, so steady
    /// tapping still gets through about once every 0.35 s.
    /// </summary>
    bool IsClickAble()
    {
        if (Time.time > lastclicktime + clickdelay) { lastclicktime = Time.time; LoadClickSound(); return true; }
        else { LoadUnClickSound(); return false; }
    }

    void LoadClickSound()
    {
        if (PlayerPrefs.GetString("Sound") == "Off") { return; }
        // The sound comes from a prefab loaded from Resources, and the instance is destroyed after
        // 0.55 s.
        GameObject click = Instantiate(Resources.Load("Button")) as GameObject;
        Destroy(click, 0.55f);
    }
    void LoadUnClickSound()
    {
        if (PlayerPrefs.GetString("Sound") == "Off") { return; }
        GameObject click = Instantiate(Resources.Load("nonclickable")) as GameObject;
        Destroy(click, 0.55f);
    }
    void LoadHidePopUpSound()
    {
        if (PlayerPrefs.GetString("Sound") == "Off") { return; }
        GameObject click = Instantiate(Resources.Load("HidePopUp")) as GameObject;
        Destroy(click, 0.55f);
    }
}
