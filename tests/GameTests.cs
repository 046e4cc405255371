/*
 * Drives the InGame scene through a Session script and checks it as text. Most tests build a
 * Session, sometimes with a setup action that writes saved data, and then start play. They feed
 * steps such as wait, call, trigger, axis and touches to Do, then match substrings of Show output
 * or read GameData. Saved progress carries into a new Session only when keepData is set, which D1
 * relies on. Because the checks are substring matches, number formats and trailing spaces in the
 * expected strings matter.
 */
using UnityEngine;
using Xunit;

/// <summary>The jobs of the "InGame" scene and the saved data, one short test each (G1 to G16, D1 of JOBS.md).</summary>
public class GameTests
{
    [Fact]
    public void G1_RunStartsPausedOnTheSizeOfferAndDecliningFreesTheChosenWhale()
    {
        var s = new Session(() => Session.Unlock(1, 2));
        s.Play(1, 2, decline: false);
        Assert.Contains("active=True", s.Show("player[2]"));
        Assert.Contains("active=False", s.Show("player[1]"));
        Assert.Contains("text=\"Survive For 1 Minute\"", s.Show("pauseTextMissionTxt"));
        Assert.Contains("text=\"WATCH YOUR HEALTH\"", s.Show("messageSubBarText[0]"));
        Assert.Contains("text=\"DOUBLE PRESS TO BOOST\"", s.Show("messageSubBarText[1]"));
        Assert.Contains("active=True", s.Show("page_increaseWhaleSize"));
        // Two seconds pass with the size offer open (decline: false), yet health stays at 1.000
        // and the whale stays kinematic, so the run is held until the offer is answered.
        s.Do("wait 2");
        Assert.Contains("fill=1.000", s.Show("healthImage"));
        Assert.Contains("kinematic=True", s.Show("player[2]"));
        // After declining, one second of play drains health below full, so the absence of
        // fill=1.000 shows the run is live.
        s.Do("call NotInterestedToIncreaseWhaleSize", "wait 1");
        Assert.Contains("kinematic=False", s.Show("player[2]"));
        Assert.DoesNotContain("fill=1.000", s.Show("healthImage"));
    }

    [Fact]
    public void G1_WatchingTheVideoGrowsTheWhaleToItsMax()
    {
        var s = new Session(() => Session.Unlock(1, 2));
        s.Play(1, 2, decline: false);
        // After the watch call and 1.1 seconds, player[2] has scale 0.500 on each axis, which the
        // test name calls its max, and is no longer kinematic.
        s.Do("call WatchToIncreaseWhaleSize", "wait 1.1");
        Assert.Contains("scale=(0.500, 0.500, 0.500)", s.Show("player[2]"));
        Assert.Contains("kinematic=False", s.Show("player[2]"));
    }

    [Fact]
    public void G2_AWhaleAtItsMaxSizeSwimsAtOnceTurnsAndZonesSwitchGravity()
    {
        // Whale 1 is saved with Size 0.4 before play, which puts it at its max, so the size offer
        // stays hidden even with decline: false.
        var s = new Session(() => GameData.SetPlayer("Size", 1, 0.4f));
        s.Play(decline: false);
        Assert.Contains("active=False", s.Show("page_increaseWhaleSize"));
        string rotated = s.Show("ObjectToRotate");
        // With the stick forward for a second, the whale leaves the origin with x still 0 and
        // shows drag 2; releasing the stick later gives drag 5.
        s.Do("axis 0 1", "wait 1");
        string whale = s.Show("player[1]");
        Assert.Contains("pos=(0.000, ", whale);
        Assert.DoesNotContain("pos=(0.000, 0.000, 0.000)", whale);
        Assert.Contains("drag=2", whale);
        Assert.DoesNotContain("forward=(0.000, 0.000, 1.000)", s.Show("parentObj"));
        Assert.DoesNotContain("pos=(0.000, 0.000, 0.000)", s.Show("FollowFish"));
        Assert.NotEqual(rotated.Split(" forward=")[1], s.Show("ObjectToRotate").Split(" forward=")[1]);
        // Air and Water triggers switch gravity on and off and set currentState, each checked
        // after 0.1 seconds.
        s.Do("trigger Air player[1]", "wait 0.1");
        Assert.Contains("gravity=True", s.Show("player[1]"));
        Assert.Contains("currentState=air", s.Show("player[1]"));
        s.Do("trigger Water player[1]", "wait 0.1");
        Assert.Contains("gravity=False", s.Show("player[1]"));
        s.Do("axis 0 0", "wait 0.1");
        Assert.Contains("drag=5", s.Show("player[1]"));
    }

    [Fact]
    public void G3_TheSeaFillsWithEveryKind()
    {
        var s = new Session();
        s.Play();
        // Eight seconds in, 48 fish exist in all, with 10 under SmallFishP and 3 under MantaP, and
        // a spawned jellyfish already moves.
        s.Do("wait 8");
        Assert.Equal(48, Session.Fish());
        Assert.Contains("children=10", s.Show("SmallFishP"));
        Assert.Contains("children=3", s.Show("MantaP"));
        Assert.DoesNotContain("velocity=(0.000, 0.000, 0.000)", s.Show("JellyFish(Clone)"));
    }

    [Fact]
    public void G4_EatingAFishScoresGrowsHealsAndRemovesIt()
    {
        var s = new Session(() => Session.Unlock(2));
        s.Play(2);
        // Health is lowered first because fillAmount clamps at 1, so a heal from a full bar could
        // not show; eating must then give 1.1 times the old fill, for example 0.400 to 0.440,
        // checked to 2 decimals.
        s.Do("wait 1", "call IncreaseHealthByPercentBaseOnHealth -0.5");
        float health = Session.Fill(s.Show("healthImage"));
        s.Do("trigger EatArea SmallFish(Clone)");
        Assert.Contains("text=\"10\"", s.Show("pointText"));
        Assert.Contains("fill=0.050", s.Show("missionFillingBar"));
        Assert.Contains("scale=(0.301, 0.301, 0.301)", s.Show("player[1]"));
        Assert.Contains("anim[Attack", s.Show("player[1]"));
        Assert.Contains("text=\"10\"", s.Show("textPrefab(Clone)"));
        Assert.Contains("active=True", s.Show("bloodEffect(Clone)"));
        Assert.Equal(health * 1.1f, Session.Fill(s.Show("healthImage")), 2);
        // The eaten fish leaves its parent only after a delay: 2.1 seconds on, SmallFishP is down
        // from the 10 of G3 to 9.
        s.Do("wait 2.1");
        Assert.Contains("children=9", s.Show("SmallFishP"));
        // A swordfish bite raises points from 10 to 30, so it is worth 20.
        s.Do("trigger SwordFish(Clone)/MouthArea player[1]");
        Assert.Contains("text=\"30\"", s.Show("pointText"));
    }

    [Fact]
    public void G5_AnAttackerBitesAndHoldsOnForFiveSeconds()
    {
        var s = new Session();
        s.Play();
        s.Do("wait 8", "trigger Cuvier(Clone)/Alert player[1]");
        Assert.Contains("_currentState=attack", s.Show("Cuvier(Clone)"));
        // The Attack trigger plus a collision makes the Cuvier bite: it is parented to
        // cuvierPoint, and biteSpeed is 0.0005 while it holds on.
        s.Do("trigger Cuvier(Clone)/Attack player[1]", "collide Cuvier(Clone) player[1]", "wait 0.1");
        string held = s.Show("Cuvier(Clone)");
        Assert.Contains("parent=cuvierPoint", held);
        Assert.Contains("anim[Attack", held);
        Assert.Contains("biteSpeed=0.0005", s.Show("GameManager"));
        // After five seconds it lets go: an empty parent shows as "parent= ", and the trailing
        // space in "biteSpeed=0 " stops 0.0005 from matching.
        s.Do("wait 5");
        Assert.Contains("parent= ", s.Show("Cuvier(Clone)"));
        Assert.Contains("_currentState=swing", s.Show("Cuvier(Clone)"));
        Assert.Contains("biteSpeed=0 ", s.Show("GameManager"));
    }

    [Fact]
    public void G6_ASpawnPointSpawnsByItsMarkerOncePerTenSeconds()
    {
        var s = new Session();
        s.Play();
        // The first touch of CrabPoint prints Loading Fishes and puts 3 crabs under CrabP; a touch
        // 5 seconds later prints nothing, and one at 10.1 seconds prints again.
        Assert.Contains("Loading Fishes", s.Do("trigger CrabPoint player[1]"));
        Assert.Contains("children=3", s.Show("CrabP"));
        Assert.Contains("pos=(0.000, -40.000, 10.000)", s.Show("Crab(Clone)"));
        Assert.DoesNotContain("Loading Fishes", s.Do("wait 5", "trigger CrabPoint player[1]"));
        Assert.Contains("Loading Fishes", s.Do("wait 5.1", "trigger CrabPoint player[1]"));
        // A treasure point works once: a second after its trigger, the object is gone.
        s.Do("trigger TreasurePoint player[1]", "wait 1");
        Assert.Contains("no object named TreasurePoint", s.Show("TreasurePoint"));
    }

    [Fact]
    public void G7_TreasureGivesCoinsStarsAndAMissionPoint()
    {
        var s = new Session(() => Session.Unlock(5));
        s.Play(5);
        // One opened treasure pays 20 coins and 10 stars and fills the mission bar to 0.500, so
        // two treasures complete it.
        s.Do("trigger TreasurePoint player[1]", "trigger Treasure(Clone) player[1]", "wait 1.1");
        Assert.Equal(20, GameData.GetCoins());
        Assert.Equal(10, GameData.GetStars());
        Assert.Contains("fill=0.500", s.Show("missionFillingBar"));
        Assert.Contains("anim[In", s.Show("Treasure(Clone)"));
        Assert.Contains("scale=(0.756, 0.756, 0.756)", s.Show("treasureObj"));
    }

    [Fact]
    public void G8_EverySecondFastLeapIsAJump()
    {
        var s = new Session(() => Session.Unlock(3));
        s.Play(3);
        // The first Air then Water pair counts nothing; the next Air prints Its Count and fills
        // the bar to 0.333, one third.
        s.Do("wait 2", "axis 0 1", "wait 1");
        s.Do("trigger Air player[1]", "trigger Water player[1]");
        Assert.Contains("fill=0.000", s.Show("missionFillingBar"));
        Assert.Contains("Its Count", s.Do("trigger Air player[1]"));
        Assert.Contains("fill=0.333", s.Show("missionFillingBar"));
        Assert.Contains("active=True", s.Show("waterEffectOut(Clone)"));
        Assert.Contains("playing=True", s.Show("waterSound"));
    }

    [Fact]
    public void G9_EatingTheTargetFillsTheBarGivesGemsAndCompletes()
    {
        var s = new Session(() => Session.Unlock(9));
        s.Play(9);
        s.Do("wait 6");
        // G4 sees an eaten fish gone after 2.1 seconds, and the same wait comes before each next
        // Tuna bite; five bites fill the bar.
        for (int i = 0; i < 5; i++) s.Do("trigger EatArea Tuna(Clone)", "wait 2.1");
        Assert.Contains("fill=1.000", s.Show("missionFillingBar"));
        Assert.Contains("fill=1.000", s.Show("gemsBarImage"));
        Assert.True(GameData.IsMissionUnlock(10));
        Assert.Contains("text=\"MISSION COMPLETED\"", s.Show("messageSubBarText[0]"));
        // OnHome after completion shows the completed title and pays out 3 gems for mission 9,
        // coins of 870 + 2 and 550 stars.
        s.Do("call OnHome", "wait 1.1");
        Assert.Contains("active=True", s.Show("comTitle"));
        Assert.Equal(3, GameData.GetMissionGems(9));
        Assert.Equal(870 + 2, GameData.GetCoins());
        Assert.Equal(550, GameData.GetStars());
    }

    [Fact]
    public void G9_SurviveCountsSecondsAndTheTimerShowsMinutes()
    {
        var s = new Session();
        s.Play();
        // Thirty of sixty seconds fills the survive bar to 0.500; health is then topped up because
        // G10 shows the whale dead by 41 seconds.
        s.Do("wait 30");
        Assert.Contains("text=\"30\"", s.Show("onlySecondsText"));
        Assert.Contains("fill=0.500", s.Show("missionFillingBar"));
        s.Do("call IncreaseHealthByPercentBaseOnHealth 1", "wait 30.1");
        Assert.Contains("text=\"MISSION COMPLETED\"", s.Show("messageSubBarText[1]"));
        Assert.True(GameData.IsMissionUnlock(2));
        // Five seconds past the minute, onlySecondsText is blank and the timer reads 1 minute 5
        // seconds.
        s.Do("wait 5");
        Assert.Contains("text=\"\"", s.Show("onlySecondsText"));
        Assert.Contains("text=\"1\"", s.Show("minutesText"));
        Assert.Contains("text=\"5\"", s.Show("SecondsText"));
    }

    [Fact]
    public void G10_HealthDrainsWarnsAndTheWhaleDies()
    {
        var s = new Session();
        s.Play();
        // Without food, health drains to 0 within 41 seconds and Health Critical is printed; the
        // result panel appears only 1.5 seconds after death.
        string printed = s.Do("wait 41");
        Assert.Contains("Health Critical", printed);
        Assert.Contains("fill=0.000", s.Show("healthImage"));
        Assert.Contains("isDie=True", s.Show("player[1]"));
        Assert.Contains("active=False", s.Show("resultPanel"));
        s.Do("wait 1.5");
        Assert.Contains("active=True", s.Show("resultPanel"));
        Assert.Contains("active=True", s.Show("failedTitle"));
    }

    [Fact]
    public void G11_TwoTouchesBoostUntilReleased()
    {
        var s = new Session();
        s.Play();
        // Two touches hold the boost at force 3 and drain runImage; with no touches, force returns
        // to 1 and two seconds refill the bar.
        s.Do("touches 2", "wait 0.5");
        Assert.Contains("boostForce=3", s.Show("player[1]"));
        Assert.DoesNotContain("fill=1.000", s.Show("runImage"));
        s.Do("touches 0", "wait 0.1");
        Assert.Contains("boostForce=1", s.Show("player[1]"));
        s.Do("wait 2");
        Assert.Contains("fill=1.000", s.Show("runImage"));
    }

    [Fact]
    public void G12_SwordfishAndHammersharksUpgradeTheWhaleInPlay()
    {
        var s = new Session(() => Session.Unlock(1, 3));
        s.Play(1, 3);
        // After one swordfish and one hammershark bite, player[3] shows boostSpeed 1.025 and
        // forceSpeed 13.02; the trailing spaces stop longer numbers from matching.
        s.Do("wait 5", "trigger SwordFish(Clone)/MouthArea player[3]", "trigger HammerShark(Clone)/MouthArea player[3]");
        Assert.Contains("boostSpeed=1.025 ", s.Show("player[3]"));
        Assert.Contains("forceSpeed=13.02 ", s.Show("player[3]"));
        // Four more swordfish bites, each after 2.1 seconds, leave Speed saved as "13.1" for whale
        // 3 in GameData.
        for (int i = 0; i < 4; i++) s.Do("wait 2.1", "trigger SwordFish(Clone)/MouthArea player[3]");
        Assert.Equal("13.1", GameData.GetPlayer("Speed", 3));
    }

    [Fact]
    public void G13_PauseFreezesTheRunAndRetryShowsTheResultAndPaysTheRewardOnce()
    {
        var s = new Session(() => Session.Unlock(5));
        s.Play(5);
        // Health read while paused must be unchanged after three seconds, and must differ after a
        // second of play.
        s.Do("wait 1", "call ShowPausePage");
        string health = s.Show("healthImage");
        s.Do("wait 3");
        Assert.Equal(health, s.Show("healthImage"));
        Assert.Contains("active=True", s.Show("pausePanel"));
        s.Do("call HidePausePage", "wait 1");
        Assert.NotEqual(health, s.Show("healthImage"));
        // Two mission values are collected and health is emptied; Retry from pause then shows the
        // result over the pause panel, and after 2.1 seconds coins and stars read 1100 and 720.
        s.Do("call OnMissionValueCollected", "call OnMissionValueCollected", "call IncreaseHealthByPercentBaseOnHealth -1", "wait 0.1");
        s.Do("call ShowPausePage", "call OnRetryAtPause");
        Assert.Contains("active=True", s.Show("resultPanel"));
        Assert.Contains("active=False", s.Show("pausePanel"));
        s.Do("wait 2.1");
        Assert.Equal((1100, 720), (GameData.GetCoins(), GameData.GetStars()));
    }

    [Fact]
    public void G14_ResultSavesTheNextMissionAndClosesToWhaleSelection()
    {
        var s = new Session();
        s.Play();
        // A survive bonus of 15 plus a treasure bonus of 10 make the total of 25, and mission 2 is
        // saved as current.
        s.Do("wait 2.5", "trigger TreasurePoint player[1]", "trigger Treasure(Clone) player[1]", "call OnHome", "wait 1");
        Assert.Contains("active=True", s.Show("resultPanel"));
        Assert.Contains("text=\"15\"", s.Show("surviveBonus_Txt_COM"));
        Assert.Contains("text=\"10\"", s.Show("bonusObjTxt_COM"));
        Assert.Contains("text=\"25\"", s.Show("totalTxt_COM"));
        Assert.Equal(2, GameData.GetCurrentMissionNo());
        // The rate panel hides the result; after it closes, the coin video brings coins to 120 and
        // shows its success page.
        s.Do("call ShowRatePanel");
        Assert.Contains("active=False", s.Show("resultPanel"));
        s.Do("call OnCloseRatePanel", "call WatchToGetCoinsAtResult");
        Assert.Equal(120, GameData.GetCoins());
        Assert.Contains("active=True", s.Show("page_successGetCoinsAtResult"));
        // Closing the result shows loading; after 3.1 seconds the feature panel plays its In
        // animation while the menu title does not.
        s.Do("call OnResultClose");
        Assert.Contains("active=True", s.Show("loadingObj"));
        s.Do("wait 3.1");
        Assert.Contains("anim[In", s.Show("featurePanel_PS"));
        Assert.DoesNotContain("anim[In", s.Show("title_Menu"));
    }

    [Fact]
    public void G15_EffectsGoAfterTheirTimeAndSoundsStayOffWhenOff()
    {
        // Sound is switched off through PlayerPrefs before play, so the attack sound must not play
        // on a bite.
        var s = new Session(() => PlayerPrefs.SetString("Sound", "Off"));
        s.Play();
        s.Do("wait 1", "trigger EatArea SmallFish(Clone)");
        Assert.Contains("playing=False", s.Show("attackSound"));
        s.Do("wait 3.5");
        Assert.Contains("no object named bloodEffect(Clone)", s.Show("bloodEffect(Clone)"));
        Assert.Contains("MyUIAnimator: mat_MainTex=(", s.Show("MyUIAnimator"));
    }

    [Fact]
    public void G16_InGameServices()
    {
        var s = new Session();
        s.Play();
        // Each service is checked only by a line it prints, not by scene state; the pause page is
        // expected to print show ad levelpas.
        string printed = s.Do("call ShowLeaderboard", "call ShowAchivments", "call Share", "call Rate", "call FacebookLike", "call MoreGames", "call ShowPausePage", "wait 0.1");
        foreach (string line in new[] { "show leaderboard", "show achievements", "post message", "OpenURL market://", "OpenURL https://www.facebook.com/", "OpenURL https://play.google.com/", "show ad levelpas" })
            Assert.Contains(line, printed);
    }

    [Fact]
    public void D1_ProgressSurvivesFromOneRunToTheNext()
    {
        var s = new Session();
        // Progress made in one Session is read in a new one built with keepData: true: 1000 coins
        // and 1000 stars, and mission 2 both unlocked and current.
        s.Choose(2);
        s.Do("call OnUnlockMission", "call WatchVideo3Times");
        s.Choose(2);
        s = new Session(keepData: true);
        Assert.Contains("text=\"1000\"", s.Show("coinsTxt"));
        Assert.Contains("text=\"1000\"", s.Show("starsTxt"));
        Assert.True(GameData.IsMissionUnlock(2));
        Assert.Equal(2, GameData.GetCurrentMissionNo());
    }
}
