/*
 * Runs one placed glyph trap. On enable it reserves 2 player energy and schedules its parent for
 * destruction after 30 seconds; OnDestroy releases the reservation. An enemy entering the trigger
 * starts a one-second fade of the glyph particles from white to red. Once the fade completes, the
 * laser particles switch on and an enemy staying in the trigger takes glyphDamage, after which the
 * parent is destroyed.
 */
using UnityEngine;

public class GlyphTrap : MonoBehaviour
{
	public ParticleSystem spinningGlyphParticle;
	public GameObject laserBeamParticles;
	private ParticleSystem.MainModule mainModule;
	private float timeStartedLerping;
	private float timeTakenToLerp = 1f;
	private Color whiteColor = Color.white;
	private Color redColor = Color.red;

	public int glyphDamage;
	private int glyphLifetime = 30;
	private bool shouldBeLerping;
	private bool canDamageEnemy;

	private Player_Master playerMaster;

	void SetInitialReferences()
	{
		mainModule = spinningGlyphParticle.main;
		// Requires a GameObject named PlayerObject that carries Player_Master.
		playerMaster = GameObject.Find("PlayerObject").GetComponent<Player_Master>();
        playerMaster.CallPlayerReservesEnergyEvent(2);

        Destroy(transform.parent.gameObject, glyphLifetime);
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
		if (shouldBeLerping == true)
		{
			// Fraction of the one-second fade that has elapsed. For example, 0.5 s after entry
			// gives 0.5 and a half-way colour; Color.Lerp clamps values past 1.
			float percentageComplete = (Time.time - timeStartedLerping)/timeTakenToLerp;
			mainModule.startColor = Color.Lerp(whiteColor, redColor, percentageComplete);

			if (percentageComplete >= 1f)
			{
				shouldBeLerping = false;
				canDamageEnemy = true;
                laserBeamParticles.SetActive(true);
			}
		}
	}

	void StartLerping()
	{
		shouldBeLerping = true;
		timeStartedLerping = Time.time;
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Enemy"))
		{
			// Each enemy that enters restarts the fade timing from the current time.
			StartLerping();
		}
	}

	void OnTriggerStay(Collider collider)
	{
		if (collider.CompareTag("Enemy"))
		{
			if (canDamageEnemy == true)
			{
                collider.transform.GetComponentInParent<Enemy_Master>().CallEnemyDeductHealthEvent(glyphDamage);
				canDamageEnemy = false;
                Destroy(transform.parent.gameObject);
			}
		}
	}

    void OnDestroy()
    {
        playerMaster.CallPlayerUnReservesEnergyEvent(2);
    }
}
