/*
 * Drives the player's rigidbody from direction events raised on GameEvent_Master, turns it with
 * the mouse, and handles sprint and jump. OnEnable looks up both masters and subscribes; OnDisable
 * unsubscribes and clears held directions. Each direction handler sets a flag and recomputes
 * velocity through SetVelocity, which also publishes isMoving to Player_Master. Update reapplies
 * that velocity every frame, so mouse turns redirect motion; it also drains stamina while
 * sprinting and zeroes horizontal speed while input is blocked.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
    private GameEvent_Master gameEventMaster;
    private Player_Master playerMaster;
    private Rigidbody myRigidbody;

    public float walkSpeed = 5f;
    public float sprintSpeed = 10f;
    public float jumpForce = 5f;
    public float mouseSensitivity = 2f;

    private float moveSpeed;
    private bool isSprinting;
    private bool isMovingForward;
    private bool isMovingBackward;
    private bool isMovingRight;
    private bool isMovingLeft;

    //Sprinting Spends 1 Stamina Each Second
    private float staminaTimer;
    /// <summary>
    /// At 0.02 s frames, 50 frames of sprinting reach this threshold and cost 1 stamina.
    /// </summary>
    private float staminaThreshold = 1f;

    void SetInitialReferences()
    {
        // Found by name, so GameEventObject must be active before FPS is enabled.
        gameEventMaster = GameObject.Find("GameEventObject").GetComponent<GameEvent_Master>();
        playerMaster = GetComponent<Player_Master>();
        myRigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        SetInitialReferences();
        // Each enable starts at walk speed, even if it was sprinting when disabled.
        moveSpeed = walkSpeed;
        gameEventMaster.PlayerInputForwardEvent += MoveForward;
        gameEventMaster.PlayerInputForwardEndEvent += StopForward;
        gameEventMaster.PlayerInputBackwardEvent += MoveBackward;
        gameEventMaster.PlayerInputBackwardEndEvent += StopBackward;
        gameEventMaster.PlayerInputRightEvent += MoveRight;
        gameEventMaster.PlayerInputRightEndEvent += StopRight;
        gameEventMaster.PlayerInputLeftEvent += MoveLeft;
        gameEventMaster.PlayerInputLeftEndEvent += StopLeft;
        playerMaster.PlayerSprintToggleOnEvent += StartSprint;
        playerMaster.PlayerSprintToggleOffEvent += StopSprint;
    }

    void OnDisable()
    {
        gameEventMaster.PlayerInputForwardEvent -= MoveForward;
        gameEventMaster.PlayerInputForwardEndEvent -= StopForward;
        gameEventMaster.PlayerInputBackwardEvent -= MoveBackward;
        gameEventMaster.PlayerInputBackwardEndEvent -= StopBackward;
        gameEventMaster.PlayerInputRightEvent -= MoveRight;
        gameEventMaster.PlayerInputRightEndEvent -= StopRight;
        gameEventMaster.PlayerInputLeftEvent -= MoveLeft;
        gameEventMaster.PlayerInputLeftEndEvent -= StopLeft;
        playerMaster.PlayerSprintToggleOnEvent -= StartSprint;
        playerMaster.PlayerSprintToggleOffEvent -= StopSprint;

        // Clearing every flag before SetVelocity stops horizontal motion and sets isMoving false,
        // while vertical speed is kept.
        isMovingForward = isMovingBackward = isMovingRight = isMovingLeft = false;
        SetVelocity();
    }

    void Update()
    {
        if (gameEventMaster.isPlayerInputAllowed == false)
        {
            // The held-direction flags survive, so movement resumes by itself once input is
            // allowed again.
            myRigidbody.velocity = new Vector3(0f, myRigidbody.velocity.y, 0f);
            return;
        }

        // Turns about the vertical axis only, by the mouse delta times the sensitivity.
        transform.Rotate(0f, Input.GetAxis("Mouse X") * mouseSensitivity, 0f);
        SetVelocity();

        if (isSprinting && playerMaster.isMoving)
        {
            // The timer advances only while sprinting and moving. Standing still keeps the partial
            // count, and it is reset only when a point is spent or the sprint stops.
            staminaTimer += Time.deltaTime;
            if (staminaTimer >= staminaThreshold)
            {
                staminaTimer = 0f;
                playerMaster.CallPlayerSpendsStaminaEvent(1);
            }
        }

        // Only canJump is checked; the jump still spends 1 stamina through the event.
        if (Input.GetKeyDown(KeyCode.Space) && playerMaster.canJump)
        {
            playerMaster.CallPlayerJumpEvent();
            playerMaster.CallPlayerSpendsStaminaEvent(1);
            myRigidbody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }

    //Sets The Velocity From The Held Directions, Relative To Where The Player Faces
    void SetVelocity()
    {
        // Opposite keys cancel: forward and backward held together give 0.
        float forward = (isMovingForward ? 1f : 0f) - (isMovingBackward ? 1f : 0f);
        float right = (isMovingRight ? 1f : 0f) - (isMovingLeft ? 1f : 0f);
        // TransformDirection maps the local input onto the player's facing. A diagonal has length
        // √2, so walking diagonally moves at about 7.07 rather than 5.
        Vector3 move = transform.TransformDirection(new Vector3(right, 0f, forward)) * moveSpeed;

        playerMaster.isMoving = isMovingForward || isMovingBackward || isMovingRight || isMovingLeft;
        // Vertical velocity is kept, so gravity and jump impulses are not overwritten.
        myRigidbody.velocity = new Vector3(move.x, myRigidbody.velocity.y, move.z);
    }

    void MoveForward()
    {
        isMovingForward = true;
        SetVelocity();
    }

    void StopForward()
    {
        isMovingForward = false;
        SetVelocity();
    }

    void MoveBackward()
    {
        isMovingBackward = true;
        SetVelocity();
    }

    void StopBackward()
    {
        isMovingBackward = false;
        SetVelocity();
    }

    void MoveRight()
    {
        isMovingRight = true;
        SetVelocity();
    }

    void StopRight()
    {
        isMovingRight = false;
        SetVelocity();
    }

    void MoveLeft()
    {
        isMovingLeft = true;
        SetVelocity();
    }

    void StopLeft()
    {
        isMovingLeft = false;
        SetVelocity();
    }

    void StartSprint()
    {
        // When canSprint is false the toggle is ignored and speed stays as it is.
        if (playerMaster.canSprint)
        {
            isSprinting = true;
            moveSpeed = sprintSpeed;
        }
    }

    void StopSprint()
    {
        isSprinting = false;
        // Zeroing the timer stops a partial second from carrying into the next sprint.
        staminaTimer = 0f;
        moveSpeed = walkSpeed;
    }
}
