/*
 * Drives the NavMeshAgent toward Enemy_Master's target, resetting the destination every 0.1 to 0.2
 * s unless the enemy is downed or nav-paused. It alternates between walking for a random 5 to 10 s
 * and running for 2 to 5 s, and applies the matching speed and walk or run event. Reaching the
 * target forces a walk, a snare stops the agent where it stands, and death disables both the agent
 * and this component.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy_NavPursue : MonoBehaviour 
{
	private Enemy_Master enemy_Master;
	 
	private NavMeshAgent navMeshAgent;

	private float checkRate;

	private float nextCheck;

	private bool isRunning;
	private float runRate;
	private float walkRate;
	private float runTimer;
	private float walkTimer;


	void SetInitialReferences ()
	{
		enemy_Master = GetComponent <Enemy_Master>();

		// The agent is optional; StopOnSnare, AttemptToChaseTarget and DisableThis skip it when it is absent.
		if (GetComponent <NavMeshAgent>() != null) 
		{
			navMeshAgent = GetComponent <NavMeshAgent>();
		}

		// These rates are drawn per enemy on each enable, so separate enemies do not check or
		// switch in step.
		checkRate = Random.Range (0.1f, 0.2f);
		runRate = Random.Range (2f, 5f);
		walkRate = Random.Range (5f, 10f);
	}
		 
	void OnEnable ()
	{
		SetInitialReferences ();
		enemy_Master.EnemyDeathEvent += DisableThis;
		enemy_Master.EnemyReachedNavTargetEvent += ForceToWalkOnDestinationReached;
		enemy_Master.EnemySnareEvent += StopOnSnare;
	}
		

	void OnDisable ()
	{
		enemy_Master.EnemyDeathEvent -= DisableThis;
		enemy_Master.EnemyReachedNavTargetEvent -= ForceToWalkOnDestinationReached;
		enemy_Master.EnemySnareEvent -= StopOnSnare;
	}
		 

	void Update () 
	{
		// Periodically check for a target and set the destination
		if (Time.time > nextCheck) 
		{
			nextCheck = Time.time + checkRate;
			if (!enemy_Master.isDowned) 
			{
				AttemptToChaseTarget ();
			}
		}
		

		// Walking lasts until walkTimer passes walkRate, then running starts. The run block below
		// also runs in that same frame and adds the frame's time. For example, with walkRate 6,
		// running begins after a little over 6 s.
		if (!isRunning) 
		{
			if (walkTimer <= walkRate) 
			{
				walkTimer += Time.deltaTime;
			}
			else 
			{
				walkTimer = 0;
				isRunning = true;
			}
		}

		if (isRunning) 
		{
			if (runTimer <= runRate) 
			{
				runTimer += Time.deltaTime;
			}
			else 
			{
				runTimer = 0;
				isRunning = false;
			}
		}
	}


	void StopOnSnare (int dummy, int dummy2)
	{
		// Setting the destination to the current position makes the agent stop where it is.
		if (navMeshAgent != null) 
		{
			navMeshAgent.SetDestination (transform.position);
		}
	}


 
	void AttemptToChaseTarget ()
	{
		if (enemy_Master.myTarget != null) 
		{
			if (navMeshAgent != null && !enemy_Master.isNavPaused) 
			{
				navMeshAgent.SetDestination (enemy_Master.myTarget.position);
				// The walk or run event and speed are reapplied on every check while the agent is
				// farther than its stopping distance, not only when the phase changes.
				if (navMeshAgent.remainingDistance > navMeshAgent.stoppingDistance) 
				{
					if (!isRunning) 
					{
						enemy_Master.CallEnemyBeginWalkEvent ();
						navMeshAgent.speed = enemy_Master.walkSpeed;
					} 
					else 
					{
						enemy_Master.CallEnemyBeginRunEvent ();
						navMeshAgent.speed = enemy_Master.runSpeed;
					}
					enemy_Master.isOnRoute = true;
				}
				else if (enemy_Master.isOnRoute) 
				{
					enemy_Master.isOnRoute = false;
					enemy_Master.CallEnemyReachedNavTargetEvent ();
				}
			}
		}
	}


	void ForceToWalkOnDestinationReached ()
	{
		// walkTimer keeps its value here, so the next run can start before a full walkRate has
		// passed.
		if (isRunning == true) 
		{
			isRunning = false;
			runTimer = 0;
			navMeshAgent.speed = enemy_Master.walkSpeed;
		}
	}


	void DisableThis ()
	{
		if (navMeshAgent != null) 
		{
			navMeshAgent.enabled = false; // This will cease the Nav mesh on death
		}
		this.enabled = false; // This will disable this script
	}


}
