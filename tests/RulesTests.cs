/*
 * Checks the rules the menu jobs rest on: GameData defaults and unlock strings, score-to-coin
 * steps, gems, upgrade counters, message slots, fish behaviour, spawn waves, drag and some menu
 * returns. Most tests start a run through Session.Play, which chooses a mission, browses to a
 * whale, plays and declines the size offer. They then drive triggers, collisions, input axes and
 * waits by name. Asserts read GameData, PlayerPrefs or the state text from show.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RulesTests
{
    [Fact]
    public void GameData_DefaultsKeysAndUnlockOnlyOnTrue()
    {
        // Only the Session is constructed, so every value read here is the default of a fresh
        // file.
        new Session();
        Assert.Equal((0, 0, 0, 1, 1), (GameData.GetCoins(), GameData.GetStars(), GameData.GetHighScore(), GameData.GetCurrentMissionNo(), GameData.GetCurrentPlayerNo()));
        // Whale 2's Speed reads "10", and that same value is found in PlayerPrefs under
        // Player2Speed, while Colour defaults to "0".
        Assert.Equal("10", GameData.GetPlayer("Speed", 2));
        Assert.Equal("10", PlayerPrefs.GetString("Player2Speed"));
        Assert.Equal("0", GameData.GetPlayer("Colour", 2));
        // Mission 1 and whale 1 begin unlocked.
        Assert.True(GameData.IsMissionUnlock(1) && GameData.IsPlayerUnlock(1));
        // Only the exact string "true" unlocks: "yes" and "True" both leave mission 2 and whale 2
        // locked.
        GameData.SetMissionUnlockTo("yes", 2);
        GameData.SetPlayerUnlockTo("True", 2);
        Assert.False(GameData.IsMissionUnlock(2) || GameData.IsPlayerUnlock(2));
        GameData.SetMissionUnlockTo("true", 2);
        Assert.True(GameData.IsMissionUnlock(2));
        Assert.Equal((0.2f, 0.3f), (GameData.GetPlayerFeature(6).minSize, GameData.GetPlayerFeature(6).maxSize));
        // Mission 17 comes back through GetMission's out parameter.
        MissionsHandler.GetMission(17, out Mission other);
        Assert.Equal(("EatSF", 20, 500, 500), (other.missionType, other.missionValue, other.starsReward, other.coinsReward));
    }

    [Fact]
    public void Score_TheCoinThresholdGrowsByTheScoreReached()
    {
        var s = new Session();
        // Traced: a score of 99 pays nothing, reaching 100 brings 2 coins, 199 keeps 2, and 200
        // brings 4. The high score follows to 200, and the coin text pads to two digits.
        s.Play();
        s.Do("call IncreaseScoreBy 99");
        Assert.Equal(0, GameData.GetCoins());
        s.Do("call IncreaseScoreBy 1", "call IncreaseScoreBy 99");
        Assert.Equal(2, GameData.GetCoins());
        s.Do("call IncreaseScoreBy 1");
        Assert.Equal(4, GameData.GetCoins());
        Assert.Equal(200, GameData.GetHighScore());
        Assert.Contains("text=\"04\"", s.Show("coinsText"));
    }

    [Fact]
    public void Gems_ComeStrictlyInOrder()
    {
        // Mission 5 and whale 1 are unlocked so that Play can start mission 5.
        var s = new Session(() => Session.Unlock(5));
        s.Play(5);
        // Two collected values complete mission 5. Going home and waiting then leaves 3 gems saved
        // for it.
        s.Do("call OnMissionValueCollected", "call OnMissionValueCollected");
        Assert.Contains("text=\"MISSION COMPLETED\"", s.Show("messageSubBarText[0]"));
        s.Do("call OnHome", "wait 1.1");
        Assert.Equal(3, GameData.GetMissionGems(5));
    }

    [Fact]
    public void Upgrades_StepWhenACounterReachesItsMarkRestartFromZeroAndStopAtTheWhalesMax()
    {
        var s = new Session();
        s.Play();
        // Traced: weight 999, boost 99 and speed 99 stay below their marks (Size 0.3, Boost 1,
        // Speed 7). Then 20, 1 and 2 more cross them, stepping to 0.4, 1.1 and 7.1.
        s.Do("call IncreaseWeight 999", "call IncreaseBoost 99", "call IncreaseSpeed 99");
        Assert.Equal(("0.3", "1", "7"), (GameData.GetPlayer("Size", 1), GameData.GetPlayer("Boost", 1), GameData.GetPlayer("Speed", 1)));
        s.Do("call IncreaseWeight 20", "call IncreaseBoost 1", "call IncreaseSpeed 2");
        Assert.Equal(("0.4", "1.1", "7.1"), (GameData.GetPlayer("Size", 1), GameData.GetPlayer("Boost", 1), GameData.GetPlayer("Speed", 1)));
        // Speed 99 no longer steps because its counter restarted from zero. Weight 1000 changes
        // nothing because whale 1 is at Size 0.4, the maximum M10 reaches.
        s.Do("call IncreaseSpeed 99", "call IncreaseWeight 1000");
        Assert.Equal(("0.4", "7.1"), (GameData.GetPlayer("Size", 1), GameData.GetPlayer("Speed", 1)));
    }

    [Fact]
    public void Messages_ATextWhileBothSlotsAreBusyReplacesSlotZero()
    {
        var s = new Session();
        s.Play();
        // Both slots are busy after these triggers, with the treasure text in slot 0 and the boost
        // hint in slot 1.
        s.Do("trigger TreasurePoint player[1]", "trigger Treasure(Clone) player[1]");
        Assert.Contains("text=\"You Get Some Coins and Stars\"", s.Show("messageSubBarText[0]"));
        Assert.Contains("text=\"DOUBLE PRESS TO BOOST\"", s.Show("messageSubBarText[1]"));
        // Another treasure taken while both slots are busy still pays, bringing coins to 20 after
        // two treasures.
        s.Do("trigger Treasure(Clone) player[1]");
        Assert.Equal(20, GameData.GetCoins());
    }

    [Fact]
    public void FishAI_TargetsFollowTheMissionType()
    {
        var s = new Session(() => Session.Unlock(6));
        // Mission 6 makes HammerShark a target, while small fish and swordfish are not.
        s.Play(6);
        s.Do("wait 5");
        Assert.Contains("isTarget=True", s.Show("HammerShark(Clone)"));
        Assert.Contains("isTarget=False", s.Show("SmallFish(Clone)"));
        Assert.Contains("isTarget=False", s.Show("SwordFish(Clone)"));
    }

    [Fact]
    public void FishAI_AlertJellyfishSmallFishCrabsAndAir()
    {
        var s = new Session();
        s.Play();
        // The three-second wait lets fish appear. An alert sets a jellyfish's forwardMovement to 2
        // and a small fish's to 5.
        s.Do("wait 3", "trigger JellyFish(Clone)/Alert player[1]", "trigger SmallFish(Clone)/Alert player[1]");
        Assert.Contains("forwardMovement=2 ", s.Show("JellyFish(Clone)"));
        Assert.Contains("forwardMovement=5 ", s.Show("SmallFish(Clone)"));
        // The crab point turns the crab's gravity on, and about a second later it is off again.
        s.Do("trigger CrabPoint player[1]", "wait 0.5");
        Assert.Contains("gravity=True", s.Show("Crab(Clone)"));
        s.Do("wait 0.6");
        Assert.Contains("gravity=False", s.Show("Crab(Clone)"));
        int fish = Session.Fish();
        // Air meeting a crab's alert area removes one fish from the sea.
        s.Do("trigger Crab(Clone)/Alert Air");
        Assert.Equal(fish - 1, Session.Fish());
    }

    [Fact]
    public void MouthArea_SparesAnAttackerWhileItBitesHoldsOnOrHasJustLetGo()
    {
        var s = new Session();
        s.Play();
        // The swordfish triggers its attack first, so the mouth area spares it while it bites. Two
        // seconds later the same contact eats it.
        s.Do("wait 8", "trigger SwordFish(Clone)/Attack player[1]", "trigger SwordFish(Clone)/MouthArea player[1]");
        Assert.Contains("_currentState=swing", s.Show("SwordFish(Clone)"));
        s.Do("wait 2", "trigger SwordFish(Clone)/MouthArea player[1]");
        Assert.Contains("_currentState=dieeaten", s.Show("SwordFish(Clone)"));
        // After an alert and a collision, Cuvier is holding on, so the mouth leaves it at state
        // none. It is still spared 5.1 seconds later, just after letting go, and is eaten one
        // second after that.
        s.Do("trigger Cuvier(Clone)/Alert player[1]", "collide Cuvier(Clone) player[1]", "trigger Cuvier(Clone)/MouthArea player[1]");
        Assert.Contains("_currentState=none", s.Show("Cuvier(Clone)"));
        s.Do("wait 5.1", "trigger Cuvier(Clone)/MouthArea player[1]");
        Assert.Contains("_currentState=swing", s.Show("Cuvier(Clone)"));
        s.Do("wait 1", "trigger Cuvier(Clone)/MouthArea player[1]");
        Assert.Contains("_currentState=dieeaten", s.Show("Cuvier(Clone)"));
    }

    [Fact]
    public void EatArea_TakesOnlySmallFish()
    {
        var s = new Session();
        s.Play();
        // The swordfish is not a small fish, so it keeps swimming and no points text appears.
        s.Do("wait 5", "trigger EatArea SwordFish(Clone)");
        Assert.Contains("_currentState=swing", s.Show("SwordFish(Clone)"));
        Assert.Contains("text=\"\"", s.Show("pointText"));
    }

    [Fact]
    public void HandleSpawns_SendsAWaveWhenTheEatenCatchUpUnlessTheSeaIsFull()
    {
        var s = new Session();
        s.Play();
        s.Do("wait 8");
        // The eaten count is set to 47, so this bite makes 48, and the assert expects 48 + 10 fish
        // afterwards.
        FishPrefabContainer.numberOfFishesEated = 47;
        s.Do("trigger EatArea SmallFish(Clone)", "wait 0.1");
        Assert.Equal(48 + 10, Session.Fish());
        s.Do("wait 8");
        (FishPrefabContainer.numberOfFishesSpawn, FishPrefabContainer.numberOfFishesEated) = (200, 199);
        int fish = Session.Fish();
        s.Do("trigger EatArea SmallFish(Clone)", "wait 0.1");
        Assert.Equal(fish, Session.Fish());
    }

    [Fact]
    public void Whale_DragFollowsTheSpeedTable()
    {
        var s = new Session(() => Session.Unlock(1, 4));
        // Whale 4 moving right gets a drag of 4 from the speed table.
        s.Play(1, 4);
        s.Do("axis 1 0", "wait 0.1");
        Assert.Contains("drag=4", s.Show("player[4]"));
    }

    [Fact]
    public void Menu_WhaleSelectionReopensOnTheBrowsedWhale()
    {
        var s = new Session();
        s.Choose(1);
        // Browsing to whale 2, backing out and reopening a mission returns to whale 2, still
        // locked at 6000.
        s.Do("call OnNextPS", "wait 0.4", "key escape", "wait 0.5", "click Mission1", "wait 0.5");
        Assert.Contains("active=True", s.Show("BuyButton"));
        Assert.Contains("text=\"6000\"", s.Show("priceText"));
    }

    [Fact]
    public void Menu_StoreBackReturnsToWhaleSelection()
    {
        var s = new Session();
        s.Choose(1);
        // When the store opens from whale selection, escape returns there and not to the missions
        // page.
        s.Do("call OnPlusClick", "wait 0.5", "key escape", "wait 0.5");
        Assert.Contains("anim[In", s.Show("featurePanel_PS"));
        Assert.DoesNotContain("anim[In", s.Show("panelT_Mission"));
    }

    [Fact]
    public void Like_ReturningWithinEightSecondsPaysNothing()
    {
        var s = new Session();
        // Returning after 7 seconds pays nothing, and the later return, 9 seconds after the call,
        // pays nothing either.
        s.Do("call OnfacebookLike", "wait 7", "focus 1", "wait 2", "focus 1");
        Assert.Equal(0, GameData.GetCoins());
        Assert.Contains("active=False", s.Show("page_getStarsAndCoins"));
    }
}
