/*
 * Drives enemies through their Enemy_Master events and checks the outcome: walking then running
 * toward a nav target, damage with a short immunity window, death, score and removal, knockdown by
 * counted hits, and the water mesh's noise. Each test reaches enemy parts with Enemy<T>(n) and
 * advances time with Wait and Frames.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class EnemyTests : GameTest
{
    static Transform Target(Vector3 position)
    {
        var target = new GameObject("Target");
        target.transform.position = position;
        return target.transform;
    }

    [Fact]
    public void AnEnemyWalksThenRunsTowardItsTargetAndWalksOnReachingIt()
    {
        Enemy_Master enemyMaster = Enemy<Enemy_Master>(1);
        NavMeshAgent agent = Enemy<NavMeshAgent>(1);
        int walks = 0;
        enemyMaster.EnemyBeginWalkEvent += () => walks++;
        enemyMaster.CallEnemySetNavTargetEvent(Target(new Vector3(-2, 0, 1000)));
        Wait(1f);
        // After one second, a walk event has fired, the agent is at walkSpeed and the enemy's z
        // has passed 15.
        Assert.Equal((true, enemyMaster.walkSpeed, true), (walks > 0, agent.speed, enemyMaster.transform.position.z > 15));
        while (agent.speed != enemyMaster.runSpeed && Time.time < 11f) Frames(1);
        Assert.InRange(Time.time, 5f, 10.3f);
        enemyMaster.CallEnemySetNavTargetEvent(Target(enemyMaster.transform.position + new Vector3(0, 0, 4)));
        Wait(0.5f);
        Assert.Equal(enemyMaster.walkSpeed, agent.speed);
        // Even with no NavMeshAgent, the snare event must still set isSnared without throwing.
        var agentless = new GameObject("Agentless");
        agentless.AddComponent<Enemy_Master>();
        agentless.AddComponent<Enemy_Health>().snareParticles = new GameObject("SnareParticles");
        agentless.AddComponent<Enemy_NavPursue>();
        agentless.GetComponent<Enemy_Master>().CallEnemySnareEvent(5, 4);
        Assert.True(agentless.GetComponent<Enemy_Master>().isSnared);
    }

    [Fact]
    public void HitsTakeHealthAndAtZeroTheEnemyDiesScoresAndIsGoneTenToNineteenSecondsLater()
    {
        Enemy_Master enemyMaster = Enemy<Enemy_Master>(1);
        // 40 damage leaves 60 health and closes the damage window, which is still closed at 0.2 s
        // and open again by 0.3 s.
        enemyMaster.CallEnemyDeductHealthEvent(40);
        Assert.Equal((60, false), (Enemy<Enemy_Health>(1).enemyHealth, enemyMaster.canBeDamaged));
        Wait(0.2f);
        Assert.False(enemyMaster.canBeDamaged);
        Wait(0.1f);
        Assert.True(enemyMaster.canBeDamaged);
        // The last 60 damage kills the enemy: the score becomes 20 and pursuit and the agent are
        // switched off; a later hit scores nothing.
        enemyMaster.CallEnemyDeductHealthEvent(60);
        Assert.Equal(20, gameEventMaster.playerScore);
        Assert.False(Enemy<Enemy_NavPursue>(1).enabled || Enemy<NavMeshAgent>(1).enabled);
        Wait(0.3f);
        enemyMaster.CallEnemyDeductHealthEvent(10);
        Assert.Equal(20, gameEventMaster.playerScore);
        // Counting from the kill, at 0.3 + 9.6 = 9.9 s the enemy is still there, and at 19.1 s it
        // is gone.
        Wait(9.6f);
        Assert.NotNull(GameObject.Find("Enemy1"));
        Wait(9.2f);
        Assert.Null(GameObject.Find("Enemy1"));
    }

    [Fact]
    public void TwoCountedHitsKnockTheEnemyDownUnderItsCubeAndTheEndStandsItBackUp()
    {
        Enemy_Knockdown knockdown = Enemy<Enemy_Knockdown>(1);
        GameObject cube = knockdown.knockdownCube;
        Wait(0.3f);
        knockdown.AddKnockdownCounter();
        Wait(0.3f);
        knockdown.AddKnockdownCounter();
        Frames(1);
        // One frame after the second hit, 0.3 s after the first, the enemy is knocked down: the
        // cube leaves the enemy and becomes its parent.
        Assert.True(cube.activeSelf && cube.transform.parent == null && knockdown.transform.parent == cube.transform);
        Assert.True(Enemy<Enemy_Master>(1).isDowned && !Enemy<NavMeshAgent>(1).enabled);
        Assert.True(cube.GetComponentInChildren<ParticleSystem>().isPlaying);
        float z = cube.transform.position.z;
        Wait(0.5f);
        Assert.True(cube.transform.position.z > z + 0.3f);
        // Ending the knockdown undoes the swap; without the lift done in the test below, no score
        // is given.
        Enemy<Enemy_Master>(1).CallEnemyEndKnockdownEffectEvent();
        Assert.True(!cube.activeSelf && cube.transform.parent == knockdown.transform && knockdown.transform.parent == null);
        Assert.True(Enemy<NavMeshAgent>(1).enabled);
        Assert.Equal(0, gameEventMaster.playerScore);
    }

    [Fact]
    public void HitsCountOnlyAQuarterSecondApartAndWearOffEveryFourSeconds()
    {
        Enemy_Knockdown knockdown = Enemy<Enemy_Knockdown>(1);
        Wait(0.3f);
        // The hit at 0.3 s counts and the one at 0.5 s comes too soon; by 4.5 s the count has worn
        // off, so only the hit at 4.8 s makes two counted hits.
        knockdown.AddKnockdownCounter();
        Wait(0.2f);
        knockdown.AddKnockdownCounter();
        Wait(4f);
        knockdown.AddKnockdownCounter();
        Assert.False(knockdown.knockdownCube.activeSelf);
        Wait(0.3f);
        knockdown.AddKnockdownCounter();
        Assert.True(knockdown.knockdownCube.activeSelf);
    }

    [Fact]
    public void AKnockdownEndingOffTheEnvironmentScoresAndKillsTheEnemy()
    {
        Enemy_Knockdown knockdown = Enemy<Enemy_Knockdown>(1);
        int deaths = 0;
        Enemy<Enemy_Master>(1).EnemyDeathEvent += () => deaths++;
        Wait(0.3f);
        knockdown.AddKnockdownCounter();
        Wait(0.3f);
        knockdown.AddKnockdownCounter();
        Frames(1);
        // Lifting the cube 10 units and letting a frame pass leaves it off the environment, so
        // ending the knockdown then scores and kills the enemy once.
        knockdown.knockdownCube.transform.position += Vector3.up * 10;
        Frames(1);
        Enemy<Enemy_Master>(1).CallEnemyEndKnockdownEffectEvent();
        Assert.Equal((20, 1, false), (gameEventMaster.playerScore, deaths, knockdown.isTouchingEnvironment));
    }

    [Fact]
    public void AKnockedDownCubeCountsAHitOnAnotherEnemyItRunsInto()
    {
        Wait(1.5f);
        Enemy_Knockdown knockdown = Enemy<Enemy_Knockdown>(1);
        knockdown.AddKnockdownCounter();
        Wait(0.3f);
        knockdown.AddKnockdownCounter();
        Wait(0.3f);
        // A single direct hit knocks enemy 2 down, so enemy 1's cube must have given it the other
        // counted hit.
        Enemy<Enemy_Knockdown>(2).AddKnockdownCounter();
        Assert.True(Enemy<Enemy_Knockdown>(2).knockdownCube.activeSelf);
    }

    [Fact]
    public void TheWaterSurfaceFollowsScrollingPerlinNoise()
    {
        // After one frame, all vertex heights lie in 0..3, some vertex has changed height at the
        // same x and z, and vertices 0 and 3 differ in height.
        Mesh mesh = GameObject.Find("Water").GetComponent<MeshFilter>().mesh;
        Vector3[] before = mesh.vertices;
        Frames(1);
        Vector3[] after = mesh.vertices;
        Assert.All(after, vertex => Assert.InRange(vertex.y, 0f, 3f));
        Assert.Contains(after, vertex => System.Array.FindIndex(before, old => old.x == vertex.x && old.z == vertex.z && old.y != vertex.y) >= 0);
        Assert.NotEqual(after[0].y, after[3].y);
    }
}
