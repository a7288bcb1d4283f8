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
        Wait(1.1f);
        Assert.Equal(1, gameEventMaster.playerTime);
    }
}
