/*
 * Drives the menu scene through Session, which starts the program on a fresh saved-data file, and
 * checks each job by the state text that show prints or by values read back through GameData and
 * PlayerPrefs. A seed lambda passed to Session writes saved data before the start, so the menu
 * opens on those values. Do runs commands such as wait, call, click and key in order and returns
 * what they printed. Choose moves from the title page to whale selection through a mission button.
 * Waits let timed menu transitions end before the next tap, since M16 shows that a tap during one
 * is refused.
 */
using UnityEngine;
using Xunit;

/// <summary>The jobs of the "Menu" scene, one short test each (M1 to M16 of JOBS.md).</summary>
public class MenuTests
{
    [Fact]
    public void M1_OpensTitlePageWithSavedCurrencyMusicAndScroll()
    {
        // Coins, stars, mission 5 and Music Off are written before the start, and the asserts read
        // them back in the texts, the scroller offset and a disabled audio source on Menu.
        var s = new Session(() =>
        {
            GameData.SetCoins(50);
            GameData.SetStars(7);
            GameData.SetCurrentMissionNo(5);
            PlayerPrefs.SetInt("OneTimeMusicCheck", 1);
            PlayerPrefs.SetString("Music", "Off");
        });
        // Started holds what the start printed, so the big ad shows on opening. Session resets
        // Menu.countSBig first, so this does not depend on an earlier test.
        Assert.Contains("show big ad", s.Started);
        Assert.Contains("anim[In", s.Show("title_Menu"));
        Assert.Contains("anim[In", s.Show("mission_Menu"));
        Assert.Contains("text=\"50\"", s.Show("coinsTxt"));
        Assert.Contains("text=\"7\"", s.Show("starsTxt"));
        // Current mission 5 puts the mission scroller at y = 120.
        Assert.Contains("anchored=(0.00, 120.00)", s.Show("RT_scrollerLevel"));
        Assert.Contains("audio[enabled=False", s.Show("Menu"));
        // Session clears BigAd2017.showInvalid before the start, so the valid object is on and the
        // invalid one off.
        Assert.Contains("active=True", s.Show("valid"));
        Assert.Contains("active=False", s.Show("invalid"));
    }

    [Fact]
    public void M2_SwitchMusicFlipsSettingSpriteAndBackgroundMusic()
    {
        // With no seed, music starts on and the toggle shows onTexture. Each SwitchMusic call
        // flips the saved Music string, the sprite and Menu's audio source together.
        var s = new Session();
        Assert.Contains("sprite=onTexture", s.Show("MusicOnOff"));
        s.Do("call SwitchMusic");
        Assert.Equal("Off", PlayerPrefs.GetString("Music"));
        Assert.Contains("sprite=OffTexture", s.Show("MusicOnOff"));
        Assert.Contains("audio[enabled=False", s.Show("Menu"));
        s.Do("call SwitchMusic");
        Assert.Contains("audio[enabled=True", s.Show("Menu"));
    }

    [Fact]
    public void M3_SettingsOpenAndClose()
    {
        var s = new Session();
        // The first wait lets the title transition end. A tap while the menu is still moving meets
        // a nonclickable blocker instead, as M16 shows.
        s.Do("wait 0.5", "call OnSettingsClick", "wait 0.5");
        Assert.Contains("anim[Out", s.Show("title_Menu"));
        Assert.Contains("anim[In", s.Show("settingsPanel"));
        s.Do("call OnCloseSettings", "wait 0.5");
        Assert.Contains("anim[Out", s.Show("settingsPanel"));
        Assert.Contains("anim[In", s.Show("title_Menu"));
    }

    [Fact]
    public void M4_BackKeyOpensAndClosesTheExitDialogAndQuitQuits()
    {
        var s = new Session();
        // Escape acts as the back key. The first press shows the fade and the exit page with its
        // audio enabled, and the second press hides the page again.
        s.Do("key escape");
        Assert.Contains("active=True", s.Show("fadeObj"));
        Assert.Contains("active=True", s.Show("exitPage"));
        Assert.Contains("audio[enabled=True", s.Show("exitPage"));
        s.Do("key escape");
        Assert.Contains("active=False", s.Show("exitPage"));
        // OnQuit both prints Application.Quit and sets Engine.QuitRequested, and each is checked.
        Assert.Contains("Application.Quit", s.Do("call OnQuit"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void M5_MissionButtonsShowRewardsStarsAndLocks()
    {
        var s = new Session(() =>
        {
            // Mission 1 holds 2 gems and missions up to 3 are unlocked. The lowercase string
            // "true" is needed, since RulesTests shows that other spellings unlock nothing.
            GameData.SetMissionGems(1, 2);
            GameData.SetMissionUnlockTo("true", 3);
        });
        // The half-second wait lets the mission buttons fill in before they are read.
        s.Do("wait 0.5");
        Assert.Contains("text=\"Survive For 1 Minute\"", s.Show("Mission1/missionTitleTxt"));
        Assert.Contains("text=\"100\"", s.Show("Mission1/starsRewardTxt"));
        Assert.Contains("text=\"200\"", s.Show("Mission1/coinsRewardTxt"));
        // With 2 gems, stars[1] is on and stars[2] is off.
        Assert.Contains("active=True", s.Show("Mission1/stars[1]"));
        Assert.Contains("active=False", s.Show("Mission1/stars[2]"));
        Assert.Contains("active=False", s.Show("Mission3/lockObj"));
        // Mission 16 stays locked because it lies past the unlocked range.
        Assert.Contains("active=True", s.Show("Mission16/lockObj"));
    }

    [Fact]
    public void M6_ChoosingAMissionSavesItOrShowsTheLock()
    {
        // Missions up to 3 are unlocked, so 4 is the first locked one.
        var s = new Session(() => GameData.SetMissionUnlockTo("true", 3));
        s.Choose(4);
        Assert.Contains("active=True", s.Show("page_missionLock"));
        // A locked tap saves nothing: the current mission keeps its default of 1, and whale
        // selection does not slide in.
        Assert.Equal(1, GameData.GetCurrentMissionNo());
        Assert.DoesNotContain("anim[In", s.Show("featurePanel_PS"));
        s.Do("click Mission3", "wait 0.5");
        Assert.Equal(3, GameData.GetCurrentMissionNo());
        // Choosing a mission also loads it into GameData.currentMission, and mission 3 is of type
        // Jump.
        Assert.Equal("Jump", GameData.currentMission.missionType);
        Assert.Contains("anim[In", s.Show("featurePanel_PS"));
    }

    [Fact]
    public void M7_VideoUnlocksTheLastTappedMission()
    {
        var s = new Session();
        // Tapping locked mission 5 remembers it, so the reward video in OnUnlockMission unlocks
        // that mission and clears its lock icon.
        s.Choose(5);
        Assert.Contains("reward video finished", s.Do("call OnUnlockMission"));
        Assert.True(GameData.IsMissionUnlock(5));
        Assert.Contains("active=True", s.Show("page_successUnlockMission"));
        Assert.Contains("active=False", s.Show("Mission5/lockObj"));
    }

    [Fact]
    public void M8_WhaleSelectionShowsStatsPriceAndSlides()
    {
        // Whale 2's saved Speed is 14 before the start, and the fill on speedFillingBar is read
        // after browsing to that whale.
        var s = new Session(() => GameData.SetPlayer("Speed", 2, 14));
        s.Choose(1);
        Assert.Contains("active=True", s.Show("playButton_PS"));
        // OnNextPS slides to whale 2, which is locked. Its price of 6000 and the BuyButton show
        // and the play button hides, while whale 2 moves to x 0 and whale 1 to x 5.
        s.Do("call OnNextPS", "wait 0.6");
        Assert.Contains("fill=0.222", s.Show("speedFillingBar"));
        Assert.Contains("text=\"6000\"", s.Show("priceText"));
        Assert.Contains("active=True", s.Show("BuyButton"));
        Assert.Contains("active=False", s.Show("playButton_PS"));
        Assert.Contains("pos=(0.000,", s.Show("playerObj[2]"));
        Assert.Contains("pos=(5.000,", s.Show("playerObj[1]"));
    }

    [Fact]
    public void M9_BuyingAWhaleTakesCoinsOnlyWhenThereAreEnough()
    {
        // Traced: 7000 coins minus the 6000 price of whale 2 (the price M8 shows) leaves 1000.
        var s = new Session(() => GameData.SetCoins(7000));
        s.Choose(1);
        s.Do("call OnNextPS", "wait 0.4", "call OnBuyPlayer");
        Assert.Equal(1000, GameData.GetCoins());
        Assert.True(GameData.IsPlayerUnlock(2));
        Assert.Contains("active=True", s.Show("page_successEquippedPlayer"));
        Assert.Contains("active=True", s.Show("playButton_PS"));
        // Whale 3 is not affordable with the 1000 left, so the coins stay and the
        // insufficient-coins page opens instead.
        s.Do("wait 0.4", "call OnNextPS", "wait 0.4", "call OnBuyPlayer");
        Assert.Equal(1000, GameData.GetCoins());
        Assert.False(GameData.IsPlayerUnlock(3));
        Assert.Contains("active=True", s.Show("page_InsufficentCions"));
    }

    [Fact]
    public void M10_MaxAllShowsThePriceAndOnConfirmTakesItAndMaxesTheWhale()
    {
        // Traced: 6000 coins minus the max price of 5000 leaves 1000.
        var s = new Session(() => GameData.SetCoins(6000));
        s.Choose(1);
        s.Do("call MaxAll");
        Assert.Contains("text=\"5000\"", s.Show("costIntMaxPanel"));
        s.Do("wait 0.4", "call OnConfirmMax");
        Assert.Equal(1000, GameData.GetCoins());
        // Whale 1 ends at Size 0.4, Speed 13 and Boost 3, and these are stored as strings.
        Assert.Equal(("0.4", "13", "3"), (GameData.GetPlayer("Size", 1), GameData.GetPlayer("Speed", 1), GameData.GetPlayer("Boost", 1)));
        Assert.Contains("fill=0.250", s.Show("sizeFillingBar"));
        Assert.Contains("active=True", s.Show("page_successMax"));
        Assert.Contains("active=False", s.Show("page_maxPlayer"));
        // A second confirm with only 1000 coins is refused and takes nothing.
        s.Do("wait 0.4", "call OnConfirmMax");
        Assert.Equal(1000, GameData.GetCoins());
        Assert.Contains("active=True", s.Show("page_InsufficentCions"));
    }

    [Fact]
    public void M11_StoreOpensFromMissionsAndBackReturnsThere()
    {
        var s = new Session();
        // OnPlayAtMenu reaches the missions page first, so the store opens from there and escape
        // goes back to it. RulesTests checks the same return from whale selection.
        s.Do("wait 0.5", "call OnPlayAtMenu", "wait 0.5", "call OnPlusClick", "wait 0.5");
        Assert.Contains("anim[In", s.Show("storePanel"));
        Assert.Contains("anim[Out", s.Show("panelT_Mission"));
        s.Do("key escape", "wait 0.5");
        Assert.Contains("anim[Out", s.Show("storePanel"));
        Assert.Contains("anim[In", s.Show("panelT_Mission"));
    }

    [Fact]
    public void M12_RewardVideosGrantCoinsAndStars()
    {
        var s = new Session();
        s.Do("call WatchVideoToGetCoins");
        Assert.Contains("active=True", s.Show("page_successGetCoins"));
        // After the four reward calls, coins total 3600 and stars 3200, and the coin text shows
        // the new total.
        s.Do("call WatchVideo3Times", "call WatchVideo5Time", "call WatchVideoValid");
        Assert.Equal(3600, GameData.GetCoins());
        Assert.Equal(3200, GameData.GetStars());
        Assert.Contains("text=\"3600\"", s.Show("coinsTxt"));
        Assert.Contains("active=True", s.Show("page_getStarsAndCoins"));
    }

    [Fact]
    public void M13_LikeRewardAfterEightSecondsAway()
    {
        var s = new Session();
        // The like call opens the page link. The reward comes only when focus returns after at
        // least eight seconds away, and here it pays 1000 coins and 200 stars.
        Assert.Contains("OpenURL https://social.example/studio-page/", s.Do("call OnfacebookLike"));
        s.Do("wait 8", "focus 1");
        Assert.Equal(1000, GameData.GetCoins());
        Assert.Equal(200, GameData.GetStars());
        Assert.Contains("text=\"1000\"", s.Show("coinsTxt"));
        Assert.Contains("active=True", s.Show("page_getStarsAndCoins"));
    }

    [Fact]
    public void M14_GoogleAndSocialServices()
    {
        var s = new Session();
        // Signing in swaps the sign-in image to its sign-out sprite. The other service calls are
        // checked only by the lines they print.
        s.Do("call SignInGoogle");
        Assert.Contains("sprite=signOutG", s.Show("signInImage"));
        string printed = s.Do("call OnLeaderBoard", "call OnAchievements", "call Share", "call OnShare", "call Rate", "call MoreGames");
        foreach (string line in new[] { "show leaderboard", "show achievements", "post message", "OpenURL market://details?id=com.example.seagame", "show more games" })
            Assert.Contains(line, printed);
    }

    [Fact]
    public void M15_PlayLoadsTheRunWithTheChosenWhale()
    {
        // Session.Unlock opens mission 1 and whale 2 before the start.
        var s = new Session(() => Session.Unlock(1, 2));
        s.Choose(1);
        // Playing from whale 2 saves it as the current whale and shows the loading object. Three
        // seconds later, the run has player[2] active.
        s.Do("call OnNextPS", "wait 0.4", "call OnPlayAtPS", "wait 0.4");
        Assert.Equal(2, GameData.GetCurrentPlayerNo());
        Assert.Contains("active=True", s.Show("loadingObj"));
        s.Do("wait 3");
        Assert.Contains("active=True", s.Show("player[2]"));
    }

    [Fact]
    public void M16_PopUpsAndARefusedSecondTap()
    {
        var s = new Session();
        // ShowPopUp and HidePopUp toggle the named page together with the fade behind it.
        s.Do("call ShowPopUp page_maxPlayer");
        Assert.Contains("active=True", s.Show("fadeObj"));
        Assert.Contains("active=True", s.Show("page_maxPlayer"));
        s.Do("call HidePopUp page_maxPlayer");
        Assert.Contains("active=False", s.Show("fadeObj"));
        Assert.Contains("active=False", s.Show("page_maxPlayer"));
        // The second tap comes while the first transition still runs, and a nonclickable clone is
        // spawned to refuse it.
        s.Do("wait 0.5", "call OnSettingsClick", "call OnSettingsClick");
        Assert.Contains("active=True", s.Show("nonclickable(Clone)"));
    }
}
