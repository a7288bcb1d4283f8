/*
 * Acts as a central event hub: other components subscribe to its public events and invoke its Call
 * methods, which raise the matching event only when something is subscribed. Many of those methods
 * then record the new value in a public field, so the fields form a shared snapshot of player
 * state that other scripts can read directly. Wherever a value is stored, the event is raised
 * first and the field is written afterwards. A handler that reads the master during the event
 * therefore still sees the previous value. The input, weapon-slot, collectable, damage, heal and
 * game-option calls only relay their arguments and store nothing.
 */
using UnityEngine;

public class GameEvent_Master : MonoBehaviour
{
    /// <summary>
    /// Current respawn point. CallSetSpawnPointEvent sets it and CallDestroySpawnPointEvent clears
    /// it to null, so anything reading it must handle null.
    /// </summary>
    public Transform playerSpawnPositionCurrent;

    public string playerName;
    public string playerClass;
    /// <summary>
    /// Running total changed by the add and reduce calls and zeroed by the reset call. No lower
    /// bound is enforced, so reductions can take it below zero.
    /// </summary>
    public int playerScore;
    /// <summary>
    /// Counts timer ticks: each CallPlayerSetTime call adds exactly one, whatever value it
    /// receives.
    /// </summary>
    public int playerTime;
    /// <summary>
    /// The playerCur fields hold current amounts and the matching unprefixed fields hold maxima.
    /// The set-bar calls write the pair as given, while the stat calls write both to the same
    /// value.
    /// </summary>
    public int playerCurHealth;
    public int playerCurEnergy;
    public int playerCurStamina;
    public int playerHealth;
    public int playerEnergy;
    public int playerStamina;
    public int playerPower;
    public int playerRestoration;
    public int playerResilience;
    public int playerAvailableStatPoints;

    /// <summary>
    /// Mirrors the last pair passed to CallPlayerSetRecoveryBarEvent; nothing here keeps the
    /// current count within the maximum.
    /// </summary>
    public int curRecoveryCharges;
    public int maxRecoveryCharges;

    public bool isGameRunning;
    public bool isPlayerAlive;
    public bool isPlayerInputAllowed; 
    /// <summary>
    /// Written only by CallMenuToggleInputEvent, after its listeners have run.
    /// </summary>
    public bool isMenuOn;

    #region Handlers
    /// <summary>
    /// Each delegate fixes the payload its events carry. The duo-int form passes the current value
    /// first and the maximum second.
    /// </summary>
    public delegate void GameManagerEventHandler();
    public delegate void GameManagerDuoIntHandler(int curValue, int maxValue);
    public delegate void GameManagerStringHandler(string value);
    public delegate void GameManagerIntHandler(int value);
    public delegate void GameManagerBoolHandler(bool value);
    public delegate void GameManagerItemHandler(Item item);
    public delegate void GameManagerSetEquipmentHandler(string name, string description, bool canDamageEnvironment, int damage);
    public delegate void GameManagerTransformHandler(Transform tranformValue);
    #endregion

    #region Events
    public event GameManagerEventHandler GameInitializedEvent; //Requires Objects To Subscribe, Runs When Game Has Fully Begun
    public event GameManagerEventHandler GameOptionQueryEvent; //Asks For Confirmation To Quit
    public event GameManagerEventHandler GameOptionConfirmEvent; //Player Confirms A Choice
    public event GameManagerEventHandler GameOptionDeclineEvent; //Player Seeks To Go Back
    public event GameManagerEventHandler GameFinishedEvent; //Player Has Finished The Game Somehowd

    public event GameManagerEventHandler PlayerInputMenuToggleEvent; //Gives Permission To Toggle The Menu

    public event GameManagerEventHandler PlayerDeathEvent; //Every Object Gets New Settings
    public event GameManagerEventHandler PlayerRespawnEvent; //Every Object Resets Back To Their Initial Positions
    public event GameManagerEventHandler PlayerResetScoreEvent;
    public event GameManagerEventHandler PlayerInputForwardEvent;
    public event GameManagerEventHandler PlayerInputForwardEndEvent; //This is for setting velocity back to zero after player lets off the input
    public event GameManagerEventHandler PlayerInputBackwardEvent;
    public event GameManagerEventHandler PlayerInputBackwardEndEvent; //This is for setting velocity back to zero after player lets off the input
    public event GameManagerEventHandler PlayerInputRightEvent;
    public event GameManagerEventHandler PlayerInputRightEndEvent; //This is for setting velocity back to zero after player lets off the input
    public event GameManagerEventHandler PlayerInputLeftEvent;
    public event GameManagerEventHandler PlayerInputLeftEndEvent;
    public event GameManagerEventHandler AllCollectablesGainedEvent; //This is for letting the Final Boss know if player has collected all 3 collectables

    //These Events Send Along Paired Integers To Synchronize The Char UI Displays' Current Health/Energy/Stamina States
    //E.g. Maximum Health Is 100, Currently Have 60/100
    public event GameManagerDuoIntHandler PlayerSetHealthEvent;
    public event GameManagerDuoIntHandler PlayerTakeDamageEvent;
    public event GameManagerDuoIntHandler PlayerTakeHealEvent;
    public event GameManagerDuoIntHandler PlayerSetEnergyEvent;
    public event GameManagerDuoIntHandler PlayerSetStaminaEvent;
    //Gives Char UI Display Relevent Information To Use If Player Can Gain Recover Bars
    public event GameManagerDuoIntHandler PlayerSetRecoveryBarEvent;

    //Sends Player Progress Stat Value To Pause Menu Passive UI Display
    public event GameManagerIntHandler PlayerSetStatHealth;
    public event GameManagerIntHandler PlayerSetStatEnergy;
    public event GameManagerIntHandler PlayerSetStatStamina;
    public event GameManagerIntHandler PlayerSetStatPower;
    public event GameManagerIntHandler PlayerSetStatRestoration;
    public event GameManagerIntHandler PlayerSetStatResilience;

    //Sends Amount Of Available Stat Points To Pause Menu
    public event GameManagerIntHandler PlayerSetAvailableStatPoints;

    //Sends A New Score To Score Text In Pause Menu
    public event GameManagerIntHandler PlayerAddScore;
    //Sends A New Score To Socre Text In Pause Menu
    public event GameManagerIntHandler PlayerReduceScore;
    //Sends The Time Whenever Timer Hits A Second
    public event GameManagerIntHandler PlayerSetTime;

    //Sets The Player's Name On The Main Menu
    public event GameManagerStringHandler SetPlayerNameEvent;
    public event GameManagerStringHandler SetPlayerClassEvent;

    //Sends Information About Player's Inventory To The Pause Menu 
    //And To The Collectable Classes
    public event GameManagerItemHandler PlayerGainsCollectableEvent;
    public event GameManagerItemHandler PlayerLosesCollectableEvent;

    public event GameManagerBoolHandler MenuToggleInputEvent;

    //Sends Info To Weapon UI Pieces In Pause Menu On Which Weapon Is Currently Selected
    public event GameManagerSetEquipmentHandler SetWeaponSlotUpEvent;
    public event GameManagerSetEquipmentHandler SetWeaponSlotLeftEvent;
    public event GameManagerSetEquipmentHandler SetWeaponSlotDownEvent;
    public event GameManagerSetEquipmentHandler SetWeaponSlotRightEvent;

    //This Gets Sent To Sybaris, Who Can Then Inform Player About A Spawn Point
    public event GameManagerTransformHandler SetSpawnPointEvent;
    public event GameManagerTransformHandler DestroySpawnPointEvent;
    #endregion


    #region Standard Calls
    /// <summary>
    /// The player starts alive with input enabled. Apart from this, only the death and respawn
    /// calls change these two flags.
    /// </summary>
    void Start()
    {
        isPlayerAlive = true;
        isPlayerInputAllowed = true;
    }
    #endregion

    #region Event Related

    public void CallGameInitializedEvent()
    {
        // The null check skips the raise when nothing has subscribed, because invoking a null
        // event throws a NullReferenceException. Every Call method below repeats this pattern.
        if (GameInitializedEvent != null)
        {
            GameInitializedEvent();
        }
    }

    public void CallGameOptionQueryEvent()
    {
        if (GameOptionQueryEvent != null)
        {
            GameOptionQueryEvent();
        }
    }

    public void CallGameOptionConfirmEvent()
    {
        if (GameOptionConfirmEvent != null)
        {
            GameOptionConfirmEvent();
        }
    }

    public void CallGameOptionDeclineEvent()
    {
        if (GameOptionDeclineEvent != null)
        {
            GameOptionDeclineEvent();
        }
    }

    public void CallGameFinishedEvent()
    {
        if (GameFinishedEvent != null)
        {
            GameFinishedEvent();
        }
    }

    public void CallPlayerInputMenuToggleEvent()
    {
        if (PlayerInputMenuToggleEvent != null)
        {
            PlayerInputMenuToggleEvent();
        }
    }

	
	/// <summary>
	/// Listeners run while isPlayerAlive and isPlayerInputAllowed are still true; both flags are
	/// cleared only after every handler returns.
	/// </summary>
	public void CallPlayerDeathEvent()
	{
		if (PlayerDeathEvent != null)
		{
			PlayerDeathEvent();
		}
        isPlayerInputAllowed = false;
        isPlayerAlive = false;
	}

	

	/// <summary>
	/// Mirror of the death call: handlers still see the dead state, and the input and alive flags
	/// are restored to true afterwards.
	/// </summary>
	public void CallPlayerRespawnEvent()
	{
		if (PlayerRespawnEvent != null)
		{
			PlayerRespawnEvent();
		}
        isPlayerInputAllowed = true;
        isPlayerAlive = true;
	}

    /// <summary>
    /// Listeners are told before playerScore is zeroed, so a handler that reads playerScore still
    /// gets the old total.
    /// </summary>
    public void CallPlayerResetScoreEvent()
    {
        if (PlayerResetScoreEvent != null)
        {
            PlayerResetScoreEvent();
        }
        playerScore = 0;
    }

	#region Player Input Events

	/// <summary>
	/// The input calls carry no data and store nothing. Each direction has a separate End call, so
	/// listeners can react separately to the press and to the release.
	/// </summary>
	public void CallPlayerInputForwardEvent()
	{
		if (PlayerInputForwardEvent != null)
		{
			PlayerInputForwardEvent();
		}
	}

	public void CallPlayerInputForwardEndEvent()
	{
		if (PlayerInputForwardEndEvent != null)
		{
			PlayerInputForwardEndEvent();
		}
	}

	public void CallPlayerInputBackwardEvent()
	{
		if (PlayerInputBackwardEvent != null)
		{
			PlayerInputBackwardEvent();
		}
	}

	public void CallPlayerInputBackwardEndEvent()
	{
		if (PlayerInputBackwardEndEvent != null)
		{
			PlayerInputBackwardEndEvent();
		}
	}

	public void CallPlayerInputRightEvent()
	{
		if (PlayerInputRightEvent != null)
		{
			PlayerInputRightEvent();
		}
	}

	public void CallPlayerInputRightEndEvent()
	{
		if (PlayerInputRightEndEvent != null)
		{
			PlayerInputRightEndEvent();
		}
	}

	public void CallPlayerInputLeftEvent()
	{
		if (PlayerInputLeftEvent != null)
		{
			PlayerInputLeftEvent();
		}
	}

	public void CallPlayerInputLeftEndEvent()
	{
		if (PlayerInputLeftEndEvent != null)
		{
			PlayerInputLeftEndEvent();
		}
	}
	#endregion

    public void CallAllCollectablesGainedEvent()
    {
        if (AllCollectablesGainedEvent != null)
        {
            AllCollectablesGainedEvent();
        }
    }
    


	/// <summary>
	/// Stores current and maximum health exactly as given. For example, (60, 100) leaves
	/// playerCurHealth at 60 and playerHealth at 100; nothing clamps current to the maximum.
	/// </summary>
	public void CallPlayerSetHealthEvent(int curValue, int maxValue)
	{
		if (PlayerSetHealthEvent != null)
		{
			PlayerSetHealthEvent(curValue, maxValue);
		}
        playerCurHealth = curValue;
        playerHealth = maxValue;

	}

	/// <summary>
	/// Only relays the pair. Unlike the set calls it leaves playerCurHealth untouched, so the
	/// stored value changes only through CallPlayerSetHealthEvent or the health stat call.
	/// </summary>
	public void CallPlayerTakeDamageEvent(int curValue, int maxValue)
	{
		if (PlayerTakeDamageEvent != null)
		{
			PlayerTakeDamageEvent(curValue, maxValue);
		}
	}

	public void CallPlayerTakeHealEvent(int curValue, int maxValue)
	{
		if (PlayerTakeHealEvent != null)
		{
			PlayerTakeHealEvent(curValue, maxValue);
		}
	}

	 /// <summary>
	 /// Passes the Item reference straight to listeners; the master keeps no inventory of its own.
	 /// </summary>
	 public void CallPlayerGainsCollectableEvent(Item item)
	 {
		if (PlayerGainsCollectableEvent != null)
		 {
			 PlayerGainsCollectableEvent(item);
		 }
	 }

	 public void CallPlayerLosesCollectableEvent(Item item)
	 {
		if (PlayerLosesCollectableEvent != null)
		 {
			PlayerLosesCollectableEvent(item);
		 }
	 }

     public void CallPlayerSetEnergyEvent(int curValue, int maxValue)
     {
        if (PlayerSetEnergyEvent != null)
        {
            PlayerSetEnergyEvent(curValue, maxValue);
        }
        playerCurEnergy = curValue;
        playerEnergy = maxValue;
     }

     public void CallPlayerSetStaminaEvent(int curValue, int maxValue)
     {
        if (PlayerSetStaminaEvent != null)
        {
            PlayerSetStaminaEvent(curValue, maxValue);
        }
        playerCurStamina = curValue;
        playerStamina = maxValue;
     }

    public void CallPlayerSetRecoveryBarEvent(int curValue, int maxValue)
    {
        if (PlayerSetRecoveryBarEvent != null)
        {
            PlayerSetRecoveryBarEvent(curValue, maxValue);
        }

        curRecoveryCharges = curValue;
        maxRecoveryCharges = maxValue;
    }

     public void CallSetPlayerNameEvent(string value)
     {
        if (SetPlayerNameEvent != null)
        {
            SetPlayerNameEvent(value);
        }

        playerName = value;
     }

     public void CallSetPlayerClassEvent(string value)
     {
        if (SetPlayerClassEvent != null)
        {
            SetPlayerClassEvent(value);
        }

        playerClass = value;
     }

     /// <summary>
     /// Stores the new menu state after notifying listeners. GameEvent_ToggleMenu drives this by
     /// passing alternating true and false.
     /// </summary>
     public void CallMenuToggleInputEvent(bool value)
     {
        if (MenuToggleInputEvent != null)
        {
            MenuToggleInputEvent(value);
        }

        isMenuOn = value;
     }

    /// <summary>
    /// Treats the stat value as the new maximum and refills current to it. For example, value 120
    /// sets both playerHealth and playerCurHealth to 120, however much damage had been taken.
    /// </summary>
    public void CallPlayerSetStatHealth(int value)
    {
        if (PlayerSetStatHealth != null)
        {
            PlayerSetStatHealth(value);
        }

        playerHealth = value;
        playerCurHealth = value;
    }

    /// <summary>
    /// Follows the same refill-to-maximum rule as the health stat call; the stamina call below does
    /// too.
    /// </summary>
    public void CallPlayerSetStatEnergy(int value)
    {
        if (PlayerSetStatEnergy != null)
        {
            PlayerSetStatEnergy(value);
        }

        playerEnergy = value;
        playerCurEnergy = value;
    }

    public void CallPlayerSetStatStamina(int value)
    {
        if (PlayerSetStatStamina != null)
        {
            PlayerSetStatStamina(value);
        }

        playerStamina = value;
        playerCurStamina = value; 
    }

    /// <summary>
    /// Power, restoration and resilience are single values with no current/max pair. Hunt listens
    /// for this power event to rescale its damage.
    /// </summary>
    public void CallPlayerSetStatPower(int value)
    {
        if (PlayerSetStatPower != null)
        {
            PlayerSetStatPower(value);
        }

        playerPower = value;
    }

    public void CallPlayerSetStatRestoration(int value)
    {
        if (PlayerSetStatRestoration != null)
        {
            PlayerSetStatRestoration(value);
        }

        playerRestoration = value;
    }

    public void CallPlayerSetStatResilience(int value)
    {
        if (PlayerSetStatResilience != null)
        {
            PlayerSetStatResilience(value);
        }

        playerResilience = value;
    }

    public void CallPlayerSetAvailableStatPoints(int value)
    {
        if (PlayerSetAvailableStatPoints != null)
        {
            PlayerSetAvailableStatPoints(value);
        }


        playerAvailableStatPoints = value;        
    }

    /// <summary>
    /// Listeners receive only the amount added, not the new total. For example, a score of 10 with
    /// value 5 becomes 15 after the event has run.
    /// </summary>
    public void CallPlayerAddScore(int value)
    {
        if (PlayerAddScore != null)
        {
            PlayerAddScore(value);
        }


        playerScore = playerScore + value;
    }

    /// <summary>
    /// Subtracts without a floor: a score of 3 with value 5 becomes -2.
    /// </summary>
    public void CallPlayerReduceScore(int value)
    {
        if (PlayerReduceScore != null)
        {
            PlayerReduceScore(value);
        }

        playerScore = playerScore - value;
    }

    /// <summary>
    /// Forwards value to listeners but advances playerTime by one per call. GameTimer calls this
    /// once per accumulated second, passing 1.
    /// </summary>
    public void CallPlayerSetTime(int value)
    {

        if (PlayerSetTime != null)
        {
            PlayerSetTime(value);
        }

        playerTime = playerTime + 1;
    }

    /// <summary>
    /// Each of the four slot calls relays a weapon's display details unchanged; the master keeps no
    /// record of which weapon fills which slot.
    /// </summary>
    public void CallSetWeaponSlotUpEvent(string name, string description, bool canDamageEnvironment, int damage)
    {
        if (SetWeaponSlotUpEvent != null)
        {
            SetWeaponSlotUpEvent(name, description, canDamageEnvironment, damage);
        }
    }

    public void CallSetWeaponSlotLeftEvent(string name, string description, bool canDamageEnvironment, int damage)
    {
        if (SetWeaponSlotLeftEvent != null)
        {
            SetWeaponSlotLeftEvent(name, description, canDamageEnvironment, damage);
        }
    }

    public void CallSetWeaponSlotDownEvent(string name, string description, bool canDamageEnvironment, int damage)
    {
        if (SetWeaponSlotDownEvent != null)
        {
            SetWeaponSlotDownEvent(name, description, canDamageEnvironment, damage);
        }
    }

    public void CallSetWeaponSlotRightEvent(string name, string description, bool canDamageEnvironment, int damage)
    {
       if (SetWeaponSlotRightEvent != null)
       {
           SetWeaponSlotRightEvent(name, description, canDamageEnvironment, damage);
       }
    }

    /// <summary>
    /// Listeners are notified before the field changes, so during the event
    /// playerSpawnPositionCurrent still holds the previous spawn point.
    /// </summary>
    public void CallSetSpawnPointEvent(Transform transformValue)
    {
        if (SetSpawnPointEvent != null)
        {
            SetSpawnPointEvent(transformValue);
        }

        playerSpawnPositionCurrent = transformValue;
    }

    /// <summary>
    /// Clears the stored spawn point whichever transform is passed, including one that is not the
    /// current spawn point.
    /// </summary>
    public void CallDestroySpawnPointEvent(Transform transformValue)
    {
        if (DestroySpawnPointEvent != null)
        {
            DestroySpawnPointEvent(transformValue);
        }

        playerSpawnPositionCurrent = null;
    }
    #endregion
}
