/*
 * Wraps one gamepad chosen by index. It offers polling for held buttons and newly pressed buttons,
 * plus the left stick direction. It also raises an event each frame for every mapped button
 * pressed that frame.
 */
using UnityEngine;
using UnityEngine.Experimental.Input;

public class PlayerInputProvider : MonoBehaviour
{

    public event OnButtonDown onButtonDown;

    [SerializeField][Range(0, 3)] private int gamepadIndex;

    private Gamepad gamepad;

    private void Awake()
    {
        // gamepadIndex must be below the number of connected gamepads when Awake runs. The pad is
        // not looked up again later.
        gamepad = Gamepad.all[gamepadIndex];
    }

    private void Update()
    {
        // Buttons are checked in a fixed order, starting with A. Several buttons pressed in one
        // frame raise several events.
        if (GetKeyDown(Keys.A)) onButtonDown?.Invoke(Keys.A);
        if (GetKeyDown(Keys.B)) onButtonDown?.Invoke(Keys.B);
        if (GetKeyDown(Keys.X)) onButtonDown?.Invoke(Keys.X);
        if (GetKeyDown(Keys.Y)) onButtonDown?.Invoke(Keys.Y);
        if (GetKeyDown(Keys.Up)) onButtonDown?.Invoke(Keys.Up);
        if (GetKeyDown(Keys.Down)) onButtonDown?.Invoke(Keys.Down);
        if (GetKeyDown(Keys.Left)) onButtonDown?.Invoke(Keys.Left);
        if (GetKeyDown(Keys.Right)) onButtonDown?.Invoke(Keys.Right);
    }

    /// <summary>
    /// True for as long as the button is held, unlike GetKeyDown, which is true only in the frame
    /// it went down. Keys without a mapping return false.
    /// </summary>
    public bool GetKeyPressed(Keys k)
    {
        switch (k)
        {
            case Keys.Up: return gamepad.dpad.up.isPressed;
            case Keys.Down: return gamepad.dpad.down.isPressed;
            case Keys.Left: return gamepad.dpad.left.isPressed;
            case Keys.Right: return gamepad.dpad.right.isPressed;

            case Keys.X: return gamepad.xButton.isPressed;
            case Keys.Y: return gamepad.yButton.isPressed;
            case Keys.A: return gamepad.aButton.isPressed;
            case Keys.B: return gamepad.bButton.isPressed;
        }
        return false;
    }

    public bool GetKeyDown(Keys k)
    {
        switch (k)
        {
            case Keys.Up: return gamepad.dpad.up.wasPressedThisFrame;
            case Keys.Down: return gamepad.dpad.down.wasPressedThisFrame;
            case Keys.Left: return gamepad.dpad.left.wasPressedThisFrame;
            case Keys.Right: return gamepad.dpad.right.wasPressedThisFrame;

            case Keys.X: return gamepad.xButton.wasPressedThisFrame;
            case Keys.Y: return gamepad.yButton.wasPressedThisFrame;
            case Keys.A: return gamepad.aButton.wasPressedThisFrame;
            case Keys.B: return gamepad.bButton.wasPressedThisFrame;
        }
        return false;
    }

    public Vector2 Direction()
    {
        // Raw stick value, which PlayerActor scales by speed.
        return gamepad.leftStick.ReadValue();
    }

    public bool Action()
    {
        // Same result as GetKeyDown(Keys.A).
        return gamepad.aButton.wasPressedThisFrame;
    }
}
