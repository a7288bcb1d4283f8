/*
 * Acts as the hub for the player, as Enemy_Master does for an enemy: it holds the flags shared by
 * the player's components and offers events with Call methods that raise them.
 */
using UnityEngine;

public class Player_Master : MonoBehaviour 
{
	public bool canFire1;
	public bool canFire2;
	/// <summary>
	/// FPS.StartSprint reads canSprint before switching to sprint speed.
	/// </summary>
	public bool canSprint;
	/// <summary>
	/// FPS.Update reads canJump before applying a jump.
	/// </summary>
	public bool canJump;
	public bool isDead;
	/// <summary>
	/// Set by FPS while any movement direction is held; PlayerInput reads it before a sprint starts.
	/// </summary>
	public bool isMoving;
	/// <summary>
	/// Set by CallPlayerUpdateEquippedWeapon after its listeners have run.
	/// </summary>
	public string playerClass;

	#region Events & Delegates

		#region Vitals Events/Delegates

		/// <summary>
		/// The amount is passed through untouched, with no range check here.
		/// </summary>
		public event IntEventHandler PlayerTakesDamageEvent;

		public void CallPlayerTakesDamageEvent (int amount)
		{
			// With no subscribers the event is null, so raising it does nothing. Otherwise the
			// handlers run in the order they subscribed.
			if (PlayerTakesDamageEvent != null) 
			{
				PlayerTakesDamageEvent (amount);
			}
		}

		public event IntEventHandler PlayerHealsDamageEvent;

		public void CallPlayerHealsDamageEvent (int amount)
		{
			if (PlayerHealsDamageEvent != null) 
			{
				PlayerHealsDamageEvent (amount);
			}
		}

		public event IntEventHandler PlayerReservesEnergyEvent;

		public void CallPlayerReservesEnergyEvent (int amount)
		{
			if (PlayerReservesEnergyEvent != null) 
			{
				PlayerReservesEnergyEvent (amount);
			}
		}

		public event IntEventHandler PlayerUnReservesEnergyEvent;

		public void CallPlayerUnReservesEnergyEvent (int amount)
		{
			if (PlayerUnReservesEnergyEvent != null) 
			{
				PlayerUnReservesEnergyEvent (amount);
			}
		}

		public event IntEventHandler PlayerSpendsEnergyEvent;

		public void CallPlayerSpendsEnergyEvent (int amount)
		{
			if (PlayerSpendsEnergyEvent != null) 
			{
				PlayerSpendsEnergyEvent (amount);
			}
		}

		/// <summary>
		/// FPS raises this with 1 for each full second of sprinting while moving, and with 1 for
		/// each jump.
		/// </summary>
		public event IntEventHandler PlayerSpendsStaminaEvent;

		public void CallPlayerSpendsStaminaEvent (int amount)
		{
			if (PlayerSpendsStaminaEvent != null) 
			{
				PlayerSpendsStaminaEvent (amount);
			}
		}

		#endregion

		#region Input Events/Delegates

		/// <summary>
		/// The Fire events come in pairs, one raised on press and a Not version on release.
		/// </summary>
		public event GeneralEventHandler PlayerFire1InputEvent;

		public void CallPlayerFire1InputEvent ()
		{
			if (PlayerFire1InputEvent != null) 
			{
				PlayerFire1InputEvent ();
			}
		}

		public event GeneralEventHandler PlayerNotFire1InputEvent;

		public void CallPlayerNotFire1InputEvent ()
		{
			if (PlayerNotFire1InputEvent != null) 
			{
				PlayerNotFire1InputEvent ();
			}
		}

		public event GeneralEventHandler PlayerFire2InputEvent;

		public void CallPlayerFire2InputEvent ()
		{
			if (PlayerFire2InputEvent != null) 
			{
				PlayerFire2InputEvent ();
			}
		}

		public event GeneralEventHandler PlayerNotFire2InputEvent;

		public void CallPlayerNotFire2InputEvent ()
		{
			if (PlayerNotFire2InputEvent != null) 
			{
				PlayerNotFire2InputEvent ();
			}
		}

		public event GeneralEventHandler PlayerFire2TriggerEvent;

		public void CallPlayerFire2TriggerEvent ()
		{
			if (PlayerFire2TriggerEvent != null) 
			{
				PlayerFire2TriggerEvent ();
			}
		}

		public event GeneralEventHandler PlayerFire1AnimationEvent;

		public void CallPlayerFire1AnimationEvent ()
		{
			if (PlayerFire1AnimationEvent != null) 
			{
				PlayerFire1AnimationEvent ();
			}
		}

		public event GeneralEventHandler PlayerFire2AnimationEvent;

		public void CallPlayerFire2AnimationEvent ()
		{
			if (PlayerFire2AnimationEvent != null) 
			{
				PlayerFire2AnimationEvent ();
			}
		}

		/// <summary>
		/// FPS subscribes StartSprint and StopSprint to these two while it is enabled.
		/// </summary>
		public event GeneralEventHandler PlayerSprintToggleOnEvent;

		public void CallPlayerSprintToggleOnEvent ()
		{
			if (PlayerSprintToggleOnEvent != null) 
			{
				PlayerSprintToggleOnEvent ();
			}
		}

		public event GeneralEventHandler PlayerSprintToggleOffEvent;

		public void CallPlayerSprintToggleOffEvent ()
		{
			if (PlayerSprintToggleOffEvent != null) 
			{
				PlayerSprintToggleOffEvent ();
			}
		}

		public event GeneralEventHandler PlayerJumpEvent;

		/// <summary>
		/// FPS raises this before it spends jump stamina and applies the upward impulse.
		/// </summary>
		public void CallPlayerJumpEvent ()
		{
			if (PlayerJumpEvent != null) 
			{
				PlayerJumpEvent ();
			}
		}

		public event GeneralEventHandler EmpowerWeaponSlotUpEvent;

		public void CallEmpowerWeaponSlotUpEvent ()
		{
			if (EmpowerWeaponSlotUpEvent != null) 
			{
				EmpowerWeaponSlotUpEvent ();
			}
		}

		#endregion

		#region Weapon Events/Delegates

		/// <summary>
		/// One bool event serves both switching on and switching off.
		/// </summary>
		public event BoolEventHandler PlayerAttackColliderToggleEvent;

		public void CallPlayerAttackColliderToggleEvent (bool value)
		{
			if (PlayerAttackColliderToggleEvent != null) 
			{
				PlayerAttackColliderToggleEvent (value);
			}
		}

		public event IntEventHandler PlayerChangeEquippedWeapon;

		public void CallPlayerChangeEquippedWeapon (int slot)
		{
			if (PlayerChangeEquippedWeapon != null) 
			{
				PlayerChangeEquippedWeapon (slot);
			}
		}

		public event StringEventHandler PlayerUpdateEquippedWeapon;

		public void CallPlayerUpdateEquippedWeapon (string className)
		{
			// A listener that reads playerClass during this call still sees the previous class. If
			// a listener throws, the later listeners and the store below are skipped.
			if (PlayerUpdateEquippedWeapon != null) 
			{
				PlayerUpdateEquippedWeapon (className);
			}
			// The class is stored only after listeners run, as GameEvent_Master stores its own.
			playerClass = className;
		}

		#endregion
	#endregion

	/// <summary>
	/// These delegates are nested, so code outside refers to them as Player_Master.IntEventHandler
	/// and so on.
	/// </summary>
	public delegate void GeneralEventHandler ();

	public delegate void IntEventHandler (int amount);

	public delegate void BoolEventHandler (bool value);

	public delegate void StringEventHandler (string className);

}
