/*
 * Counts hits that arrive at least a quarter second apart and knocks the enemy down when the count
 * reaches two. During a knockdown, the cube is detached and activated, and the enemy is parented
 * under it. The nav agent is turned off and force pushes the cube away from the player. Each count
 * wears off after 4 seconds. Enemy_Master's end-effect event then either reattaches the cube and
 * restores navigation, or, if the enemy is not touching the environment, awards 20 points and
 * raises death.
 */
using UnityEngine;
using UnityEngine.AI;

public class Enemy_Knockdown : MonoBehaviour {

	public GameObject knockdownCube; // Child object that activates/creates the effect

	public bool isTouchingEnvironment = true;

	private int knockdownThreshold = 2;
	private int knockdownCounter;

	private float cooldownThreshold = 4;
	private float cooldownTime;

	private float checkThreshold = 1;
	private float checkTime;

	private float knockdownForce = 40; 
	private float canKnockdownThreshold = 0.25f;

	private float canKnockdownTimer;


	private bool notBeenRepositioned;
	private bool canAddKnockdownCounter;

	private Transform playerTransform;
	private Vector3 direction;


	// Enemy components
	private Rigidbody myRigid;
	private Enemy_Master enemyMaster;

	private GameEvent_Master gameEventMaster;

	private NavMeshAgent navMeshAgent;
	

	void SetInitialReferences ()
	{
		enemyMaster = GetComponent <Enemy_Master>();
		gameEventMaster = GameObject.Find ("GameEventObject").GetComponent <GameEvent_Master>();
		navMeshAgent = GetComponent <NavMeshAgent>();

		playerTransform = GameObject.Find ("PlayerObject").GetComponent <Transform>();
		myRigid = knockdownCube.GetComponent <Rigidbody>();
	}

	void OnEnable ()
	{
		SetInitialReferences ();

		ToggleKnockdownCube (false);

		enemyMaster.EnemyKnockdownResetPositionEvent += SetGetUpPosition;
		enemyMaster.EnemyEndKnockdownEffectEvent += EndKnockdownEffect;
	}

	void OnDisable ()
	{
		enemyMaster.EnemyKnockdownResetPositionEvent -= SetGetUpPosition;
		enemyMaster.EnemyEndKnockdownEffectEvent -= EndKnockdownEffect;
	}

	 
	void Update ()
	{
		// Hits are ignored until 0.25 s after the last counted hit. The flag starts false, so hits
		// in the first 0.25 s after enabling are also ignored.
		if (!canAddKnockdownCounter) 
		{
			canKnockdownTimer += Time.deltaTime;
			if (canKnockdownTimer >= canKnockdownThreshold) 
			{
				canKnockdownTimer = 0;
				canAddKnockdownCounter = true;
			}
		}

		// One count is removed for every 4 s of cooldown. A new hit does not restart this timer;
		// only RemoveKnockdownCounter and Knockdown reset it.
		if (knockdownCounter > 0) 
		{
			cooldownTime += Time.deltaTime;
			if (cooldownTime >= cooldownThreshold) 
			{
				RemoveKnockdownCounter ();
			}
		}



		if (notBeenRepositioned) 
		{
			// Clears the flag that Knockdown set, one second later.
			checkTime += Time.deltaTime;
			if (checkTime >= checkThreshold) 
			{
				checkTime = 0;
				notBeenRepositioned = false;
			}
		}
	}


	void RemoveKnockdownCounter ()
	{
		knockdownCounter --;
		cooldownTime = 0;
	}


	void Knockdown ()
	{
		knockdownCounter = 0;
		cooldownTime = 0;

		ToggleKnockdownCube (true);
		enemyMaster.CallEnemyKnockdownEvent ();

		notBeenRepositioned = true;
	}


	void EndKnockdownEffect ()
	{
		ToggleKnockdownCube (false);
	}

	void ToggleKnockdownCube (bool value)
	{
		if (value) 
		{
			// The cube is detached first because the else branch keeps it as this enemy's child.
			// The enemy is then parented under the cube so it follows the cube's physics.
			knockdownCube.transform.SetParent (null);
			knockdownCube.SetActive (true);

			transform.SetParent (knockdownCube.transform);

			// The agent is turned off so it stops steering the enemy while the cube carries it.
			navMeshAgent.enabled = false;

			SetKnockdownPosition ();

			AddKnockdownForce ();
		}
		else 
		{
			if (isTouchingEnvironment)
			{
				navMeshAgent.enabled = true;
				transform.SetParent (null);
				knockdownCube.transform.SetParent (this.transform);
				knockdownCube.SetActive (false);
			}
			else // Give player points and raise the death event
			{
				gameEventMaster.CallPlayerAddScore (20);
				enemyMaster.CallEnemyDeathEvent ();
			}
		}
	}

	void AddKnockdownForce ()
	{
		// The direction runs from the player to the enemy and is normalized, so the push strength
		// is always 40 whatever the distance. For example, an enemy 10 units along +x from the
		// player gets (1,0,0) * 40.
		direction = transform.position - playerTransform.position;
		direction = direction.normalized;
		myRigid.AddForce (direction * knockdownForce);
	}

	void SetKnockdownPosition ()
	{
		// Local to the cube: the enemy sits one unit below the cube's origin while down, and
		// SetGetUpPosition moves it back to the origin.
		transform.localPosition = new Vector3 (0,-1,0);
		transform.localRotation = Quaternion.identity;
	}

	void SetGetUpPosition ()
	{
		transform.localPosition = new Vector3 (0,0,0);
		transform.localRotation = Quaternion.identity;
	}

	public void AddKnockdownCounter ()
	{
		// A hit counts only while the enemy is alive, outside the rate window and below the
		// threshold. Reaching 2 calls Knockdown, which sets the count back to zero.
		if (enemyMaster.curHealth > 0 && canAddKnockdownCounter && knockdownCounter < knockdownThreshold)
		{
			knockdownCounter ++;
			canAddKnockdownCounter = false;
			if (knockdownCounter >= knockdownThreshold) 
			{
				Knockdown ();
			}		
		}
	}

}
