/*
 * Owns the player's health, energy and stamina and reports changes through GameEvent_Master's set
 * events. OnEnable loads starting values from GameEvent_Master and subscribes handlers for damage,
 * healing, spending, reserving, stat changes, respawn and input events, and OnDisable removes the
 * same handlers. Each frame, Update sets the Fire1, Fire2, sprint and jump permissions on
 * Player_Master from current energy and stamina, applies burn damage and runs regeneration.
 * Regeneration waits 1.5 seconds after it starts, then adds one point about every half second
 * until its cap.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerVitals : MonoBehaviour
{
   public GameObject gameEventObject;
   private GameEvent_Master gameEventMaster;
   private Player_Master playerMaster;
   
   //Vital values
   public int curHealth;
   public int maxHealth;

   public int curEnergy;
   public int maxEnergy;

   public int curStamina;
   public int maxStamina;

   //Timer values
   private float burnTimer;
   /// <summary>
   /// While touching a BurnPlayer object, 10 damage is applied each time the burn timer passes this
   /// many seconds.
   /// </summary>
   private float burnThreshold = 1.0f;
   private bool isBurning;

   //Energy regen variables
   private float energyRegenTimer;
   
   private float energyRegenThreshold = 0.5f;
   private float energyDelayTimer;
   private float energyDelayThreshold = 1.5f;
   private bool hasEnergyDelayHappened;
   private bool isEnergyRegening;
   /// <summary>
   /// Energy held back from regeneration: regen stops at maxEnergy minus this value. ReserveEnergy
   /// caps it at maxEnergy and UnReserveEnergy floors it at 0.
   /// </summary>
   public int reservedEnergy;
   
   //stamina variables
   private float staminaRegenTimer;
   private float staminaRegenThreshold = 0.5f;
   private float staminaDelayTimer;
   private float staminaDelayThreshold = 1.5f;
   private bool hasStaminaDelayHappened;
   private bool isStaminaRegening;
   
   private void SetInitialReferences()
   {
      gameEventMaster = gameEventObject.GetComponent<GameEvent_Master>();
      playerMaster = GetComponent<Player_Master>();
   }

   private void OnEnable()
   {
      SetInitialReferences();
      SetInitialVitalValues();
      //health events
      gameEventMaster.PlayerTakeDamageEvent += TakeGameDamage;
      playerMaster.PlayerTakesDamageEvent += TakeDamage;
      playerMaster.PlayerHealsDamageEvent += TakeHeal;
      
      //resource events
      playerMaster.PlayerReservesEnergyEvent += ReserveEnergy;
      playerMaster.PlayerUnReservesEnergyEvent += UnReserveEnergy;
      // Delegates run in subscription order, so the reserve is lowered before regeneration
      // restarts from this same event.
      playerMaster.PlayerUnReservesEnergyEvent += StartEnergyRegenAfterUnReserving;
      
      //game events
      gameEventMaster.PlayerRespawnEvent += OnPlayerRespawn;
      gameEventMaster.GameInitializedEvent += SetInitialVitalValues;
      gameEventMaster.PlayerSetStatHealth += HealthStatUpdateInRealTime;
      gameEventMaster.PlayerSetStatEnergy += EnergyStatUpdateInRealTime;
      gameEventMaster.PlayerSetStatStamina += StaminaStatUpdateInRealTime;
      
      //vitals events
      playerMaster.PlayerSpendsEnergyEvent += SpendEnergy;
      playerMaster.PlayerSpendsStaminaEvent += SpendStamina;
      
      playerMaster.PlayerNotFire1InputEvent += StartEnergyRegen;
      playerMaster.PlayerNotFire2InputEvent += StartEnergyRegen;
      playerMaster.PlayerFire1InputEvent += StopEnergyRegen;
      playerMaster.PlayerFire2InputEvent += StopEnergyRegen;
      playerMaster.PlayerSprintToggleOnEvent += StopStaminaRegen;
      playerMaster.PlayerSprintToggleOffEvent += StartStaminaRegen;
      playerMaster.PlayerJumpEvent += StartStaminaRegen;
   }

   private void OnDisable()
   {
      //health events
      gameEventMaster.PlayerTakeDamageEvent -= TakeGameDamage;
      playerMaster.PlayerTakesDamageEvent -= TakeDamage;
      playerMaster.PlayerHealsDamageEvent -= TakeHeal;
      
      //resource events
      playerMaster.PlayerReservesEnergyEvent -= ReserveEnergy;
      playerMaster.PlayerUnReservesEnergyEvent -= UnReserveEnergy;
      playerMaster.PlayerUnReservesEnergyEvent -= StartEnergyRegenAfterUnReserving;
      
      //game events
      gameEventMaster.PlayerRespawnEvent -= OnPlayerRespawn;
      gameEventMaster.GameInitializedEvent -= SetInitialVitalValues;
      gameEventMaster.PlayerSetStatHealth -= HealthStatUpdateInRealTime;
      gameEventMaster.PlayerSetStatEnergy -= EnergyStatUpdateInRealTime;
      gameEventMaster.PlayerSetStatStamina -= StaminaStatUpdateInRealTime;
      
      //vitals events
      playerMaster.PlayerSpendsEnergyEvent -= SpendEnergy;
      playerMaster.PlayerSpendsStaminaEvent -= SpendStamina;
      
      playerMaster.PlayerNotFire1InputEvent -= StartEnergyRegen;
      playerMaster.PlayerNotFire2InputEvent -= StartEnergyRegen;
      playerMaster.PlayerFire1InputEvent -= StopEnergyRegen;
      playerMaster.PlayerFire2InputEvent -= StopEnergyRegen;
      playerMaster.PlayerSprintToggleOnEvent -= StopStaminaRegen;
      playerMaster.PlayerSprintToggleOffEvent -= StartStaminaRegen;
      playerMaster.PlayerJumpEvent -= StartStaminaRegen;
   }

   private void Update()
   {
      // Fire1 needs at least 1 energy and Fire2 at least 2. At 1 energy, Fire1 stays allowed while
      // Fire2 is switched off; at 0, both are. Losing a permission also marks energy as
      // regenerating and raises the matching not-fire event, and the when guards make each switch
      // happen once per crossing.
      switch (curEnergy)
      {
         case <= 0 when playerMaster.canFire1:
            isEnergyRegening = true;
            playerMaster.canFire1 = false;
            playerMaster.CallPlayerNotFire1InputEvent();
            break;
         case >= 1 when playerMaster.canFire1 == false:
            playerMaster.canFire1 = true;
            break;
      }

      switch (curEnergy)
      {
         case <= 1 when playerMaster.canFire2:
            isEnergyRegening = true;
            playerMaster.canFire2 = false;
            playerMaster.CallPlayerNotFire2InputEvent();
            break;
         case >= 2 when playerMaster.canFire2 == false:
            playerMaster.canFire2 = true;
            break;
      }

      switch (curStamina)
      {
         // At 0 stamina, sprint is disallowed and a sprint-off event is raised so a running sprint
         // ends; any stamina above 0 allows it again.
         case <= 0 when playerMaster.canSprint:
            playerMaster.canSprint = false;
            playerMaster.CallPlayerSprintToggleOffEvent();
            break;
         case >= 1 when playerMaster.canSprint == false:
            playerMaster.canSprint = true;
            break;
      }

      switch (curStamina)
      {
         // Jumping follows the same 0 and 1 stamina boundary but raises no event.
         case <= 0 when playerMaster.canJump:
            playerMaster.canJump = false;
            break;
         case >= 1 when playerMaster.canJump == false:
            playerMaster.canJump = true;
            break;
      }

      //Damage over time
      if (isBurning == true)
      {
         burnTimer += Time.deltaTime;
         // The timer is reset to 0 rather than reduced by the threshold, so the leftover time is
         // dropped and ticks come slightly more than a second apart.
         if (burnTimer > burnThreshold)
         {
            gameEventMaster.CallPlayerTakeDamageEvent(10, maxHealth);
            burnTimer = 0f;
         }
      }
      
      //Resource regen
      //Energy Regen
      if (isEnergyRegening == true)
      {
         // The cap is maxEnergy minus reservedEnergy: with 10 max and 3 reserved, regeneration
         // stops once energy reaches 7. The rest of the block still runs this frame but cannot add
         // energy, since the delay flag was just cleared.
         if (curEnergy >= (maxEnergy - reservedEnergy))
         {
            isEnergyRegening = false;
            hasEnergyDelayHappened = false;
            energyDelayTimer = 0;
         }
         
         if (energyDelayTimer <= energyDelayThreshold)
         {
            energyDelayTimer += Time.deltaTime;
         }
         
         // In the delay phase the timer climbs to 1.5 seconds, then the flag is set and the timer
         // cleared. In the regen phase one point is added each time energyRegenTimer passes 0.5
         // seconds, so the first point lands about 2 seconds after StartEnergyRegen.
         if (energyDelayTimer >= energyDelayThreshold && hasEnergyDelayHappened == false)
         {
            hasEnergyDelayHappened = true;
            energyDelayTimer = 0f;
         }
         
         if (hasEnergyDelayHappened)
         {
            energyRegenTimer += Time.deltaTime;
            if (energyRegenTimer > energyRegenThreshold)
            {
               curEnergy += 1;
               gameEventMaster.CallPlayerSetEnergyEvent(curEnergy, maxEnergy);
               energyRegenTimer = 0f;
            }
         }
      }
      
      //Stamina Regen
      if (isStaminaRegening == true)
      {
         // Stamina has no reserve, so regeneration stops only when it equals maxStamina.
         if (curStamina == maxStamina)
         {
            isStaminaRegening = false;
            hasStaminaDelayHappened = false;
            staminaDelayTimer = 0;
         }
         
         // The delay timer advances on every frame except the one that ends the delay, where it is
         // cleared instead.
         if (staminaDelayTimer >= staminaDelayThreshold && hasStaminaDelayHappened == false)
         {
            hasStaminaDelayHappened = true;
            staminaDelayTimer = 0f;
         }
         else
         {
            staminaDelayTimer += Time.deltaTime;
         }
         
         if (hasStaminaDelayHappened)
         {
            staminaRegenTimer += Time.deltaTime;
            if (staminaRegenTimer > staminaRegenThreshold)
            {
               curStamina += 1;
               gameEventMaster.CallPlayerSetStaminaEvent(curStamina, maxStamina);
               staminaRegenTimer = 0f;
            }
         }
      }
   }

   /// <summary>
   /// Sets current and maximum to the base values from GameEvent_Master, pushes them to the set
   /// events and grants 5 stat points. It runs on enable and again on GameInitializedEvent, so base
   /// values changed before game start are picked up then.
   /// </summary>
   private void SetInitialVitalValues()
   {
      curHealth = gameEventMaster.playerHealth;
      maxHealth = gameEventMaster.playerHealth;

      curEnergy = gameEventMaster.playerEnergy;
      maxEnergy = gameEventMaster.playerEnergy;

      curStamina = gameEventMaster.playerStamina;
      maxStamina = gameEventMaster.playerStamina;
      
      gameEventMaster.CallPlayerSetHealthEvent(curHealth, maxHealth);
      gameEventMaster.CallPlayerSetEnergyEvent(curEnergy, maxEnergy);
      gameEventMaster.CallPlayerSetStaminaEvent(curStamina, maxStamina);
      gameEventMaster.CallPlayerSetAvailableStatPoints(5);
   }
   
   //Methods
   private void TakeGameDamage(int value, int maxValue)
   {
      // Health is lowered and reported, then floored at 0; the isDead check makes the death event
      // fire only once until OnPlayerRespawn clears the flag.
      curHealth -= value;
      gameEventMaster.CallPlayerSetHealthEvent(curHealth, maxHealth);
      if (curHealth <= 0)
      {
         curHealth = 0;
         if (playerMaster.isDead == false)
         {
            gameEventMaster.CallPlayerDeathEvent();
            playerMaster.isDead = true;
         }
      }
   }
   
   /// <summary>
   /// Same as TakeGameDamage but for damage coming through Player_Master, and a death here also
   /// removes 50 score.
   /// </summary>
   private void TakeDamage(int value)
   {
      curHealth -= value;
      gameEventMaster.CallPlayerSetHealthEvent(curHealth, maxHealth);
      if (curHealth <= 0)
      {
         curHealth = 0;
         if (playerMaster.isDead == false)
         {
            gameEventMaster.CallPlayerDeathEvent();
            gameEventMaster.CallPlayerReduceScore(50);
            playerMaster.isDead = true;
         }

      }
   }

   private void TakeHeal(int value)
   {
      curHealth += value;
      if (curHealth >= maxHealth)
      {
         curHealth = maxHealth;
      }
      gameEventMaster.CallPlayerSetHealthEvent(curHealth, maxHealth);
   }
   
   private void SpendEnergy(int value)
   {
      // Energy is floored at 0 before being reported.
      curEnergy -= value;
      if (curEnergy <= 0)
      {
         curEnergy = 0;
      }
      gameEventMaster.CallPlayerSetEnergyEvent(curEnergy, maxEnergy);
   }

   private void ReserveEnergy(int value)
   {
      reservedEnergy += value;
      if (reservedEnergy >= maxEnergy)
      {
         reservedEnergy = maxEnergy;
      }
   }
   
   private void UnReserveEnergy(int value)
   {
      reservedEnergy -= value;
      if (reservedEnergy <= 0)
      {
         reservedEnergy = 0;
      }
   }

   private void SpendStamina(int value)
   {
      curStamina -= value;
      gameEventMaster.CallPlayerSetStaminaEvent(curStamina, maxStamina);
      if (curStamina <= 0)
      {
         curStamina = 0;
      }
   }

   private void OnPlayerRespawn()
   {
      // Requires playerSpawnPositionCurrent to be set; PlayerInput calls the respawn event only in
      // that case. Refills every vital to its base value, clears isDead so death can fire again,
      // and re-equips the weapon for the current class.
      transform.position = gameEventMaster.playerSpawnPositionCurrent.position;
      
      curHealth = gameEventMaster.playerHealth;
      maxHealth = gameEventMaster.playerHealth;

      curEnergy = gameEventMaster.playerEnergy;
      maxEnergy = gameEventMaster.playerEnergy;

      curStamina = gameEventMaster.playerStamina;
      maxStamina = gameEventMaster.playerStamina;
      
      playerMaster.isDead = false;

      gameEventMaster.CallPlayerSetHealthEvent(curHealth, maxHealth);
      gameEventMaster.CallPlayerSetEnergyEvent(curEnergy, maxEnergy);
      gameEventMaster.CallPlayerSetStaminaEvent(curStamina, maxStamina);
      
      playerMaster.CallPlayerUpdateEquippedWeapon(gameEventMaster.playerClass);
   }

   private void HealthStatUpdateInRealTime(int value)
   {
      // Keeps the missing amount constant while the maximum changes: a max of 100 with current 70
      // (30 missing) updated to 120 gives current 90. No clamping is applied, and the energy and
      // stamina versions below work the same way.
      var maxDifference = maxHealth - curHealth;

      maxHealth = value;
      curHealth = (value - maxDifference);
      
      gameEventMaster.CallPlayerSetHealthEvent(curHealth, maxHealth);
   }
   
   private void EnergyStatUpdateInRealTime(int value)
   {
      var maxDifference = maxEnergy - curEnergy;

      maxEnergy = value;
      curEnergy = (value - maxDifference);
      
      gameEventMaster.CallPlayerSetEnergyEvent(curEnergy, maxEnergy);
   }
   
   private void StaminaStatUpdateInRealTime(int value)
   {
      var maxDifference = maxStamina - curStamina;

      maxStamina = value;
      curStamina = (value - maxDifference);
      
      gameEventMaster.CallPlayerSetStaminaEvent(curStamina, maxStamina);
   }
   
   private void StartEnergyRegen()
   {
      isEnergyRegening = true;
      hasEnergyDelayHappened = false;
      energyDelayTimer = 0;
   }
   
   /// <summary>
   /// The int argument is not read; it only matches the unreserve event's signature so this method
   /// can share that event.
   /// </summary>
   private void StartEnergyRegenAfterUnReserving(int dummy)
   {
      isEnergyRegening = true;
      hasEnergyDelayHappened = false;
      energyDelayTimer = 0;
   }

   private void StopEnergyRegen()
   {
      // The delay timer is left as is here; StartEnergyRegen resets it before the next
      // regeneration.
      isEnergyRegening = false;
      hasEnergyDelayHappened = false;
   }
   
   private void StartStaminaRegen()
   {
      isStaminaRegening = true;
      hasStaminaDelayHappened = false;
      staminaDelayTimer = 0;
   }
   
   private void StopStaminaRegen()
   {
      isStaminaRegening = false;
      hasStaminaDelayHappened = false;
   }

   private void OnCollisionEnter(Collision collision)
   {
      if (collision.gameObject.tag == "BurnPlayer")
      {
         isBurning = true;
      }
      
      // KillPlayer raises the death event directly, leaving curHealth and isDead unchanged.
      if (collision.gameObject.tag == "KillPlayer")
      {
         gameEventMaster.CallPlayerDeathEvent();
      }
   }

   private void OnCollisionExit(Collision collision)
   {
      if (collision.gameObject.tag == "BurnPlayer")
      {
         // Leaving the burn source clears the timer, so touching it again waits a full second
         // before the first tick.
         isBurning = false;
         burnTimer = 0;
      }
   }
}
