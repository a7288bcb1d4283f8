/*
 * Acts as the hub for one enemy: it holds state flags shared by the other enemy components and
 * offers events with Call methods that raise them. Several Call methods change state only after
 * their listeners have run: clearing the target, setting isDowned, starting the damage cooldown or
 * setting isSnared. Listeners therefore still see the old value during the call. Update makes the
 * enemy damageable again 0.25 s after any health deduction.
 */
using UnityEngine;

public class Enemy_Master : MonoBehaviour 
{
	public bool isOnRoute;
	/// <summary>
	/// Set by a snare in Enemy_Health and cleared when the snare ends. While true, Enemy_NavPursue
	/// stops issuing new destinations.
	/// </summary>
	public bool isNavPaused;
	/// <summary>
	/// Set by the knockdown event and cleared by the reset-position event. Enemy_NavPursue skips
	/// chasing while it is true.
	/// </summary>
	public bool isDowned;
	public bool isSnared;
	public Transform myTarget;
	public bool recentDamageViaPlayer;
	/// <summary>
	/// Cleared by every deduction call and restored by Update after damageRate has passed.
	/// </summary>
	public bool canBeDamaged = true;
	private float damageRate = 0.25f;
	private float damageTimer;
	/// <summary>
	/// Enemy_NavPursue applies these speeds to the NavMeshAgent for the walk and run phases.
	/// </summary>
	public float walkSpeed = 12f;
	public float runSpeed = 20f;
	public int curHealth;

	#region Events & Delegates

		#region NavMesh Events/Delegates

		public event GeneralEventHandler EnemyBeginWalkEvent;

		public void CallEnemyBeginWalkEvent ()
		{
			// The null check skips the call when nothing is subscribed, since invoking an empty
			// event throws. Every Call method below uses the same guard.
			if (EnemyBeginWalkEvent != null) 
			{
				EnemyBeginWalkEvent ();
			}
		}
			
		public event GeneralEventHandler EnemyEndWalkEvent;

		public void CallEnemyEndWalkEvent ()
		{
			if (EnemyEndWalkEvent != null) 
			{
				EnemyEndWalkEvent ();
			}
		}

		public event GeneralEventHandler EnemyBeginRunEvent;

		public void CallEnemyBeginRunEvent ()
		{
			if (EnemyBeginRunEvent != null) 
			{
				EnemyBeginRunEvent ();
			}
		}

		public event GeneralEventHandler EnemyEndRunEvent;

		public void CallEnemyEndRunEvent ()
		{
			if (EnemyEndRunEvent != null) 
			{
				EnemyEndRunEvent ();
			}
		}

		public event GeneralEventHandler EnemyAttackEvent;

		public void CallEnemyAttackEvent ()
		{
			if (EnemyAttackEvent != null) 
			{
				EnemyAttackEvent ();
			}
		}

		public event GeneralEventHandler EnemyEndAttackEvent;

		public void CallEnemyEndAttackEvent ()
		{
			if (EnemyEndAttackEvent != null) 
			{
				EnemyEndAttackEvent ();
			}
		}

		public event GeneralEventHandler EnemyDeathEvent;

		public void CallEnemyDeathEvent ()
		{
			if (EnemyDeathEvent != null) 
			{
				EnemyDeathEvent ();
			}
		}

		public event GeneralEventHandler EnemyLostTargetEvent;

		public void CallEnemyLostTargetEvent ()
		{
			if (EnemyLostTargetEvent != null) 
			{
				EnemyLostTargetEvent ();
			}
			// The target is cleared only after listeners run, so they can still read myTarget.
			myTarget = null;
		}

		public event GeneralEventHandler EnemyReachedNavTargetEvent;

		public void CallEnemyReachedNavTargetEvent ()
		{
			if (EnemyReachedNavTargetEvent != null) 
			{
				EnemyReachedNavTargetEvent ();
			}
		}

		public event GeneralEventHandler EnemyKnockdownEvent;

		public void CallEnemyKnockdownEvent ()
		{
			if (EnemyKnockdownEvent != null) 
			{
				EnemyKnockdownEvent ();
			}
			// Enemy_Knockdown calls this from Knockdown; its listeners run before isDowned becomes
			// true.
			isDowned = true;
		}

		public event GeneralEventHandler EnemyKnockdownResetPositionEvent;

		public void CallEnemyKnockdownResetPositionEvent ()
		{
			if (EnemyKnockdownResetPositionEvent != null) 
			{
				EnemyKnockdownResetPositionEvent ();
			}
			isDowned = false;
		}

		public event GeneralEventHandler EnemyEndKnockdownEffectEvent;

		public void CallEnemyEndKnockdownEffectEvent ()
		{
			if (EnemyEndKnockdownEffectEvent != null) 
			{
				EnemyEndKnockdownEffectEvent ();
			}
		}


		#endregion

		#region Enemy_Health Events/Delegates

		public event HealthEventHandler EnemyDeductHealthEvent;

		public void CallEnemyDeductHealthEvent (int amount)
		{
			if (EnemyDeductHealthEvent != null) 
			{
				EnemyDeductHealthEvent (amount);
			}
			// The cooldown starts even when no listener is subscribed.
			canBeDamaged = false;
		}

		public event SnareEventHandler EnemySnareEvent;

		public void CallEnemySnareEvent (int damageAmnt, int timeAmnt)
		{
			if (EnemySnareEvent != null) 
			{
				EnemySnareEvent (damageAmnt, timeAmnt);
			}
			isSnared = true;
		}
			


		#endregion

		#region Nav Target Events/Delegates

		public event NavTargetEventHandler EnemySetNavTargetEvent;

		public void CallEnemySetNavTargetEvent (Transform targetTransform)
		{
			if (EnemySetNavTargetEvent != null) 
			{
				EnemySetNavTargetEvent (targetTransform);
			}
			// Listeners receive the new target as an argument while myTarget still holds the old
			// one.
			myTarget = targetTransform;
		}



		#endregion
	#endregion



	private void Update ()
	{
		// Example: after a deduction at t = 0, damageTimer adds up frame times until it passes
		// 0.25 s, then resets to 0 and damage is allowed again.
		if (!canBeDamaged) 
		{
			damageTimer += Time.deltaTime;
			if (damageTimer >= damageRate) 
			{
				damageTimer = 0;
				canBeDamaged = true;
			}
		}
	}

	public delegate void GeneralEventHandler ();

	public delegate void HealthEventHandler (int amount);

	public delegate void NavTargetEventHandler (Transform targetTransform);

	public delegate void SnareEventHandler (int damageAmnt, int timeAmnt);

}
