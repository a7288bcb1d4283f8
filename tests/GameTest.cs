using UnityEngine;
using Xunit;

// The engine keeps one world: tests run one at a time, each from a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's scene for a Hunter and starts the game; helpers drive it as a player does.</summary>
public abstract class GameTest
{
    protected readonly GameEvent_Master gameEventMaster;
    protected readonly GameObject player;
    protected readonly Player_Master playerMaster;
    protected readonly PlayerVitals vitals;

    protected GameTest(string playerClass = "Hunter")
    {
        gameEventMaster = Scene.Load(playerClass);
        Scene.Begin(gameEventMaster, "Tester", playerClass);
        player = GameObject.Find("PlayerObject");
        playerMaster = player.GetComponent<Player_Master>();
        vitals = player.GetComponent<PlayerVitals>();
        Frames(1);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.RunFrame();
    }

    protected static void Wait(float seconds) => Frames((int)System.Math.Round(seconds / Time.deltaTime));

    protected static void Tap(string key)
    {
        Input.Press(key);
        Frames(1);
        Input.Release(key);
        Frames(1);
    }

    protected static T Enemy<T>(int number) => GameObject.Find("Enemy" + number).GetComponent<T>();

    protected void Anim(string methodName) => player.GetComponentInChildren<PlayerAnimationEventCaller>().SendMessage(methodName);
}
