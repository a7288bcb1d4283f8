/*
 * Turns each menu-toggle request from the event master into an explicit on/off value by flipping a
 * local flag and passing the new state to CallMenuToggleInputEvent.
 */
using UnityEngine;

public class GameEvent_ToggleMenu : MonoBehaviour
{
    private GameEvent_Master gameEventMaster;

    /// <summary>
    /// Starts false, so the first toggle request turns the menu on. It is tracked separately from
    /// the master's isMenuOn.
    /// </summary>
    private bool isMenuOn;

    void SetInitialReferences()
    {
        gameEventMaster = GetComponent<GameEvent_Master>();
    }

    /// <summary>
    /// Requires GameEvent_Master on the same GameObject. The reference is fetched here so the
    /// subscription works on every enable.
    /// </summary>
    void OnEnable()
    {
        SetInitialReferences();
        gameEventMaster.PlayerInputMenuToggleEvent += ToggleMenu;        
    }

    void OnDisable()
    {
        gameEventMaster.PlayerInputMenuToggleEvent -= ToggleMenu;        
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void ToggleMenu()
    {
        if (isMenuOn)
        {
            gameEventMaster.CallMenuToggleInputEvent(false);
            isMenuOn = false;
        }
        else
        {
            gameEventMaster.CallMenuToggleInputEvent(true);
            isMenuOn = true;
        }
    }
}
