/*
 * Exercises the Hunter class's abilities through animation event messages and held inputs: snare
 * orbs that pin an enemy and deal damage over time, glyph traps that arm, change colour, fire a
 * laser and expire, the empowered weapon, and how animation events map to master events. A glyph
 * reserves energy while it exists, and the glyph tests check that the reservation is back to zero
 * once it is gone.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HunterTests : GameTest
{
    [Fact]
    public void ASnareOrbFlickedAtAnEnemySnaresItForFourSecondsOfDamage()
    {
        Wait(1.5f);
        // Holding Fire1 takes one energy at once, 10 to 9; the orb is then made and flicked by
        // sending the two animation messages as an animation would.
        Input.Press("Fire1");
        Frames(1);
        Assert.Equal(9, vitals.curEnergy);
        Anim("CallNewSnareOrbEvent");
        Anim("CallSnareFlickEvent");
        Wait(0.2f);
        Enemy_Master enemyMaster = Enemy<Enemy_Master>(2);
        Vector3 snaredAt = enemyMaster.transform.position;
        // Shortly after the flick, enemy 2 is snared with its navigation paused and its snare
        // particles shown, and the orb object no longer exists.
        Assert.True(enemyMaster.isSnared && enemyMaster.isNavPaused && Enemy<Enemy_Health>(2).snareParticles.activeSelf);
        Assert.Null(GameObject.Find("SnareOrb"));
        Wait(1.4f);
        // With Fire1 still held, energy has fallen another point to 8.
        Assert.Equal(8, vitals.curEnergy);
        Input.Release("Fire1");
        Wait(2.5f);
        // Once the snare ends, enemy 2 has lost 20 and enemy 1 nothing; enemy 2 is free again and,
        // to two decimal places, still where it was snared.
        Assert.Equal(80, Enemy<Enemy_Health>(2).enemyHealth);
        Assert.Equal(100, Enemy<Enemy_Health>(1).enemyHealth);
        Assert.False(enemyMaster.isSnared || enemyMaster.isNavPaused || Enemy<Enemy_Health>(2).snareParticles.activeSelf);
        Assert.Equal(0f, Vector3.Distance(snaredAt, enemyMaster.transform.position), 2);
    }

    [Fact]
    public void ASnareOrbThatHitsTheEnvironmentIsGone()
    {
        Anim("CallNewSnareOrbEvent");
        // Turning the view 90 degrees before the flick sends the orb into the environment; it
        // exists 0.1 seconds in and is gone by 0.6.
        Input.MoveMouse(90);
        Frames(1);
        Anim("CallSnareFlickEvent");
        Wait(0.1f);
        Assert.NotNull(GameObject.Find("SnareOrb"));
        Wait(0.5f);
        Assert.Null(GameObject.Find("SnareOrb"));
    }

    [Fact]
    public void EverySnareDealsItsTicksAndFinalDeduction()
    {
        Enemy_Master enemyMaster = Enemy<Enemy_Master>(1);
        Enemy_Health health = Enemy<Enemy_Health>(1);
        // Two snares in a row on one enemy check that the second is dealt in full as well.
        foreach (int left in new[] { 80, 60 })
        {
            enemyMaster.CallEnemySnareEvent(5, 4);
            Wait(1.1f);
            // After 1.1 seconds 5 has gone, 100 to 95, and by the end 20 in all, 80; the second
            // snare repeats this, 80 to 75 and then 60.
            Assert.Equal(left + 15, health.enemyHealth);
            Wait(3f);
            Assert.Equal(left, health.enemyHealth);
        }
    }

    [Fact]
    public void AGlyphPlacedOnTheWallTurnsRedFiresItsLaserAtAnEnemyAndIsGone()
    {
        int triggers = 0;
        // Counting Fire2 triggers shows when the glyph arms: none by 1.4 seconds, one by 1.6.
        playerMaster.PlayerFire2TriggerEvent += () => triggers++;
        Input.Press("Fire2");
        Anim("CallPlaceGlyphEvent");
        GameObject glyph = GameObject.Find("Glyph");
        Assert.Equal(1.5f, glyph.transform.position.z, 2);
        // The glyph lands on the wall at z 1.5, and placing it leaves energy at 8 with 2 reserved.
        Assert.Equal((8, 2), (vitals.curEnergy, vitals.reservedEnergy));
        Wait(1.4f);
        Assert.Equal(0, triggers);
        Wait(0.2f);
        Assert.Equal(1, triggers);
        Color color = glyph.GetComponentInChildren<ParticleSystem>().main.startColor;
        // The armed colour is checked loosely, full red with a partial green, so it is neither
        // pure red nor yellow.
        Assert.True(color.r == 1f && color.g > 0.05f && color.g < 0.95f);
        GameObject laser = glyph.GetComponentInChildren<GlyphTrap>().laserBeamParticles;
        // Frames are stepped until the laser object turns on, stopping at 50; it must take at
        // least one frame and turn on before the cap.
        int frames = 0;
        while (!laser.activeSelf && frames++ < 50) Frames(1);
        Assert.InRange(frames, 1, 49);
        // Both enemies still hold 100 each when the laser appears; one frame later the glyph is
        // gone, 25 has been taken from the two together, and no energy is reserved.
        Assert.Equal(200, Enemy<Enemy_Health>(1).enemyHealth + Enemy<Enemy_Health>(2).enemyHealth);
        Frames(1);
        Assert.Null(GameObject.Find("Glyph"));
        Assert.Equal(175, Enemy<Enemy_Health>(1).enemyHealth + Enemy<Enemy_Health>(2).enemyHealth);
        Assert.Equal(0, vitals.reservedEnergy);
    }

    [Fact]
    public void AnUnusedGlyphIsGoneAfterThirtySeconds()
    {
        // Both enemies are killed first so nothing can set the glyph off before it expires.
        Enemy<Enemy_Master>(1).CallEnemyDeductHealthEvent(100);
        Enemy<Enemy_Master>(2).CallEnemyDeductHealthEvent(100);
        Anim("CallPlaceGlyphEvent");
        // Checking either side of 30 seconds pins the expiry within 0.2 seconds.
        Wait(29.9f);
        Assert.NotNull(GameObject.Find("Glyph"));
        Wait(0.2f);
        Assert.Null(GameObject.Find("Glyph"));
        Assert.Equal(0, vitals.reservedEnergy);
    }

    [Fact]
    public void TheEmpoweredWeaponCanDamageTheEnvironment()
    {
        playerMaster.CallEmpowerWeaponSlotUpEvent();
        Assert.True(player.GetComponentInChildren<Hunt>().canDamageEnvironment);
    }

    [Fact]
    public void OtherAnimationEventsRaiseTheAttackColliderAndFireCalls()
    {
        var said = new List<string>();
        playerMaster.PlayerAttackColliderToggleEvent += value => said.Add("collider " + value);
        playerMaster.PlayerFire1AnimationEvent += () => said.Add("fire1 animation");
        playerMaster.PlayerFire2AnimationEvent += () => said.Add("fire2 animation");
        playerMaster.PlayerFire2TriggerEvent += () => said.Add("fire2 trigger");
        foreach (string name in new[] { "CallPunchBeginEvent", "CallPunchImpactEvent", "CallGrabImpactEvent", "CallThrowImpactEvent", "CallBlastFullChargeEvent" }) Anim(name);
        player.GetComponent<PlayerInput>().CallBlastFullChargeEvent();
        // The seven expected entries come from five animation messages and one direct input call,
        // recorded in the order the master raises them.
        Assert.Equal(new[] { "collider True", "fire1 animation", "collider False", "fire2 animation", "fire2 trigger", "fire2 animation", "fire2 animation" }, said);
    }
}
