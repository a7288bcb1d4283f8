// The start: loads the scene, starts the game for NAME and CLASS, then reads commands, one a line,
// until its input ends, running the frames and printing what the game reports.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // With no arguments the name defaults to "Player".
        string playerName = args.Length > 0 ? args[0] : "Player";
        // Only the exact spellings "Fighter" and "Caster" are kept. Anything else, including
        // "fighter" or a missing second argument, becomes "Hunter", which Scene.Load turns into
        // the Hunt weapon.
        string playerClass = args.Length > 1 && (args[1] == "Fighter" || args[1] == "Caster") ? args[1] : "Hunter";
        // Report subscribes before Begin, so any report raised while the name, the class and the
        // start are set is already printed.
        GameEvent_Master gameEventMaster = Scene.Load(playerClass);
        Report(gameEventMaster);
        Scene.Begin(gameEventMaster, playerName, playerClass);
        Console.WriteLine($"{playerName} the {playerClass} is in the game. Commands: down KEY, up KEY, tap KEY, turn DX, wait SECONDS, anim NAME, look");

        string line;
        // ReadLine returns null only when input ends, which closes the program; a blank line is
        // just skipped below.
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse and only the first two words are used, so "tap  Space extra"
            // runs as "tap Space".
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (!Run(words[0], words.Length > 1 ? words[1] : "")) Console.WriteLine($"unknown command: {line.Trim()}");
        }
    }

    static bool Run(string command, string argument)
    {
        // Enum.TryParse also accepts numeric text, so "down 5" counts as a key; an empty argument
        // never does. Fire1 and Fire2 are button names rather than KeyCode members.
        bool isKey = Enum.TryParse(argument, out KeyCode _) || argument == "Fire1" || argument == "Fire2";
        // InvariantCulture makes "0.5" parse the same under every locale.
        bool isNumber = float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        switch (command)
        {
            // A failed when-guard skips its case, so for example "down Banana" falls to the false
            // return and prints "unknown command".
            case "down" when isKey:
                Input.Press(argument);
                return true;
            case "up" when isKey:
                Input.Release(argument);
                return true;
            // The key is held for exactly one frame and released before the next one runs.
            case "tap" when isKey:
                Input.Press(argument);
                Engine.RunFrame();
                Input.Release(argument);
                return true;
            // The frame lets FPS.Update read the mouse move as Mouse X.
            case "turn" when isNumber:
                Input.MoveMouse(number);
                Engine.RunFrame();
                return true;
            case "wait" when isNumber:
                // Frames run are seconds divided by the 0.02 s frame, rounded: "wait 1" runs 50
                // frames, while "wait 0.005" gives 0.25, which rounds to 0. A negative value runs
                // none.
                for (int frame = 0; frame < Math.Round(number / Time.deltaTime); frame++) Engine.RunFrame();
                return true;
            // Only names of public methods of PlayerAnimationEventCaller pass. SendMessage reaches
            // every script on the weapon's Model child, where Scene puts that caller.
            case "anim" when typeof(PlayerAnimationEventCaller).GetMethod(argument) != null:
                GameObject.Find("PlayerObject").GetComponentInChildren<PlayerAnimationEventCaller>().SendMessage(argument);
                return true;
            // "look" takes no argument; "look x" is unknown.
            case "look" when argument == "":
                Look();
                return true;
        }
        return false;
    }

    static void Look()
    {
        GameObject player = GameObject.Find("PlayerObject");
        PlayerVitals vitals = player.GetComponent<PlayerVitals>();
        Console.WriteLine($"player at {player.transform.position}: health {vitals.curHealth}/{vitals.maxHealth}, energy {vitals.curEnergy}/{vitals.maxEnergy}, stamina {vitals.curStamina}/{vitals.maxStamina}");
        foreach (string name in new[] { "Enemy1", "Enemy2" })
        {
            GameObject enemy = GameObject.Find(name);
            // An enemy that Find no longer returns is reported as gone instead of read.
            Console.WriteLine(enemy == null ? $"{name} is gone" : $"{name} at {enemy.transform.position}: health {enemy.GetComponent<Enemy_Health>().enemyHealth}");
        }
    }

    static void Report(GameEvent_Master gameEventMaster)
    {
        gameEventMaster.PlayerSetHealthEvent += (cur, max) => Console.WriteLine($"health {cur}/{max}");
        gameEventMaster.PlayerSetEnergyEvent += (cur, max) => Console.WriteLine($"energy {cur}/{max}");
        gameEventMaster.PlayerSetStaminaEvent += (cur, max) => Console.WriteLine($"stamina {cur}/{max}");
        // The line adds the value to playerScore itself. Starting from 10, "+5" prints "= 15" only
        // if the field still holds 10 when this handler runs.
        gameEventMaster.PlayerAddScore += value => Console.WriteLine($"score +{value} = {gameEventMaster.playerScore + value}");
        gameEventMaster.PlayerReduceScore += value => Console.WriteLine($"score -{value} = {gameEventMaster.playerScore - value}");
        gameEventMaster.PlayerSetTime += value => Console.WriteLine($"time {gameEventMaster.playerTime + value}");
        gameEventMaster.MenuToggleInputEvent += isOpen => Console.WriteLine(isOpen ? "menu open" : "menu closed");
        gameEventMaster.PlayerDeathEvent += () => Console.WriteLine("player died");
        gameEventMaster.PlayerRespawnEvent += () => Console.WriteLine("player respawned");
        gameEventMaster.PlayerGainsCollectableEvent += item => Console.WriteLine($"collectable gained: {item.name}");
        gameEventMaster.PlayerSetAvailableStatPoints += value => Console.WriteLine($"stat points {value}");
    }
}
