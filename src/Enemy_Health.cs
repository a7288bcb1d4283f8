/*
 * Keeps this enemy's health in step with Enemy_Master and applies both direct hits and timed snare
 * damage. When health reaches zero it raises the death event, awards 20 points and destroys the
 * object after a random delay. Enemy_Master raises the deduct and snare events that this class
 * handles. The game event master's player respawn event removes the enemy at once.
 */
using UnityEngine;

public class Enemy_Health : MonoBehaviour 
{
	public int enemyHealth = 100;
	private GameObject gameEventObject;
	private GameEvent_Master gameEventMaster;
	private Enemy_Master enemyMaster;
	private int snareDamage;
	private float snareTimer;
	private int snareThreshold;
	private int damageTicks;

	public GameObject snareParticles;

	void SetInitialReferences ()
	{
		// GameEventObject must exist in the scene, because OnEnable subscribes to its master
		// straight after this lookup.
		gameEventObject = GameObject.Find ("GameEventObject");
		gameEventMaster = gameEventObject.GetComponent <GameEvent_Master>();

		enemyMaster = GetComponent <Enemy_Master>();
	}

	void OnEnable()
	{
		SetInitialReferences ();

		enemyMaster.EnemyDeductHealthEvent += DeductHealth;
		enemyMaster.EnemySnareEvent += SetSnareDamage;
		gameEventMaster.PlayerRespawnEvent += DestroyMeOnPlayerRespawn;
	}

	void OnDisable()
	{
		enemyMaster.EnemyDeductHealthEvent -= DeductHealth;
		enemyMaster.EnemySnareEvent -= SetSnareDamage;
		gameEventMaster.PlayerRespawnEvent -= DestroyMeOnPlayerRespawn;
	}

	void Update()
	{
		// While snared, damage lands once each time the timer passes a whole second from 1 to 4,
		// and damageTicks stops any tick from repeating. One more deduction lands when the timer
		// reaches snareThreshold. For example, a threshold of 5 with damage 3 gives four ticks of
		// 3 and then a final 3 at 5 seconds.
		if (enemyMaster.isSnared) 
		{
			if (snareTimer >= 1 && damageTicks == 0) 
			{
				DeductHealth (snareDamage);
				damageTicks ++;
			}

			if (snareTimer >= 2 && damageTicks == 1) 
			{
				DeductHealth (snareDamage);
				damageTicks ++;
			}

			if (snareTimer >= 3 && damageTicks == 2) 
			{
				DeductHealth (snareDamage);
				damageTicks ++;
			}

			if (snareTimer >= 4 && damageTicks == 3) 
			{
				DeductHealth (snareDamage);
				damageTicks ++;
			}

			if (snareTimer <= snareThreshold) 
			{
				snareTimer += Time.deltaTime;
				if (snareTimer >= snareThreshold) 
				{
					snareTimer = 0;
					damageTicks = 0;
					DeductHealth (snareDamage);
					enemyMaster.isSnared = false;
					snareParticles.SetActive (false);
					enemyMaster.isNavPaused = false;
				}
			}
		}
	}

	void DeductHealth (int amount)
	{
		// A dead enemy takes no more hits, so death, its points and its destroy happen once.
		if (enemyHealth <= 0) 
		{
			return;
		}

		enemyHealth -= amount;
		// curHealth mirrors health so other components, such as Enemy_Knockdown, can read it.
		enemyMaster.curHealth = enemyHealth;

		if (enemyHealth <= 0) 
		{
			enemyHealth = 0;
			enemyMaster.CallEnemyDeathEvent ();
			RewardPointsOnDeath ();
			// The integer Random.Range excludes its upper bound, so the object is destroyed after
			// 10 to 19 whole seconds.
			Destroy (this.gameObject, Random.Range (10, 20));
		}
	}

	void SetSnareDamage (int damageAmnt, int timeAmnt)
	{
		snareDamage = damageAmnt;
		snareThreshold = timeAmnt;

		snareParticles.SetActive (true);
		enemyMaster.isNavPaused = true;
	}

	void DestroyMeOnPlayerRespawn ()
	{
		Destroy (this.gameObject);
	}

	void RewardPointsOnDeath ()
	{
		gameEventMaster.CallPlayerAddScore (20);
	}

}
