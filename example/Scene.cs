// The scene the engine would load, built in code since engine scenes are not written here;
// box colliders stand in for the art. Objects are built inactive, their fields set, then switched
// on, GameEventObject first and the player next, as a scene loads.
using UnityEngine;
using UnityEngine.AI;

public static class Scene
{
    /// <summary>Empties the world and loads the scene, with the weapon of the given class on the player.</summary>
    public static GameEvent_Master Load(string playerClass)
    {
        // Clearing the world first lets Load build a fresh scene on each call.
        Engine.Reset();

        GameObject gameEventObject = Root("GameEventObject", Vector3.zero);
        GameEvent_Master gameEventMaster = gameEventObject.AddComponent<GameEvent_Master>();
        // The starting vitals are set while the object is still inactive, so they are in place
        // before any of its scripts is enabled.
        gameEventMaster.playerHealth = 100;
        gameEventMaster.playerEnergy = 10;
        gameEventMaster.playerStamina = 10;
        gameEventObject.AddComponent<GameTimer>();
        gameEventObject.AddComponent<GameEvent_ToggleMenu>();
        gameEventObject.AddComponent<DataInserter>();
        PickUp_Tracker tracker = gameEventObject.AddComponent<PickUp_Tracker>();

        GameObject player = Root("PlayerObject", Vector3.zero, "Player");
        player.AddComponent<Player_Master>();
        // Each player script gets the event object directly before activation, so nothing has to
        // look it up by name.
        player.AddComponent<PlayerInput>().gameEventObject = gameEventObject;
        player.AddComponent<PlayerVitals>().gameEventObject = gameEventObject;
        player.AddComponent<PlayerPickUp>().gameEventObject = gameEventObject;
        // FPS is added switched off. Its subscriptions in OnEnable and its Update do not run until
        // something enables it.
        player.AddComponent<FPS>().enabled = false;
        player.AddComponent<Rigidbody>();
        // A centre 1 up with height 2 makes the body span y 0 to 2, standing on the ground's top
        // face.
        Box(player, new Vector3(0, 1, 0), new Vector3(1, 2, 1));

        GameObject weapon = Child(player, "Weapon", new Vector3(0, 1, 0));
        // The weapon script is chosen by class. Any class string other than Caster or Fighter
        // builds the Hunt setup.
        if (playerClass == "Caster")
        {
            weapon.AddComponent<Shoot>();
        }
        else if (playerClass == "Fighter")
        {
            weapon.AddComponent<Punch>();
        }
        else
        {
            Hunt hunt = weapon.AddComponent<Hunt>();
            hunt.snareOrigin = Child(weapon, "SnareOrigin", new Vector3(0.5f, 0.8f, 0.5f)).transform;
            hunt.snareDamage = 5;
            // SnareOrb and Glyph are separate roots that are left out of the activation list
            // below, so they stay inactive.
            hunt.snareParticleEffect = Root("SnareOrb", Vector3.zero);
            hunt.snareParticleEffect.AddComponent<HunterSnare>();
            hunt.snareParticleEffect.AddComponent<Rigidbody>().isKinematic = true;
            Box(hunt.snareParticleEffect, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));
            hunt.glyphEffect = Root("Glyph", Vector3.zero);
            GameObject glyph = Child(hunt.glyphEffect, "GlyphTrap", Vector3.zero);
            GlyphTrap glyphTrap = glyph.AddComponent<GlyphTrap>();
            glyphTrap.spinningGlyphParticle = glyph.AddComponent<ParticleSystem>();
            glyphTrap.laserBeamParticles = Child(glyph, "Laser", Vector3.zero);
            // The laser child starts inactive, while the spinning glyph and trigger box on its
            // parent are in place.
            glyphTrap.laserBeamParticles.SetActive(false);
            // A flat 3 by 0.5 by 3 trigger, so things entering it are reported rather than
            // blocked.
            Box(glyph, Vector3.zero, new Vector3(3, 0.5f, 3)).isTrigger = true;
        }
        // The Model child is where Program's anim command finds PlayerAnimationEventCaller through
        // GetComponentInChildren.
        Child(weapon, "Model", Vector3.zero).AddComponent<PlayerAnimationEventCaller>();

        GameObject ground = Root("Ground", Vector3.zero, "Environment");
        // Centre -0.5 with height 1 puts the ground's top at y 0, spanning 100 by 100.
        Box(ground, new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
        GameObject wall = Root("Wall", new Vector3(0, 0, 3), "Environment");
        // The wall box runs from x -2 to 2, y 0 to 1.2 and z 2.5 to 3.5, between the player and
        // the enemies at z 12.
        Box(wall, new Vector3(0, 0.6f, 0), new Vector3(4, 1.2f, 1));

        GameObject[] enemies = { Enemy("Enemy1", new Vector3(-2, 0, 12)), Enemy("Enemy2", new Vector3(2, 0, 12)) };

        tracker.collectables = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The z positions are -3 - 2i, giving -3, -5 and -7 behind the start.
            tracker.collectables[i] = Root("Collectable" + (i + 1), new Vector3(0, 0, -3 - 2 * i), "Collectable");
            tracker.collectables[i].AddComponent<Item>();
            Box(tracker.collectables[i], new Vector3(0, 0.5f, 0), new Vector3(0.5f, 0.5f, 0.5f));
        }
        // The BurnPlayer and KillPlayer tags mark these pads; each is a thin 2 by 2 box at y 0.
        GameObject burn = Root("BurnZone", new Vector3(5, 0, 0), "BurnPlayer");
        Box(burn, Vector3.zero, new Vector3(2, 0.1f, 2));
        GameObject kill = Root("KillZone", new Vector3(-5, 0, 0), "KillPlayer");
        Box(kill, Vector3.zero, new Vector3(2, 0.1f, 2));

        GameObject water = Root("Water", new Vector3(0, -1, 30));
        var vertices = new Vector3[9];
        // i % 3 gives x and the integer division i / 3 gives z, making a 3 by 3 grid; for example,
        // i = 5 gives (2, 0, 1).
        for (int i = 0; i < 9; i++) vertices[i] = new Vector3(i % 3, 0, i / 3);
        water.AddComponent<MeshFilter>().mesh.vertices = vertices;
        water.AddComponent<MakeWaterNoise>();

        GameObject spawnPoint = Root("SpawnPoint", new Vector3(0, 0, -1));

        // Roots are switched on in list order, so GameEventObject's components are enabled before
        // the player's. Children come on with their roots because Child leaves them active.
        foreach (GameObject root in new[] { gameEventObject, player, ground, wall, enemies[0], enemies[1], tracker.collectables[0],
            tracker.collectables[1], tracker.collectables[2], burn, kill, water, spawnPoint })
        {
            root.SetActive(true);
        }
        // Targets are set after activation, so scripts that subscribe when enabled receive the
        // event.
        foreach (GameObject enemy in enemies) enemy.GetComponent<Enemy_Master>().CallEnemySetNavTargetEvent(player.transform);
        gameEventMaster.CallSetSpawnPointEvent(spawnPoint.transform);
        return gameEventMaster;
    }

    /// <summary>Sets the player's name and class and starts the game, as the main menu does.</summary>
    public static void Begin(GameEvent_Master gameEventMaster, string playerName, string playerClass)
    {
        // Name and class are set before the initialized event is raised.
        gameEventMaster.CallSetPlayerNameEvent(playerName);
        gameEventMaster.CallSetPlayerClassEvent(playerClass);
        gameEventMaster.CallGameInitializedEvent();
    }

    static GameObject Enemy(string name, Vector3 position)
    {
        GameObject enemy = Root(name, position, "Enemy");
        enemy.AddComponent<Enemy_Master>().curHealth = 100;
        // The snare particles child is hidden until something shows it.
        enemy.AddComponent<Enemy_Health>().snareParticles = Child(enemy, "SnareParticles", new Vector3(0, 1, 0));
        enemy.GetComponent<Enemy_Health>().snareParticles.SetActive(false);
        enemy.AddComponent<Enemy_NavPursue>();
        // The agent stops 2 units short of its target.
        enemy.AddComponent<NavMeshAgent>().stoppingDistance = 2;
        Box(enemy, new Vector3(0, 1, 0), new Vector3(1, 2, 1));

        GameObject cube = Child(enemy, "KnockdownCube", new Vector3(0, 1, 0));
        cube.AddComponent<Rigidbody>();
        // The cube has a solid unit box plus a larger 1.5 trigger around the same centre. This
        // gives both contact and overlap messages for KnockdownCube_Collisions.
        Box(cube, new Vector3(0, -0.5f, 0), Vector3.one);
        Box(cube, new Vector3(0, -0.5f, 0), new Vector3(1.5f, 1.5f, 1.5f)).isTrigger = true;
        cube.AddComponent<KnockdownCube_Collisions>().parentObject = enemy;
        Child(cube, "Dust", Vector3.zero).AddComponent<ParticleSystem>();
        enemy.AddComponent<Enemy_Knockdown>().knockdownCube = cube;
        return enemy;
    }

    /// <summary>
    /// Created inactive, so components can be added and fields set before any OnEnable runs; the
    /// tag defaults to Untagged.
    /// </summary>
    static GameObject Root(string name, Vector3 position, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.SetActive(false);
        gameObject.transform.position = position;
        return gameObject;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var gameObject = new GameObject(name);
        // Parenting comes before the local position, so the position is taken relative to the
        // parent.
        gameObject.transform.SetParent(parent.transform);
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    static BoxCollider Box(GameObject gameObject, Vector3 center, Vector3 size)
    {
        // The collider is returned so that callers can set isTrigger on it.
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        return box;
    }
}
