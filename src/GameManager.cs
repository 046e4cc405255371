/*
 * Runs one level of a whale game as a scene-wide singleton. Awake publishes the instance and picks
 * the mission, Start loads the chosen whale and resets the HUD, and Update drives the timer, the
 * boost drain and the run and health coroutines until the run ends or is paused. Other scripts
 * report play events through the public methods (score, coins, weight, jumps, collected objects),
 * which update the score, the mission bar, the gems and the player stats saved in GameData. When
 * health runs out or the player leaves, LoadResult shows the totals, pays any mission reward and
 * advances the mission number, and closing the panel loads the menu scene. Ads, leaderboards and
 * rewarded videos are reached through optional singletons, each checked before it is called.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; other scripts reach the level state through it, and LoadResult reads the
    /// mission through it.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Read when the component is created; LoadPlayer replaces it with the features of the selected
    /// whale, whose max size, speed and boost cap the saved stats in IncreasePlayer.
    /// </summary>
    private PlayerFeatures _playerFeature = GameData.currentPlayer;

    public Image controls;
    private bool isGameOver;

    public GameObject textPrefab, bloodEffect, waterEffectIn, waterEffectOut, coinsEffect;

    private bool isTimerTargeted;
    /// <summary>
    /// Time of the last counted jump; WhaleIsJump compares against it so that at most one jump
    /// counts per two seconds.
    /// </summary>
    private float jumpTime;

    public GameObject[] player;

    public Text pauseTextMissionTxt;

    private bool isGamePause;

    /// <summary>
    /// Reference point for the on-screen timer and the survive bonus.
    /// </summary>
    private float _startTime;
    public Text minutesText, SecondsText, onlySecondsText;

    public GameObject resultPanel;
    public Text scoreText_COM, highScoreTxt_COM, coinsCollectedTxt_COM, surviveBonus_Txt_COM, bonusObjTxt_COM, totalTxt_COM;
    public GameObject failedTitle, comTitle;

    /// <summary>
    /// Score threshold for the next coin reward; it grows each time it is reached (see
    /// IncreaseScoreBy).
    /// </summary>
    int coinsToGiveValue = 100;

    public int bonusObjectCollect = 0;

    public Text coinsText;
    private int currentCoins;

    public Text pointText;
    private int currentScore;

    /// <summary>
    /// Initial value only; Awake reassigns it after making sure a mission exists.
    /// </summary>
    private Mission currentMission = GameData.currentMission;
    /// <summary>
    /// Progress toward missionValue: counted events such as jumps, or elapsed seconds for a
    /// "Survive" mission.
    /// </summary>
    private int currentValue = 0;

    private bool isMissionCompleted;
    public Image missionFillingBar;

    /// <summary>
    /// Weight gained since the last saved size step; it also scales the whale between steps.
    /// </summary>
    private int currentWeight = 0;
    public int currentBoost = 0, currentSpeed = 0;

    public Image gemsBarImage;
    /// <summary>
    /// Gems earned this run, from 0 to 3; CanGiveGems ties each threshold to this count.
    /// </summary>
    private int gemsCount;
    private int maxGemsToGive = 3;
    public GameObject gemsEffect;
    [Tooltip("Default speed is 0.01")][Range(0.001f, 0.1f)] public float gemsFillingSpeed;

    [Range(0.005f, 0.1f)][Tooltip("Default is 0.01")] public float runFillingSpeed = 0.01f;
    private bool isRunCurrentlyPressing;
    private Coroutine runRoutine;
    public Image runImage;

    [Range(0.0001f, 0.002f)][Tooltip("Default is 0.001")] public float healthReducingSpeed = 0.001f;
    private Coroutine healthRoutine;
    public float biteSpeed;
    public Image healthImage;

    private float healthMsgTime;
    public Color[] textColor;

    public Text[] messageSubBarText;
    /// <summary>
    /// One coroutine slot per message line; a null slot is free.
    /// </summary>
    private Coroutine[] messageSubBarRoutine = new Coroutine[2];

    int fishCollectedInSequence;
    float currentFishCollectedTime;

    int xType = 1;
    private Coroutine xRoutine;

    public GameObject RatePanel;
    public GameObject pausePanel;
    public GameObject[] inGameContent;

    public GameObject loadingObj;

    /// <summary>
    /// Set by the Watch methods and read by OnCallBackVideo to decide which reward to give.
    /// </summary>
    private string rewardType = string.Empty;

    /// <summary>
    /// True once the whale was grown by a rewarded video; from then on, weight no longer rescales
    /// it directly.
    /// </summary>
    private bool isIncreaseBySize;

    public GameObject fadeObj_PopUp;
    public GameObject page_successGetCoinsAtResult;
    public GameObject page_increaseWhaleSize;

    /// <summary>
    /// Shared by both water effects, so entering and leaving the water spawn at most one effect per
    /// half second between them.
    /// </summary>
    float waterloadTime;

    void Awake() {
        HideBanner();
        HideGPlus();
        instance = this;
        if (GameData.currentMission == null) {
            // Falls back to mission 1 when the scene opens with no mission chosen, so later reads
            // of missionType and missionValue have a mission to read.
            MissionsHandler.GetMission(1, out GameData.currentMission);
        }
        currentMission = GameData.currentMission;
    }

    void Start() {
        // Slot 0 is free first, so the health hint goes to slot 0 and the boost hint to slot 1.
        MessageSubBar("WATCH YOUR HEALTH", 1);
        MessageSubBar("DOUBLE PRESS TO BOOST", 0);
        LoadPlayer();
        SetBarValues();
        CheckIsTargeted();
        // The handlers that close the size pop-up reset this again, so time spent on the pop-up is
        // not counted.
        _startTime = Time.time;
    }

    void CheckIsTargeted() {
        switch (GameData.currentMission.missionType) {
            // Only "Survive" missions measure progress by time; every other type counts events.
            case "Survive": isTimerTargeted = true; break;
        }
    }

    public void WhaleIsJump() {
        // Calls less than two seconds after the last counted jump are ignored, so a jump reported
        // many times in a row adds one to the mission.
        if (Time.time > jumpTime + 2) {
            jumpTime = Time.time;
            if (GameData.currentMission.missionType == "Jump") {
                OnMissionValueCollected();
            }
        }
    }

    void UpdateCurrency() {
        // Index 0 with format "00" pads to at least two digits, e.g. 7 coins shows "07"; the
        // second argument is not used.
        coinsText.text = string.Format("{00:00}", currentCoins, currentCoins);
        pointText.text = string.Format("{00:00}", currentScore, currentScore);
    }

    void LoadPlayer() {
        int currentPlayerNo = GameData.GetCurrentPlayerNo();
        player[currentPlayerNo].SetActive(true);
        _playerFeature = GameData.GetPlayerFeature(currentPlayerNo);
        float sizeNow = float.Parse(GameData.GetPlayer("Size", currentPlayerNo));
        // A whale below its max size first gets the pop-up offering to grow it. The game stays
        // paused and the rigidbody kinematic until NotInterestedToIncreaseWhaleSize or the video
        // callback releases it.
        if (sizeNow < _playerFeature.maxSize) {
            isGamePause = true;
            HideInGameContent();
            ShowPopUp(page_increaseWhaleSize);
        }
        else {
            player[currentPlayerNo].GetComponent<Rigidbody>().isKinematic = false;
        }
    }

    void SetBarValues() {
        missionFillingBar.fillAmount = 0f;
        gemsBarImage.fillAmount = 0f;
        // Both texts stay empty until the first score or coin update writes them.
        pointText.text = string.Empty;
        coinsText.text = string.Empty;
        pauseTextMissionTxt.text = currentMission.missionTitle;
    }

    void Update() {
        // isGamePause covers the size pop-up; the pause panel stops time through timeScale
        // instead.
        if (isGameOver || isGamePause) {
            return;
        }
        HandleTimer();
        HandleInGamesBars();
        HandleBoost();
    }

    void HandleBoost() {
        // Two or more fingers hold the boost and drain 0.01 of the run bar per frame, so a full
        // bar lasts 100 frames. Lifting every finger returns boostForce to 1; the check on 3
        // leaves other boost values alone.
        if (Input.touches.Length > 1) {
            if (runImage.fillAmount > 0) {
                WhaleController.instance.boostForce = 3;
                runImage.fillAmount -= 0.01f;
            }
        }
        else if (Input.touchCount < 1 && WhaleController.instance.boostForce == 3) {
            WhaleController.instance.boostForce = 1;
        }
    }

    void HandleTimer() {
        var t = Time.time - _startTime;
        // Example: t = 75.4 gives minutes 1 and seconds 15.
        int minutes = Mathf.FloorToInt(t / 60);
        int seconds = Mathf.FloorToInt(t - (minutes * 60));
        if (minutes == 0) {
            // Under a minute only the seconds field shows, padded to two digits by "{1:00}"
            // (argument 1 is seconds). After that, minutes and seconds go in their own fields,
            // unpadded.
            onlySecondsText.text = string.Format("{1:00}", minutes, seconds);
            minutesText.text = string.Empty;
            SecondsText.text = string.Empty;
        }
        else {
            onlySecondsText.text = string.Empty;
            minutesText.text = string.Format("{0}", minutes);
            SecondsText.text = string.Format("{0}", seconds);
        }
        if (isTimerTargeted) {
            // Progress is total seconds, e.g. 1:15 gives 75, and UpdateMissionBar divides it by
            // missionValue.
            currentValue = (minutes * 60) + seconds;
            UpdateMissionBar();
            // If UpdateMissionBar has already set completion, this message is skipped.
            if (!isMissionCompleted && minutes >= currentMission.missionValue) {
                MessageSubBar("MISSION COMPLETED", 1);
                PlaySoundClip(popUp);
                isMissionCompleted = true;
            }
        }
    }

    void HandleInGamesBars() {
        // A new refill coroutine starts only when none is running and the run bar is not full;
        // HandleRun clears runRoutine when it stops so it can be started again.
        if (runRoutine == null && runImage.fillAmount != 1) {
            runRoutine = StartCoroutine(HandleRun());
        }
        // Health drains in a single coroutine. Once it ends at zero, isGameOver stops Update, so
        // the coroutine is not restarted.
        if (healthRoutine == null) {
            healthRoutine = StartCoroutine(HandleHealth());
        }
    }

    void AddGems() {
        // The gem count is stored only when it is at least the saved count for this mission, so
        // the best result is kept.
        if (gemsCount >= GameData.GetMissionGems(GameData.GetCurrentMissionNo())) {
            GameData.SetMissionGems(GameData.GetCurrentMissionNo(), gemsCount);
        }
    }

    void LoadResult() {
        // The result panel, and the mission reward with it, is given only the first time it opens.
        if (resultPanel.activeInHierarchy) {
            return;
        }
        if (isMissionCompleted) {
            // The ad appears after a random delay of 0.45 to 0.65 seconds; the score submission
            // runs a quarter second later through Invoke by name.
            StartCoroutine(ShowAd("levelcom", 0.45f, 0.65f));
            Invoke("SubmitScoreToLead", .25f);
            UnLockAch();
            ChangeCBannerPos("Com");
            ShowCBannerAd();
            // The reward goes both to the saved coins and to currentCoins, so the coins line and
            // the total on the panel include it.
            GameData.SetCoins(GameData.GetCoins() + GameManager.instance.currentMission.coinsReward);
            GameData.SetStars(GameData.GetStars() + GameManager.instance.currentMission.starsReward);
            GameManager.instance.currentCoins += GameManager.instance.currentMission.coinsReward;
            comTitle.SetActive(true);
        }
        else {
            ShowCBannerAd();
            StartCoroutine(ShowAd("levelfail", 0.45f, 0.65f));
            failedTitle.SetActive(true);
        }
        AddGems();
        HideInGameContent();
        resultPanel.SetActive(true);
        scoreText_COM.text = string.Empty + currentScore;
        highScoreTxt_COM.text = string.Empty + GameData.GetHighScore();
        coinsCollectedTxt_COM.text = string.Empty + currentCoins;
        bonusObjTxt_COM.text = string.Empty + GetObjBonus();
        surviveBonus_Txt_COM.text = string.Empty + GetSurviveBonus();
        // Example: 30 coins, 2 treasures and 40 seconds give 30 + 20 + 200 = 250.
        int total = currentCoins + GetObjBonus() + GetSurviveBonus();
        totalTxt_COM.text = string.Empty + total;
        // Runs whether or not the mission was completed.
        GameData.SetCurrentMissionNo(GameData.GetCurrentMissionNo() + 1);
    }

    public void OnResultClose() {
        resultPanel.SetActive(false);
        StartCoroutine(LoadMenu());
    }

    int GetObjBonus() {
        return bonusObjectCollect * 10;
    }

    int GetSurviveBonus() {
        // Whole seconds since _startTime, five points each; e.g. 40 seconds give 200.
        int t = (int)(Time.time - _startTime);
        return t * 5;
    }

    public void IncreaseCoinBy(int val) {
        currentCoins += val;
        // Coins go to the saved total at once, as well as to this run's count.
        GameData.SetCoins(GameData.GetCoins() + val);
        coinsText.text = string.Format("{00:00}", currentCoins, currentCoins);
    }

    private void GiveCoins() {
        IncreaseCoinBy(2);
        LoadCoinsEffect();
    }

    public void OnObjectCollected(string objName) {
        switch (objName) {
            case "Treasure": {
                    bonusObjectCollect++;
                    ShowText("Treasure Collected", transform.position, 1);
                    MessageSubBar("You Get Some Coins and Stars", 1);
                    // A treasure adds 20 coins and 10 stars to the saved totals only; currentCoins
                    // is unchanged, so the coin counter shown does not include them.
                    GameData.SetCoins(GameData.GetCoins() + 20);
                    GameData.SetStars(GameData.GetStars() + 10);
                    LoadCoinsEffect();
                    WhaleController.instance.OnTreasureCollect();
                    UpdateCurrency();
                }
                break;
        }
    }

    public void IncreaseScoreBy(int val) {
        currentScore += val;
        // Crossing the threshold gives 2 coins and raises the threshold by the whole current
        // score. At score 100 it becomes 200; if the score then jumps to 230, it becomes 430.
        if (currentScore >= coinsToGiveValue) {
            coinsToGiveValue += currentScore;
            GiveCoins();
        }
        // The stored high score grows by every point scored, across runs.
        GameData.SetHighScore(GameData.GetHighScore() + val);
        pointText.text = string.Format("{00:00}", currentScore, currentScore);
    }

    public void OnMissionValueCollected() {
        currentValue++;
        UpdateMissionBar();
    }

    void UpdateMissionBar() {
        // Example: 3 of 4 counted events give a fill of 0.75.
        missionFillingBar.fillAmount = ((float)currentValue) / (currentMission.missionValue);
        // Checked on every bar update. CanGiveGems only matches the next gem's threshold, so each
        // gem is given once, and every threshold the bar has passed gives its gem in order.
        // The gems come before the completion, so that "MISSION COMPLETED" is the last message.
        while (CanGiveGems()) {
            GiveGem();
        }
        if (missionFillingBar.fillAmount >= 1) {
            if (!isMissionCompleted) {
                // Completing the mission unlocks the next mission number; the current number
                // itself is advanced later, in LoadResult.
                int missionNo = GameData.GetCurrentMissionNo();
                missionNo++;
                GameData.SetMissionUnlockTo("true", missionNo);
                MessageSubBar("MISSION COMPLETED", 1);
                PlaySoundClip(popUp);
            }
            // Set outside the check, so later updates keep it true without repeating the message.
            isMissionCompleted = true;
        }
    }

    public void IncreaseWeight(int val) {
        currentWeight += val;
        float sizeNow = float.Parse(GameData.GetPlayer("Size", GameData.GetCurrentPlayerNo()));
        if (!isIncreaseBySize) {
            // Example: stored size 1.2 and weight 500 give scale 1.25. At 1000 the scale reaches
            // 1.3, the weight resets and the stored size becomes 1.3, so the scale carries on from
            // there.
            float newSize = sizeNow + currentWeight / 10000f;
            player[GameData.GetCurrentPlayerNo()].transform.localScale = new Vector3(newSize, newSize, newSize);
        }
        CheckAndSavePlayerFeature();
    }

    public void IncreaseBoost(int val) {
        currentBoost += val;
        CheckAndSavePlayerFeature();
        // The counter is passed after any reset, so the controller receives a value from 0 to 99.
        player[GameData.GetCurrentPlayerNo()].GetComponent<WhaleController>().IncreaseBoostSpeed(currentBoost);
    }

    public void IncreaseSpeed(int val) {
        currentSpeed += val;
        CheckAndSavePlayerFeature();
        player[GameData.GetCurrentPlayerNo()].GetComponent<WhaleController>().IncreaseForceSpeed(currentSpeed);
    }

    void CheckAndSavePlayerFeature() {
        // A counter that reaches 1000 (weight) or 100 (boost, speed) saves one step and starts
        // again from 0.
        if (currentWeight >= 1000) {
            currentWeight = 0;
            IncreasePlayer("Size");
        }
        if (currentBoost >= 100) {
            currentBoost = 0;
            IncreasePlayer("Boost");
        }
        if (currentSpeed >= 100) {
            currentSpeed = 0;
            IncreasePlayer("Speed");
        }
    }

    void IncreasePlayer(string what) {
        // Each step adds 0.1 to the stored stat unless that would pass the whale's maximum, in
        // which case it adds 0; e.g. 1.95 with a max of 2.0 stays 1.95.
        float current = float.Parse(GameData.GetPlayer(what, GameData.GetCurrentPlayerNo()));
        float newValue = current + 0.1f;
        float check = 0.1f;
        switch (what) {
            case "Size": if (newValue > _playerFeature.maxSize) check = 0; break;
            case "Speed": if (newValue > _playerFeature.maxSpeed) check = 0; break;
            case "Boost": if (newValue > _playerFeature.maxBoost) check = 0; break;
        }
        GameData.SetPlayer(what, GameData.GetCurrentPlayerNo(), float.Parse(GameData.GetPlayer(what, GameData.GetCurrentPlayerNo())) + check);
        // Only a whale grown by the rewarded video has its features applied here; otherwise size
        // shows through the scaling in IncreaseWeight.
        if (check != 0 && isIncreaseBySize && what == "Size") {
            player[GameData.GetCurrentPlayerNo()].GetComponent<WhaleController>().SetPlayerFeatures(what);
        }
    }

    bool CanGiveGems() {
        // The first gem comes at half the bar, the second at three quarters and the third at full.
        if (missionFillingBar.fillAmount >= 1 && gemsCount == 2) {
            return true;
        }
        else if (missionFillingBar.fillAmount >= .75 && gemsCount == 1) {
            return true;
        }
        else if (missionFillingBar.fillAmount >= .5f && gemsCount == 0) {
            return true;
        }
        return false;
    }

    void GiveGem() {
        gemsCount++;
        gemsEffect.SetActive(true);
        StartCoroutine(FillGemsBar());
        PlaySoundClip(gemsCollected);
        MessageSubBar("YOU GET ONE GEM", 1);
    }

    IEnumerator FillGemsBar() {
        // Each gem targets about a third more of the bar, e.g. 2 gems target 0.68. The <= test
        // stops one step past the target, and the fill cannot go past 1.
        float nextFilling = (gemsCount * .34f);
        while (gemsBarImage.fillAmount <= nextFilling && gemsBarImage.fillAmount < 1) {
            gemsBarImage.fillAmount += gemsFillingSpeed;
            yield return new WaitForSeconds(0.03f);
        }
        gemsEffect.SetActive(false);
    }

    IEnumerator HandleRun() {
        // At the default speed the bar refills 0.01 every 0.03 seconds, so an empty bar fills in
        // about three seconds; boosting drains it per frame while this runs.
        while (runImage.fillAmount != 1 && !isRunCurrentlyPressing) {
            runImage.fillAmount += runFillingSpeed;
            yield return new WaitForSeconds(0.03f);
        }
        runRoutine = null;
    }

    public void IncreaseHealthByPercentBaseOnCurrentHealth(float percent) {
        // Example: health 0.5 and percent 0.2 give 0.6 here, while the next method would give 0.7.
        // The image keeps the fill between 0 and 1.
        healthImage.fillAmount = healthImage.fillAmount + (healthImage.fillAmount * percent);
    }

    public void IncreaseHealthByPercentBaseOnHealth(float percent) {
        healthImage.fillAmount = healthImage.fillAmount + percent;
    }

    IEnumerator HandleHealth() {
        while (healthImage.fillAmount != 0) {
            // The image clamps the fill at 0, so health reaches exactly 0 and ends the loop. At
            // the default speed with no bites, a full bar empties in about 30 seconds.
            healthImage.fillAmount -= (healthReducingSpeed + biteSpeed);
            if (healthImage.fillAmount <= 0.2f) {
                ShowHealthAsCritical();
            }
            yield return new WaitForSeconds(0.03f);
        }
        WhaleController.instance.isDie = true;
        // Results open after two seconds unless OnHome or OnRetryAtPause already ended the game.
        if (!isGameOver) {
            Invoke("LoadResult", 2);
        }
        isGameOver = true;
        healthRoutine = null;
    }

    void ShowHealthAsCritical() {
        // The warning repeats at most every four seconds while health stays at 0.2 or below.
        if (Time.time > healthMsgTime + 4) {
            PlaySoundClip(popUp2);
            healthMsgTime = Time.time;
            Debug.Log("Health Critical");
            MessageSubBar("HEALTH CRITICAL", 2);
        }
    }

    public void MessageSubBar(string msg, int colorCode) {
        // A message takes the first free slot. If both slots are busy, slot 0 is stopped and
        // reused, so the newest message and the one in slot 1 remain.
        if (messageSubBarRoutine[0] == null) {
            messageSubBarRoutine[0] = StartCoroutine(MessageSubBar(0, msg, colorCode));
        }
        else {
            if (messageSubBarRoutine[1] == null) {
                messageSubBarRoutine[1] = StartCoroutine(MessageSubBar(1, msg, colorCode));
            }
            else {
                StopCoroutine(messageSubBarRoutine[0]);
                messageSubBarRoutine[0] = null;
                messageSubBarRoutine[0] = StartCoroutine(MessageSubBar(0, msg, colorCode));
            }
        }
    }

    IEnumerator MessageSubBar(int number, string msg, int colorCode) {
        messageSubBarText[number].color = textColor[colorCode];
        messageSubBarText[number].text = string.Empty + msg;
        messageSubBarText[number].GetComponent<Animator>().SetInteger("Index", 1);
        // Each message stays five seconds before the animator hides it and the slot is freed.
        yield return new WaitForSeconds(5);
        messageSubBarText[number].GetComponent<Animator>().SetInteger("Index", 0);
        messageSubBarRoutine[number] = null;
    }

    void LoadXText(Vector3 atPoint) {
        GameObject _t = Instantiate(textPrefab) as GameObject;
        _t.GetComponent<TextMesh>().text = xType + "X";
        _t.transform.position = atPoint;
        _t.GetComponent<TextMesh>().color = textColor[1];
    }

    void LoadXByFishCollectedSequence(Vector3 atPoint) {
        if (Time.time > currentFishCollectedTime + 1) {
            currentFishCollectedTime = Time.time;
            fishCollectedInSequence++;
            LoadXByFishCollectedSequence(atPoint);
        }
        else {
            currentFishCollectedTime = Time.time;
            fishCollectedInSequence = 0;
        }
        // Multiplier text appears only when the sequence count is 10 or more, since the count
        // divided by 5 must exceed 1. Each appearance restarts the 10-second timer that sets xType
        // to 0.
        int _xType = fishCollectedInSequence / 5;
        if (_xType > 1) {
            if (xRoutine != null) {
                StopCoroutine(xRoutine);
            }
            xRoutine = StartCoroutine(ResetXRoutineWithInSecond(10));
            LoadXText(atPoint);
        }
    }

    IEnumerator ResetXRoutineWithInSecond(int sec) {
        yield return new WaitForSeconds(sec);
        xType = 0;
    }

    public void ShowText(string content, Vector3 atPoint, int colorCode) {
        // Every call also feeds the fish-sequence counter before spawning the floating text.
        LoadXByFishCollectedSequence(atPoint);
        GameObject _t = Instantiate(textPrefab) as GameObject;
        _t.GetComponent<TextMesh>().text = content;
        _t.transform.position = atPoint;
        _t.GetComponent<TextMesh>().color = textColor[colorCode];
    }

    public void LoadBlood(Vector3 atPoint) {
        GameObject _t = Instantiate(bloodEffect) as GameObject;
        _t.transform.position = atPoint;
        // Each blood effect is destroyed after 1.5 seconds.
        Destroy(_t, 1.5f);
    }

    public void LoadBloodContinuouslyBy(GameObject atPoint, int noOfTime) {
        StartCoroutine(LoadBlood(atPoint, noOfTime));
    }

    IEnumerator LoadBlood(GameObject atPoint, int noOfTime) {
        for (int i = 0; i < noOfTime; i++) {
            // The target's position is read at each burst, so the bursts follow a moving object,
            // 0.25 seconds apart.
            LoadBlood(atPoint.transform.position);
            yield return new WaitForSeconds(0.25f);
        }
    }

    public void ShowRatePanel() {
        RatePanel.SetActive(true);
        // The rate and result panels swap places; closing the rate panel returns to the results.
        resultPanel.SetActive(false);
    }

    public void OnCloseRatePanel() {
        resultPanel.SetActive(true);
        RatePanel.SetActive(false);
    }

    public void ShowPausePage() {
        StartCoroutine(ShowAd("levelpas", 0, 0));
        // timeScale 0 also freezes the WaitForSeconds coroutines (health, run, messages) until
        // HidePausePage sets it back to 1.
        Time.timeScale = 0;
        pausePanel.SetActive(true);
        HideInGameContent();
    }

    public void HidePausePage() {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        ShowInGameContent();
    }

    public void OnHome() {
        HidePausePage();
        Time.timeScale = 1;
        if (!isGameOver) {
            // Unless the game has already ended, results open one second later; isGameOver stops
            // Update in the meantime.
            Invoke("LoadResult", 1);
        }
        isGameOver = true;
    }

    public void OnRetryAtPause() {
        // Set before LoadResult, so Update stops and the health coroutine will not invoke a second
        // result.
        isGameOver = true;
        HidePausePage();
        LoadResult();
    }

    void HideInGameContent() {
        foreach (GameObject _g in inGameContent) {
            _g.SetActive(false);
        }
        controls.enabled = false;
    }

    void ShowInGameContent() {
        foreach (GameObject _g in inGameContent) {
            _g.SetActive(true);
        }
        controls.enabled = true;
    }

    IEnumerator LoadMenu() {
        if (JAdsHandler.instance) {
            JAdsHandler.instance.HideAll();
        }
        // The "COM" marker is saved for the menu scene, which loads after a three-second loading
        // screen.
        GameData.SetComeFrom("COM");
        HideInGameContent();
        loadingObj.SetActive(true);
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("Menu");
    }

    void ShowCBannerAd() {
        if (JAdsHandler.instance) {
            JAdsHandler.instance.ShowCBannerAds();
        }
    }

    public void ShowLeaderboard() {
        if (JGameServices.instance) {
            JGameServices.instance.showLeaderBoard();
        }
    }

    public void ShowAchivments() {
        if (JGameServices.instance) {
            JGameServices.instance.showAchievementsUI();
        }
    }

    public void Rate() {
        Application.OpenURL("market://details?id=examplestudio." + "whalesimseaeater");
    }

    public void FacebookLike() {
        Application.OpenURL("https://www.facebook.com/examplestudio/");
    }

    public void Share() {
        if (JFacebook.instance) {
            JFacebook.instance.PostMsg();
        }
    }

    public void MoreGames() {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=examplestudio");
    }

    void ChangeCBannerPos(string type) {
        if (!JAdsHandler.instance) {
            return;
        }
        switch (type) {
            case "Fail": JAdsHandler.instance.ChangePositionOfCBanner("Fail"); break;
            case "Com": JAdsHandler.instance.ChangePositionOfCBanner("Com"); break;
        }
    }

    void ShowBanner() {
        if (JAdController.instance) {
            JAdController.instance.ShowBanner();
        }
    }

    void HideBanner() {
        if (JAdController.instance) {
            JAdController.instance.HideBanner();
        }
    }

    void SubmitScoreToLead() {
        if (JGameServices.instance) {
            JGameServices.instance.submitScore(GameData.GetHighScore());
        }
    }

    void UnLockAch() {
        if (JGameServices.instance) {
            JGameServices.instance.UnLockAch();
        }
    }

    void ShowGPlus() {
        if (JAdController.instance) {
            JAdController.instance.ShowGPlus();
        }
    }

    void HideGPlus() {
        if (JAdController.instance) {
            JAdController.instance.HideGPlus();
        }
    }

    IEnumerator ShowAd(string at, float xval, float yval) {
        // Waits a random delay between xval and yval seconds, then shows the ad only if an ad
        // controller exists in the scene.
        yield return new WaitForSeconds(UnityEngine.Random.Range(xval, yval));
        if (FindObjectOfType<JAdController>()) {
            FindObjectOfType<JAdController>().ShowAd(at);
        }
    }

    public void NotInterestedToIncreaseWhaleSize() {
        ShowInGameContent();
        isGamePause = false;
        // The timer and the survive bonus count from here, when play actually begins.
        _startTime = Time.time;
        player[GameData.GetCurrentPlayerNo()].GetComponent<Rigidbody>().isKinematic = false;
    }

    public void WatchToIncreaseWhaleSize() {
        rewardType = "WhaleSize";
        if (JUnityAds.instance) {
            JUnityAds.instance.GiveRewards();
        }
    }

    public void WatchToGetCoinsAtResult() {
        rewardType = "CoinsAtResult";
        if (JUnityAds.instance) {
            JUnityAds.instance.GiveRewards();
        }
    }

    public void WatchToGetCoins() {
        rewardType = "Coins";
        if (JUnityAds.instance) {
            JUnityAds.instance.GiveRewards();
        }
    }

    public void OnCallBackVideo() {
        // The reward is chosen by the Watch method that started the video; "Coins" has no case and
        // gives nothing here.
        switch (rewardType) {
            case "CoinsAtResult":
                resultPanel.SetActive(true);
                GameData.SetCoins(GameData.GetCoins() + 100);
                ShowPopUp(page_successGetCoinsAtResult);
                break;
            case "WhaleSize": {
                    ShowInGameContent();
                    player[GameData.GetCurrentPlayerNo()].GetComponent<WhaleController>().IncreaseSizeToMax();
                    player[GameData.GetCurrentPlayerNo()].GetComponent<Rigidbody>().isKinematic = false;
                    isGamePause = false;
                    _startTime = Time.time;
                    // From now on, size steps are applied through SetPlayerFeatures instead of
                    // weight scaling.
                    isIncreaseBySize = true;
                }
                break;
            default: break;
        }
        // Cleared so that a later callback with no new request gives nothing.
        rewardType = string.Empty;
    }

    public void ShowPopUp(GameObject obj) {
        fadeObj_PopUp.SetActive(true);
        // The pop-up methods show and hide the dim background together with the page.
        obj.SetActive(true);
    }

    public void HidePopUp(GameObject obj) {
        if (JAdsHandler.instance) {
            JAdsHandler.instance.HideAll();
        }
        fadeObj_PopUp.SetActive(false);
        obj.SetActive(false);
    }

    public void HideObj(GameObject obj) {
        obj.SetActive(false);
    }

    public void ShowObj(GameObject obj) {
        obj.SetActive(true);
    }

    public void LoadWaterEffectAtIn() {
        if (Time.time < waterloadTime + 0.5f) {
            return;
        }
        waterloadTime = Time.time;
        GameObject _obj = Instantiate(waterEffectIn) as GameObject;
        // The effect appears at a fixed x and height, level with the whale along z.
        Vector3 pos = new Vector3(0, 72.468f, player[GameData.GetCurrentPlayerNo()].transform.position.z);
        _obj.transform.position = pos;
        Destroy(_obj, 2);
    }

    public void LoadWaterEffectAtOut() {
        if (Time.time < waterloadTime + 0.5f) {
            return;
        }
        waterloadTime = Time.time;
        GameObject _obj = Instantiate(waterEffectOut) as GameObject;
        Vector3 pos = new Vector3(0, 72.468f, player[GameData.GetCurrentPlayerNo()].transform.position.z);
        _obj.transform.position = pos;
        Destroy(_obj, 2);
    }

    public void LoadCoinsEffect() {
        GameObject _obj = Instantiate(coinsEffect) as GameObject;
        _obj.transform.position = WhaleController.instance.mouthPoint.transform.position;
        Destroy(_obj, 2);
    }

    public void PlaySoundClip(AudioSource source) {
        // Sound is muted when the saved "Sound" preference is "Off"; a clip that is already
        // playing is not restarted.
        if (PlayerPrefs.GetString("Sound") == "Off") {
            return;
        }
        if (!source.isPlaying) {
            source.Play();
        }
    }

    public AudioSource attackSound, waterSound, popUp, popUp2, gemsCollected;

    public void PlayAttackSound() {
        if (PlayerPrefs.GetString("Sound") == "Off") {
            return;
        }
        if (!attackSound.isPlaying) {
            attackSound.Play();
        }
    }

    public void PlayWaterJumpSound() {
        if (PlayerPrefs.GetString("Sound") == "Off") {
            return;
        }
        if (!waterSound.isPlaying) {
            waterSound.Play();
        }
    }
}
