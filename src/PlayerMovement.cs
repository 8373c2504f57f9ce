/*
 * Drives a first-person character each frame. It moves the CharacterController under gravity and
 * casts a ray from the screen centre to find an interactable within reach, which it outlines,
 * prompts for through UIHandler and triggers on the interact input. A second input toggles the
 * equipped mask, switching the greyscale render features, the overlay and the door images
 * together. Collected relics build up in a list, and at five the game stops NPCs, freezes input
 * and starts the win sequence.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using Unity.VisualScripting;


public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Set to whichever PlayerMovement ran Awake last; RelicScritp reaches the player through it.
    /// </summary>
    public static PlayerMovement instance;

    [Header("Movement")]
    public float walkSpeed = 3f;
    public float jumpHeight = 1.5f;
    /// <summary>
    /// Kept negative so that -2 * gravityValue in the jump formula is positive.
    /// </summary>
    private float gravityValue = -9.81f;

    private bool groundedPlayer;
    /// <summary>
    /// Only the y component is read or written; horizontal motion comes straight from input each
    /// frame.
    /// </summary>
    private Vector3 playerVelocity;
    private float moveSpeed;
    [HideInInspector]
    public bool canMove = true;

    [Header("MaskUI")]
    public GameObject maskUIOverlay;
    public RenderFeatureToggler renderToggler;
    public bool maskOn;

    [Header("For Raycasting")]
    [SerializeField] private float raycastRange = 100f;
    [SerializeField] private float interactRange = 3f;

    [Header("Input Actions")]
    public InputActionReference moveAction;
    public InputActionReference jumpAction;
    public InputActionReference interactAction;
    public InputActionReference secondInteractionAction;
    public InputActionReference pauseAction;

    private IInteractable currentInteractable;
    public MaskScript userMask;

    private Transform highlightedObject;

    [Header("Inventory")]
    public List<RelicScritp> relics = new List<RelicScritp>();

    private CharacterController controller;

    private void Awake()
    {
        instance = this;
        controller = GetComponent<CharacterController>();
        moveSpeed = walkSpeed;
    }
    void OnEnable()
    {
        moveAction.action.Enable();
        jumpAction.action.Enable();
        interactAction.action.Enable();
        secondInteractionAction.action.Enable();
        pauseAction.action.Enable();
    }

    void OnDisable()
    {
        moveAction.action.Disable();
        jumpAction.action.Disable();
        interactAction.action.Disable();
        secondInteractionAction.action.Disable();
        pauseAction.action.Disable();
    }

    void Update()
    {
        if (!canMove)
            return;

        Move();
        SendRayCast();

        if (interactAction.action.WasPressedThisFrame() && currentInteractable != null)
        {
            currentInteractable.Interact();
            // Clears the prompt after acting; the next SendRayCast refreshes or clears the cached
            // target.
            UIHandler.instance.UpdateInteractText("");
        }
        if (secondInteractionAction.action.WasPressedThisFrame())
        {
            ToggleMask();
        }
        if (pauseAction.action.WasPressedThisFrame())
        {
            UIHandler.instance.ToggleOptions();
        }
    }
    private void SendRayCast()
    {
        Vector3 screenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f);
        Ray ray = Camera.main.ScreenPointToRay(screenCenter);

        // The first collider hit decides, so a nearer non-interactable surface blocks anything
        // behind it.
        if (!Physics.Raycast(ray, out RaycastHit hit, raycastRange))
        {
            ClearHighlight();
            return;
        }

        //Check distance
        if (hit.distance > interactRange)
        {
            ClearHighlight();
            return;
        }

        //check interactable
        if (!hit.collider.TryGetComponent(out IInteractable interactable) || !interactable.CanInteract())
        {
            ClearHighlight();
            return;
        }

        //already hit this interactable
        if (currentInteractable == interactable)
            return;

        ClearHighlight();

        //turn on outline
        Transform t = hit.collider.transform;

        // An Outline is optional; a target without one still becomes current, just without a
        // highlight.
        if (t.TryGetComponent(out Outline outline))
        {
            Debug.Log("Outlining object: " + t.gameObject.name);
            outline.enabled = true;
            highlightedObject = t;
        }

        currentInteractable = interactable;
        UIHandler.instance.UpdateInteractText(currentInteractable.GetInteractionText());
    }
    void ClearHighlight()
    {
        if (highlightedObject != null)
        {
            Outline outline = highlightedObject.GetComponent<Outline>();
            if (outline != null)
            {
                outline.enabled = false;
            }
            highlightedObject = null;
        }
        UIHandler.instance.UpdateInteractText("");
        currentInteractable = null;
    }

    public void EquipMask(MaskScript mask)
    {
        userMask = mask;
        // Equipping flips maskOn, so it turns the mask on only if it was off, as it is after
        // DropCurrentMask.
        ToggleMask();
    }
    public void DropCurrentMask()
    {
        // Requires a mask to be equipped. The mask is reactivated, unparented and given physics,
        // then the mask state is forced off, whatever it was.
        userMask.gameObject.SetActive(true);
        userMask.transform.SetParent(null);

        Rigidbody maskRB;

        // Reuses an existing Rigidbody so a mask dropped twice does not get a second one.
        if (userMask.GetComponent<Rigidbody>() == null)
            maskRB = userMask.AddComponent<Rigidbody>();
        else
            maskRB = userMask.GetComponent<Rigidbody>();

        maskRB.isKinematic = false;
        maskRB.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
        maskRB.AddForce(Vector3.up, ForceMode.Impulse);

        maskOn = false;
        maskUIOverlay.SetActive(false);
        renderToggler.ToggleGreyScale(maskOn);
        UIHandler.instance.EnableDoorImages(!maskOn);
        userMask = null;
    }
    void ToggleMask()
    {
        // With no mask equipped, the toggle input does nothing.
        if (userMask == null)
            return;

        maskOn = !maskOn;
        maskUIOverlay.SetActive(maskOn);
        renderToggler.ToggleGreyScale(maskOn);
        UIHandler.instance.EnableDoorImages(!maskOn);
        UIHandler.instance.UpdateMaskIndicator(userMask.maskSprite);
    }

    void Move()
    {
        groundedPlayer = controller.isGrounded;
        // Resets downward speed on landing so falling speed does not keep building while grounded.
        if (groundedPlayer && playerVelocity.y < 0)
        {
            playerVelocity.y = 0f;
        }
        if (jumpAction.action.WasPressedThisFrame() && groundedPlayer)
        {
            // Speed needed to reach jumpHeight, sqrt(2·h·|g|): with 1.5 and -9.81 this is
            // sqrt(29.43), about 5.42 units per second.
            playerVelocity.y += Mathf.Sqrt(jumpHeight * -2f * gravityValue);
        }

        Vector2 input = moveAction.action.ReadValue<Vector2>();
        Vector3 move = new Vector3(input.x, 0, input.y);
        // Stops diagonal input going faster: (1,0,1) has length 1.414 and is scaled to about
        // (0.707,0,0.707).
        move = Vector3.ClampMagnitude(move, 1f);
        // Converts local input to world space so forward follows the player's facing.
        move = transform.TransformDirection(move);
        Vector3 velocity = move * moveSpeed + playerVelocity.y * Vector3.up;
        controller.Move(velocity * Time.deltaTime);

        // Gravity is added after moving, so it takes effect on the next frame's vertical speed.
        playerVelocity.y += gravityValue * Time.deltaTime;
    }

    public void AddToRelicList(RelicScritp relic)
    {
        relics.Add(relic);

        // Counts entries, not distinct relics; the win sequence fires on the fifth add and again
        // on any later one.
        if (relics.Count >= 5)
        {
            Debug.Log("THE PLAYER HAS COLLECTED ALL 5 RELICS!");
            NPC_Handler.instance.StopAllNPCs();
            canMove = false;
            UIHandler.instance.GameWon();
        }

    }
    public bool GetMaskStatus()
    {
        return maskOn;
    }
}
