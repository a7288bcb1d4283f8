/*
 * Counts game seconds. While running, each physics step adds elapsed time, and each time the total
 * reaches one second it resets and asks the event master to advance playerTime by one. The count
 * starts on game initialization or respawn and stops on player death.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour
{
    private GameEvent_Master gameEventMaster;

    private float gameThreshold = 1f;
    private float gameTimer;
    private bool gameHasStarted;

    void SetInitialReferences()
    {
        gameEventMaster = GetComponent<GameEvent_Master>();
    }

    void OnEnable()
    {
        SetInitialReferences();
        gameEventMaster.GameInitializedEvent += BeginGameTimer;
        gameEventMaster.PlayerRespawnEvent += BeginGameTimer;
        gameEventMaster.PlayerDeathEvent += EndGameTimer;
    }

    void OnDisable()
    {
        gameEventMaster.GameInitializedEvent -= BeginGameTimer;
        gameEventMaster.PlayerRespawnEvent -= BeginGameTimer;
        gameEventMaster.PlayerDeathEvent -= EndGameTimer;
    }

    void FixedUpdate()
    {
        if (gameHasStarted)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step. With a 0.02 s step the
            // threshold is reached after 50 steps, and any excess beyond one second is dropped
            // when the timer resets.
            gameTimer += Time.deltaTime;

            if (gameTimer >= gameThreshold)
            {
                gameTimer = 0f;
                gameEventMaster.CallPlayerSetTime(1);

            }
        }
    }

    void BeginGameTimer()
    {
        gameHasStarted = true;
    }

    void EndGameTimer()
    {
        gameHasStarted = false;
    }
}
