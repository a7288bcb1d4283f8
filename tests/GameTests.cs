/*
 * Checks game-wide state held by the event master once the start scene is running: starting vitals
 * and stat points, the seconds clock and its pause while dead, the Tab menu, stats set from the
 * pause menu, and score changes. Each test drives the game with frames, key taps and direct event
 * calls from the shared base class, then reads fields on the master, the vitals and the enemies.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameTests : GameTest
{
    [Fact]
    public void StartingAGameSetsVitalsStartsTheClockAndSwitchesTheControllerOn()
    {
        Assert.Equal((100, 10, 10), (vitals.curHealth, vitals.curEnergy, vitals.curStamina));
        Assert.Equal(5, gameEventMaster.playerAvailableStatPoints);
        Assert.Equal(("Tester", "Hunter"), (gameEventMaster.playerName, gameEventMaster.playerClass));
        Assert.True(player.GetComponent<FPS>().enabled);
        // A little over one second of frames passes, so exactly one whole second has been counted.
        Wait(1.1f);
        Assert.Equal(1, gameEventMaster.playerTime);
    }

    [Fact]
    public void TheClockCountsSecondsStopsAtDeathAndRestartsAtRespawn()
    {
        int sent = 0;
        // Summing every value the clock event sends lets the test compare the event with the
        // field.
        gameEventMaster.PlayerSetTime += value => sent += value;
        Wait(2.5f);
        // After 2.5 seconds only two whole seconds have passed, so the field and the sum of sent
        // values are both 2.
        Assert.Equal((2, 2), (gameEventMaster.playerTime, sent));
        // 100 damage takes the starting 100 health to zero and kills the player; the clock then
        // stays at 2.
        playerMaster.CallPlayerTakesDamageEvent(100);
        Wait(2f);
        Assert.Equal(2, gameEventMaster.playerTime);
        // Return while dead respawns, and the clock resumes from 2, reaching 3 after one more
        // second.
        Tap("Return");
        Wait(1.5f);
        Assert.Equal(3, gameEventMaster.playerTime);
    }

    [Fact]
    public void TabOpensAndClosesTheMenuAndIsIgnoredWhileDead()
    {
        var said = new List<bool>();
        gameEventMaster.MenuToggleInputEvent += said.Add;
        FPS fps = player.GetComponent<FPS>();
        Tap("Tab");
        Assert.False(fps.enabled);
        Tap("Tab");
        Assert.True(fps.enabled);
        playerMaster.CallPlayerTakesDamageEvent(100);
        Tap("Tab");
        // Only the two live presses reach the menu event, true to open and false to close; the
        // press made while dead adds nothing and leaves the controller on.
        Assert.Equal(new[] { true, false }, said);
        Assert.True(fps.enabled);
    }

    [Fact]
    public void StatsFromThePauseMenuChangeMaximaKeepingWhatWasMissingAndPowerSetsHunterDamage()
    {
        playerMaster.CallPlayerTakesDamageEvent(30);
        gameEventMaster.CallPlayerSetStatHealth(150);
        gameEventMaster.CallPlayerSetStatEnergy(20);
        gameEventMaster.CallPlayerSetStatStamina(12);
        // Raising a maximum keeps the shortfall: health at 70 of 100 becomes 120 of 150, while
        // full energy and stamina stay full at 20 and 12.
        Assert.Equal((120, 150, 20, 20, 12, 12), (vitals.curHealth, vitals.maxHealth, vitals.curEnergy, vitals.maxEnergy, vitals.curStamina, vitals.maxStamina));
        gameEventMaster.CallPlayerSetStatPower(3);
        Anim("CallPlaceGlyphEvent");
        Assert.Equal(40, GameObject.Find("Glyph").GetComponentInChildren<GlyphTrap>().glyphDamage);
        Wait(1.5f);
        Anim("CallNewSnareOrbEvent");
        Anim("CallSnareFlickEvent");
        Wait(4.2f);
        // The orb flicked at the new power leaves enemy 2 at 88 once the snare has run out.
        Assert.Equal(88, Enemy<Enemy_Health>(2).enemyHealth);
    }

    [Fact]
    public void ScoreAddsTenForACollectableTwentyForAKillAndTakesFiftyForADeath()
    {
        // Walking back with S reaches the first collectable, worth 10; the kill then adds 20 for
        // 30, and the death takes 50 for -20.
        Input.Press("S");
        Wait(0.6f);
        Assert.Equal(10, gameEventMaster.playerScore);
        Enemy<Enemy_Master>(1).CallEnemyDeductHealthEvent(100);
        Assert.Equal(30, gameEventMaster.playerScore);
        playerMaster.CallPlayerTakesDamageEvent(100);
        Assert.Equal(-20, gameEventMaster.playerScore);
    }
}
