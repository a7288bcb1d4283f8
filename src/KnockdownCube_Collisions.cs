/*
 * Drives dust particles for a knocked-down cube. Touching Environment starts the dust and leaving
 * it stops the dust. While dust plays, Rigidbody speed is rechecked every half second, and the
 * dust stops once speed falls below 0.5. The cube also records environment contact on its parent's
 * Enemy_Knockdown and, on touching an Enemy-tagged collider, adds to that enemy's knockdown
 * counter.
 */
using UnityEngine;

public class KnockdownCube_Collisions : MonoBehaviour
{
    public GameObject parentObject;
	private Enemy_Knockdown enemyKnockdown;
	private ParticleSystem myDustParticles;
	private Rigidbody myRigidbody;
    private float checkTimer;
	private float checkRate = 0.5f;
	private bool haveDustParticlesBeenCalled;
	private bool shouldBeCheckingTimer;

	void SetInitialReferences()
	{
        enemyKnockdown = parentObject.GetComponent<Enemy_Knockdown>();
		myDustParticles = GetComponentInChildren<ParticleSystem>();
		myRigidbody = GetComponent<Rigidbody>();
	}

	void OnEnable()
	{
		SetInitialReferences();
	}

	void OnDisable()
	{
		
	}

    void Update()
    {
        if (shouldBeCheckingTimer == true)
        {
            checkTimer += Time.deltaTime;

            if (checkTimer >= checkRate)
            {
                // The speed check runs only while dust is playing. For example, a speed of 0.3 at
                // a check stops the dust and also stops further checks until dust starts again.
                CheckRigidbodyVelocity();
            }
        }
    }

	 /// <summary>
	 /// Keeps haveDustParticlesBeenCalled and the check timer in step with the particle state, so
	 /// callers can test the flag instead of querying the particle system.
	 /// </summary>
	 void ToggleDustParticles(bool value)
	 {
		if (value == true)
		{
			myDustParticles.Play();
			haveDustParticlesBeenCalled = true;

            checkTimer = 0f;
            shouldBeCheckingTimer = true;
		}
		else
		{
			myDustParticles.Stop();
			haveDustParticlesBeenCalled = false;

            checkTimer = 0f;
            shouldBeCheckingTimer = false; 
		}
	 }

    void CheckRigidbodyVelocity()
    {
        // Resetting here spaces the next check a full half second later.
        checkTimer = 0f;

        if (myRigidbody.velocity.magnitude >= 0.5f)
        {
            if (haveDustParticlesBeenCalled == false)
            {
                ToggleDustParticles(true);
            }
        }
        else
        {
            if (haveDustParticlesBeenCalled == true)
            {
                ToggleDustParticles(false);
            }
        }
    }

	 void OnTriggerEnter(Collider collider)
	 {
       if (collider.transform.CompareTag("Environment"))
		{
            enemyKnockdown.isTouchingEnvironment = true;
			if (haveDustParticlesBeenCalled == false)
			{
				ToggleDustParticles(true);
			}
		}

		if (collider.transform.CompareTag("Enemy"))
		{
			// Adds to the Enemy_Knockdown of the enemy that was touched, not to this cube's own
			// parent.
			collider.transform.GetComponentInParent<Enemy_Knockdown>().AddKnockdownCounter();
		}
	 }

	 void OnTriggerExit(Collider collider)
	 {
            if (collider.transform.CompareTag("Environment"))
		 {
            enemyKnockdown.isTouchingEnvironment = false;
			if (haveDustParticlesBeenCalled == true)
			{
				ToggleDustParticles(false);
			}
		 }
	 }
}
