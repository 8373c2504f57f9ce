/*
 * Turns the view from the look input each frame: horizontal input yaws playerBody and vertical
 * input pitches only this camera, both scaled by mouseSensitivity and Time.deltaTime. While
 * lockPlayerCamera is set, input is ignored.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class FirstPersonCamera : MonoBehaviour
{
    public static FirstPersonCamera instance;

    public float mouseSensitivity;
    public bool lockPlayerCamera;
    public Transform playerBody;
    public InputActionReference lookAction;

    private float xRotation;

    private void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        lookAction.action.Enable();
    }

    void OnDisable()
    {
        lookAction.action.Disable();
    }

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    void Update()
    {
        if (lockPlayerCamera)
            return;

        Vector2 look = lookAction.action.ReadValue<Vector2>();
        float mouseX = look.x * mouseSensitivity * Time.deltaTime;
        float mouseY = look.y * mouseSensitivity * Time.deltaTime;

        // Pitch accumulates and is held within ±90. For example, y of -50 at sensitivity 30 and
        // 0.02 s gives xRotation +30, which tilts the forward view down to y -0.5.
        xRotation = Mathf.Clamp(xRotation - mouseY, -90f, 90f);
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        playerBody.Rotate(Vector3.up * mouseX);
    }
}
