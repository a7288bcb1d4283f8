/*
 * Handles the hunter's two attacks from Fire1 and Fire2 input. Holding Fire1 fires snares on a
 * 1.5-second cooldown at 1 energy each, and Player_Master is told once when firing starts and once
 * on release. The actual launch happens when OnSnareFlickEvent fires the orb that
 * OnNewSnareOrbEvent parented under snareOrigin. Holding Fire2 charges a glyph and raises a
 * trigger event every 1.5 seconds of hold; GlyphPlacement then spawns a trap on nearby Environment
 * geometry. Damage for both attacks follows the power stat from the event master.
 */
using UnityEngine;

public class Hunt : MonoBehaviour
{
    private Player_Master playerMaster;

    public GameObject snareEffect;
    public GameObject glyphEffect;
    public GameObject snareParticleEffect;
    public Transform snareOrigin;
    public Vector3 properSnareOrbTransform;
    public Quaternion properSnareOrbRotation;

    public int snareDamage;
    private float fireRate = 1.5f;
    private float nextFire;
    private int glyphDamage = 25;
	private float glyphRate = 1.5f;
	private float nextGlyph;
	private float range = 300f;
	private RaycastHit hit;
	private Transform myTransform;
    private bool startSnaringHasBeenSent;
	private bool startGlyphingHasBeenSent;
	private bool stoppedSnaringHasBeenSent = true;
	private bool stoppedGlyphingHasBeenSent = true; 
	private Vector3 fwdDirection;
	public bool canDamageEnvironment;

    void Start()
    {
		SetInitialReferences();
		fwdDirection = transform.TransformDirection(Vector3.forward);
    }

    void Update()
    {
		CheckForInput();
	}

    void SetInitialReferences()
    {
        playerMaster = GetComponentInParent<Player_Master>();
        // Requires a GameObject named GameEventObject. OnEnable runs before Start, so the
        // references are in place before the subscriptions are made.
        gameEventMaster = GameObject.Find("GameEventObject").GetComponent<GameEvent_Master>();
        myTransform = transform;
    }

    void OnEnable()
    {
        SetInitialReferences();
        playerMaster.EmpowerWeaponSlotUpEvent += EmpowerWeapon;    
        gameEventMaster.PlayerSetStatPower += SetDamage;
    }

    void OnDisable()
    {
        playerMaster.EmpowerWeaponSlotUpEvent -= EmpowerWeapon;
        gameEventMaster.PlayerSetStatPower -= SetDamage;
    }

	void EmpowerWeapon()
	{
		// Once set, this stays true; this class never clears it.
		canDamageEnvironment = true;
	}

	void CheckForInput()
	{	
        SnareInput();
        GlyphInput();
	}

    void SetDamage(int value)
    {
        // Power levels 1 to 6 set snare damage to the level itself and glyph damage to 10 × level
        // + 10; for example, power 3 gives 3 and 40. Any other value leaves both unchanged, and 0
        // also logs a message.
        switch (value)
        {
            case 0:
                Debug.Log("Uh oh, for some reason we set power to 0?");
                break;

            case 1:
                snareDamage = 1;
                glyphDamage = 20;
                break;

            case 2:
                snareDamage = 2;
                glyphDamage = 30;
                break;

            case 3:
                snareDamage = 3;
                glyphDamage = 40;
                break;

            case 4:
                snareDamage = 4;
                glyphDamage = 50;
                break;

            case 5:
                snareDamage = 5;
                glyphDamage = 60;
                break;

            case 6:
                snareDamage = 6;
                glyphDamage = 70;
                break;
        }
    }

    public void OnSnareFlickEvent()
    {
        // Does nothing unless an orb is waiting under snareOrigin. Otherwise the orb is given the
        // aim direction and the current damage before CallShoot detaches and launches it.
        if (snareOrigin.GetComponentInChildren<HunterSnare>() != null)
        {
            // Captures the orb's position and rotation just before it leaves its parent.
            properSnareOrbTransform = snareOrigin.GetComponentInChildren<HunterSnare>().transform.position;
            properSnareOrbRotation = snareOrigin.GetComponentInChildren<HunterSnare>().transform.rotation;
            snareOrigin.GetComponentInChildren<HunterSnare>().originTransform = myTransform.forward;
            snareOrigin.GetComponentInChildren<HunterSnare>().snareDamage = snareDamage;
            snareOrigin.GetComponentInChildren<HunterSnare>().CallShoot();
        }

    }

    public void OnNewSnareOrbEvent()
    {
        // The orb is parented to snareOrigin so it follows along until flicked, which is how
        // OnSnareFlickEvent finds it.
        GameObject newOrb = Instantiate(snareParticleEffect, snareOrigin.position, Quaternion.identity);
        newOrb.transform.SetParent(snareOrigin);
    }

    void SnareInput()
    {
        // Time.time > nextFire enforces the cooldown. For example, a shot at t = 10 blocks the
        // next one until after t = 11.5.
        if (Input.GetButton("Fire1") && Time.time > nextFire && playerMaster.canFire1 == true)
         {
			fwdDirection = transform.TransformDirection(Vector3.forward);
			
			// The start event is sent once per hold, not once per shot; the flag is cleared only
			// on release.
			if (startSnaringHasBeenSent == false)
			{
                startSnaringHasBeenSent = true;
				playerMaster.CallPlayerFire1InputEvent();			
			}

             playerMaster.CallPlayerSpendsEnergyEvent(1);
			
			stoppedSnaringHasBeenSent = false;
            nextFire = Time.time + fireRate;
        }
        else if (stoppedSnaringHasBeenSent == false && Input.GetButtonUp("Fire1"))
        {
			// Runs only on the release frame, and only if a shot was fired during this hold. A
			// press made entirely during the cooldown therefore sends no stop event.
			stoppedSnaringHasBeenSent = true;
            startSnaringHasBeenSent = false; 
			playerMaster.CallPlayerNotFire1InputEvent();
        }
    }

    void GlyphInput()
    {
        if (Input.GetButton("Fire2") && playerMaster.canFire2 == true)
        {
			
			if (startGlyphingHasBeenSent == false)
			{
                startGlyphingHasBeenSent = true;
				playerMaster.CallPlayerFire2InputEvent();
			}
			
			stoppedGlyphingHasBeenSent = false;
			// nextGlyph accumulates held time rather than storing a timestamp. It is not reset on
			// release, so partial charge from one hold carries into the next.
			nextGlyph += Time.deltaTime;
			
			// With glyphRate 1.5, a 3.2-second hold raises the trigger event twice and leaves 0.2
			// s of charge.
			if (nextGlyph >= glyphRate)
			{
                playerMaster.CallPlayerFire2TriggerEvent();
				nextGlyph = 0f;
			}
        }
        else if (stoppedGlyphingHasBeenSent == false && Input.GetButtonUp("Fire2"))
        {
			counter++;
			stoppedGlyphingHasBeenSent = true;
            startGlyphingHasBeenSent = false;
			playerMaster.CallPlayerNotFire2InputEvent();
        }
    }

	public void GlyphPlacement()
	{
		// Casts 2 units forward from a point 1 unit in front. Only hits tagged Environment place a
		// glyph, so a miss costs no energy.
		if (Physics.Raycast(myTransform.TransformPoint(0f, 0f, 1f), myTransform.forward, out hit, 2f) && hit.transform.CompareTag("Environment"))
		{
			// Spawned one unit out along the surface normal and rotated so its up axis matches
			// that normal, letting it sit flat on floors and walls.
			GameObject newGlyph = Instantiate(glyphEffect, hit.point + hit.normal, Quaternion.FromToRotation(Vector3.up, hit.normal));
			// The damage is copied at placement, so later power changes do not affect glyphs
			// already placed.
			newGlyph.GetComponentInChildren<GlyphTrap>().glyphDamage = glyphDamage;
			playerMaster.CallPlayerSpendsEnergyEvent(2);
		}
	}

	private int counter;
    private GameEvent_Master gameEventMaster;
}
