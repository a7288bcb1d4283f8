/*
 * Covers player movement, sprinting and jumping, health, energy and stamina rules, hazard zones,
 * collectables, respawn, game over and weapon keys, driving the running scene with held keys,
 * mouse turns and direct master calls and reading back positions, speeds and vitals. The game-over
 * tests point the leaderboard URL at a local port: one runs a local server there and reads back
 * the posted row, the other leaves the port closed and checks the console output names it.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    /// <summary>
    /// Only horizontal speed counts, so vertical velocity from jumps or falls is dropped.
    /// </summary>
    float Speed => new Vector3(player.GetComponent<Rigidbody>().velocity.x, 0, player.GetComponent<Rigidbody>().velocity.z).magnitude;

    [Fact]
    public void KeysMoveThePlayerWhereItFacesAndTheMouseTurnsIt()
    {
        int forward = 0;
        gameEventMaster.PlayerInputForwardEvent += () => forward++;
        Input.Press("W");
        Wait(0.4f);
        Input.Release("W");
        Frames(1);
        // Holding W for 0.4 seconds raises the forward event once, not every frame, and moves the
        // player about 2 along z.
        Assert.Equal(1, forward);
        Assert.InRange(player.transform.position.z, 1.9f, 2.1f);
        Input.MoveMouse(45);
        Input.Press("S");
        Wait(0.4f);
        Input.Release("S");
        Frames(1);
        // After a 45 degree mouse turn, holding S as long moves the player about 2 along negative
        // x and leaves z where it was.
        Assert.InRange(player.transform.position.x, -2.1f, -1.9f);
        Assert.InRange(player.transform.position.z, 1.9f, 2.1f);
    }

    [Fact]
    public void SprintingSpendsStaminaAndItRegeneratesAfterLettingGo()
    {
        Input.Press("W");
        Frames(1);
        Input.Press("LeftShift");
        Wait(2.1f);
        Assert.Equal(10f, Speed, 2);
        // Sprinting reaches speed 10 and has spent 2 stamina, 10 to 8, in 2.1 seconds.
        Assert.Equal(8, vitals.curStamina);
        Input.Release("LeftShift");
        Wait(1.8f);
        // For 1.8 seconds after letting go, speed is back to walking at 5 and stamina has not
        // grown; it is 9 by 2.3 seconds and 10 by 2.9.
        Assert.Equal((5f, 8), ((float)System.Math.Round(Speed, 2), vitals.curStamina));
        Wait(0.5f);
        Assert.Equal(9, vitals.curStamina);
        Wait(0.6f);
        Assert.Equal(10, vitals.curStamina);
    }

    [Fact]
    public void StaminaRunningOutEndsTheSprintAndOnlyStaminaLetsItStartAgain()
    {
        gameEventMaster.CallPlayerSetStatStamina(1);
        Input.Press("W");
        Frames(1);
        Input.Press("LeftShift");
        Wait(1.1f);
        // With a stamina maximum of 1, a second of sprinting empties it and speed falls back to 5.
        Assert.Equal((0, 5f), (vitals.curStamina, (float)System.Math.Round(Speed, 2)));
        Input.Release("LeftShift");
        Frames(1);
        // At zero stamina a fresh press of Shift does not sprint; 2.2 seconds after release
        // stamina is 1 and Shift gives speed 10 again.
        Input.Press("LeftShift");
        Frames(2);
        Assert.Equal(5f, Speed, 2);
        Input.Release("LeftShift");
        Wait(2.2f);
        Assert.Equal(1, vitals.curStamina);
        Input.Press("LeftShift");
        Frames(2);
        Assert.Equal(10f, Speed, 2);
    }

    [Fact]
    public void JumpingSpendsStaminaWhileThereIsSomeAndRestartsItsRegeneration()
    {
        gameEventMaster.CallPlayerSetStatStamina(1);
        Tap("Space");
        Assert.Equal(0, vitals.curStamina);
        Assert.True(player.transform.position.y > 0.05f);
        Wait(1f);
        // The second jump, made at zero stamina, does not lift the player, yet stamina is back to
        // 1 only 1.2 seconds after it.
        Tap("Space");
        Assert.Equal(0f, player.transform.position.y, 2);
        Wait(1.2f);
        Assert.Equal(1, vitals.curStamina);
    }

    [Fact]
    public void DamageKillsOnceAtZeroAndHealingStopsAtTheMaximum()
    {
        int deaths = 0;
        gameEventMaster.PlayerDeathEvent += () => deaths++;
        playerMaster.CallPlayerTakesDamageEvent(30);
        playerMaster.CallPlayerHealsDamageEvent(50);
        // 30 damage then 50 healing stops at the maximum of 100.
        Assert.Equal(100, vitals.curHealth);
        playerMaster.CallPlayerTakesDamageEvent(100);
        playerMaster.CallPlayerTakesDamageEvent(10);
        // The extra 10 damage at zero neither takes health below zero nor counts a second death,
        // and the single death costs 50 score.
        Assert.Equal((0, 1, -50, false), (vitals.curHealth, deaths, gameEventMaster.playerScore, gameEventMaster.isPlayerAlive));
    }

    [Fact]
    public void ABurnZoneCostsTenHealthASecondWhileTouchedAndLeavesEnergyAlone()
    {
        Input.Press("D");
        Wait(0.9f);
        Input.Release("D");
        Wait(2.1f);
        // Walking right into the burn zone and waiting costs 20 health, down to 80.
        Assert.Equal(80, vitals.curHealth);
        Input.Press("A");
        Wait(0.6f);
        Input.Release("A");
        Wait(2f);
        // Health stays at 80 after walking back left, and energy on the master is still 10.
        Assert.Equal((80, 10), (vitals.curHealth, gameEventMaster.playerEnergy));
    }

    [Fact]
    public void AKillZoneKillsAtOnce()
    {
        Input.Press("A");
        Wait(0.8f);
        Assert.False(gameEventMaster.isPlayerAlive);
    }

    [Fact]
    public void SpendingEnergyCutsFire1AtZeroAndFire2AtOneUntilItRegenerates()
    {
        playerMaster.CallPlayerSpendsEnergyEvent(10);
        Wait(1.9f);
        // Energy stays at 0 for 1.9 seconds with both fire flags off; at 1 Fire1 is allowed, and
        // Fire2 only from 2.
        Assert.Equal((0, false, false), (vitals.curEnergy, playerMaster.canFire1, playerMaster.canFire2));
        Wait(0.3f);
        Assert.Equal((1, true, false), (vitals.curEnergy, playerMaster.canFire1, playerMaster.canFire2));
        Wait(0.5f);
        Assert.Equal((2, true, true), (vitals.curEnergy, playerMaster.canFire1, playerMaster.canFire2));
    }

    [Fact]
    public void ReservedEnergyCapsRegenerationUntilItIsGivenBack()
    {
        playerMaster.CallPlayerReservesEnergyEvent(2);
        playerMaster.CallPlayerSpendsEnergyEvent(10);
        Wait(10f);
        // With 2 reserved, ten seconds of regeneration stop at 8; giving the 2 back lets it reach
        // 10.
        Assert.Equal(8, vitals.curEnergy);
        playerMaster.CallPlayerUnReservesEnergyEvent(2);
        Wait(3f);
        Assert.Equal(10, vitals.curEnergy);
        playerMaster.CallPlayerReservesEnergyEvent(2);
        playerMaster.CallPlayerNotFire1InputEvent();
        Wait(3f);
        Assert.Equal(10, vitals.curEnergy);
    }

    [Fact]
    public void WalkingIntoACollectableHidesItAndSendsItsItem()
    {
        var gained = new List<Item>();
        gameEventMaster.PlayerGainsCollectableEvent += gained.Add;
        GameObject collectable = GameObject.Find("Collectable1");
        Input.Press("S");
        Wait(0.6f);
        Assert.False(collectable.activeSelf);
        // The item sent is the one on the collectable, sent once.
        Assert.Equal(new[] { collectable.GetComponent<Item>() }, gained);
    }

    [Fact]
    public void ReturnWhileDeadRespawnsAtTheSpawnPointWithFullVitalsAndTheClassWeapon()
    {
        Input.Press("D");
        Wait(0.5f);
        Input.Release("D");
        playerMaster.CallPlayerSpendsStaminaEvent(5);
        playerMaster.CallPlayerTakesDamageEvent(100);
        Hunt hunt = player.GetComponentInChildren<Hunt>();
        // The player has moved, spent stamina and died, and the weapon script is switched off, so
        // the respawn must restore all of these.
        hunt.enabled = false;
        Tap("Return");
        // Respawn puts the player at 0, 0, -1 with full vitals, removes Enemy1, clears the current
        // spawn point and switches the class weapon back on.
        Assert.Equal((0f, 0f, -1f), (player.transform.position.x, player.transform.position.y, player.transform.position.z));
        Assert.Equal((100, 10, 10), (vitals.curHealth, vitals.curEnergy, vitals.curStamina));
        Assert.Null(GameObject.Find("Enemy1"));
        Assert.Null(gameEventMaster.playerSpawnPositionCurrent);
        Assert.Equal(("Hunter", true), (playerMaster.playerClass, hunt.enabled));
        Wait(1.1f);
        Assert.Equal(1, gameEventMaster.playerTime);
    }

    [Fact]
    public async System.Threading.Tasks.Task ReturnWhileDeadWithNoSpawnPointPostsTheScoreToTheLeaderboard()
    {
        int port = FreePort();
        string file = Path.GetTempFileName();
        // The local server stores each posted row in the temporary file and returns the stored
        // rows on a GET.
        HttpListener server = LeaderboardServer.Start(port, file);
        try
        {
            GameObject.Find("GameEventObject").GetComponent<DataInserter>().insertUserURL = $"http://localhost:{port}/";
            Wait(1.1f);
            // Two deaths at 50 each give the -100 score in the expected row.
            playerMaster.CallPlayerTakesDamageEvent(100);
            Tap("Return");
            playerMaster.CallPlayerTakesDamageEvent(100);
            Tap("Return");
            Tap("Return");
            string rows = await new HttpClient().GetStringAsync($"http://localhost:{port}/");
            // The server returns a single tab-separated line ending in a newline.
            Assert.Equal($"Tester\t3\t-100\t{gameEventMaster.playerTime}\n", rows);
        }
        finally
        {
            // Stopping the server and deleting the file in finally frees both even when an
            // assertion fails.
            server.Stop();
            File.Delete(file);
        }
    }

    [Fact]
    public void GameOverWithTheLeaderboardDownLogsTheError()
    {
        int port = FreePort();
        GameObject.Find("GameEventObject").GetComponent<DataInserter>().insertUserURL = $"http://localhost:{port}/";
        TextWriter console = System.Console.Out;
        var log = new StringWriter();
        // Console output is captured so the logged error can be searched.
        System.Console.SetOut(log);
        try
        {
            // Destroying the current spawn point means Return while dead posts the score, and with
            // nothing listening on the port the post fails.
            gameEventMaster.CallDestroySpawnPointEvent(gameEventMaster.playerSpawnPositionCurrent);
            playerMaster.CallPlayerTakesDamageEvent(100);
            Tap("Return");
        }
        finally
        {
            // The console is restored before asserting, so output from a failing assertion and
            // later tests is not lost.
            System.Console.SetOut(console);
        }
        Assert.Contains($"localhost:{port}", log.ToString());
    }

    static int FreePort()
    {
        // Binding to port 0 lets the system choose a free port, and stopping the probe releases it
        // for the test to use.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    [Fact]
    public void WeaponKeysOneToFourChangeTheEquippedWeaponToSlotsZeroToThree()
    {
        var slots = new List<int>();
        playerMaster.PlayerChangeEquippedWeapon += slots.Add;
        foreach (string key in new[] { "Alpha1", "Alpha2", "Alpha3", "Alpha4" }) Tap(key);
        // Keys 1 to 4 select slots 0 to 3 in order, one change per key.
        Assert.Equal(new[] { 0, 1, 2, 3 }, slots);
    }
}
