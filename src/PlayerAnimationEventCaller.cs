/*
 * Forwards calls on its public parameterless methods to gameplay components higher in the
 * hierarchy. Most go to the parent Player_Master, found once in OnEnable. The snare and glyph
 * calls go to a parent Hunt, which is looked up on each call and skipped when none exists.
 */
using UnityEngine;
public class PlayerAnimationEventCaller : MonoBehaviour
{
    private int counter;
    private Player_Master playerMaster;
    
    private void SetInitialReferences()
    {
        playerMaster = GetComponentInParent<Player_Master>();
    }

    private void OnEnable()
    {
        SetInitialReferences();
    }
    
    private void OnDisable()
    {
        
    }
    
    public void CallBlastFullChargeEvent()
    {
        playerMaster.CallPlayerFire2AnimationEvent();
    }

    /// <summary>
    /// Raises the Fire1 event, then turns the attack collider off; CallPunchBeginEvent turns it on,
    /// so the collider is active only between those two calls.
    /// </summary>
    public void CallPunchImpactEvent()
    {
        playerMaster.CallPlayerFire1AnimationEvent();
        playerMaster.CallPlayerAttackColliderToggleEvent(false);
    }

    public void CallPunchBeginEvent()
    {
        playerMaster.CallPlayerAttackColliderToggleEvent(true);
    }

    public void CallGrabImpactEvent()
    {
        playerMaster.CallPlayerFire2AnimationEvent();
    }

    public void CallThrowImpactEvent()
    {
        playerMaster.CallPlayerFire2TriggerEvent();
    }

    public void CallSnareFlickEvent()
    {
        if (GetComponentInParent<Hunt>() != null)
        {
            GetComponentInParent<Hunt>().OnSnareFlickEvent();
        }
    }

    public void CallNewSnareOrbEvent()
    {
        if (GetComponentInParent<Hunt>() != null)
        {
            GetComponentInParent<Hunt>().OnNewSnareOrbEvent();
        }
    }

    public void CallPlaceGlyphEvent()
    {
        if (GetComponentInParent<Hunt>() != null)
        {
            GetComponentInParent<Hunt>().GlyphPlacement();
        }
    }
}
