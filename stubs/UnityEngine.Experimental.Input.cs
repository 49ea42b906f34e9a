// Stand-in for Unity's input system (UnityEngine.Experimental.Input): the gamepads that the host
// connects, whose buttons and sticks the host sets between frames.
using System.Collections.Generic;

namespace UnityEngine.Experimental.Input
{
    public class ButtonControl
    {
        int pressedFrame = -1;

        public bool isPressed { get; private set; }

        // True in the first frame after the press only.
        public bool wasPressedThisFrame => isPressed && pressedFrame == Time.frameCount;

        // Host: down from the next frame until released.
        public void Press()
        {
            isPressed = true;
            pressedFrame = Time.frameCount + 1;
        }

        public void Release() => isPressed = false;
    }

    public class DpadControl
    {
        public readonly ButtonControl up = new ButtonControl(), down = new ButtonControl(), left = new ButtonControl(), right = new ButtonControl();
    }

    public class StickControl
    {
        // Host: where the stick stands.
        public Vector2 value;

        public Vector2 ReadValue() => value;
    }

    public class Gamepad
    {
        // Host: the connected pads.
        public static readonly List<Gamepad> all = new List<Gamepad>();

        public readonly ButtonControl aButton = new ButtonControl(), bButton = new ButtonControl(), xButton = new ButtonControl(), yButton = new ButtonControl();
        public readonly DpadControl dpad = new DpadControl();
        public readonly StickControl leftStick = new StickControl();

        internal ButtonControl[] buttons => new[] { aButton, bButton, xButton, yButton, dpad.up, dpad.down, dpad.left, dpad.right };

        // Host: a button by the name printed on it (A, B, X, Y, Up, Down, Left, Right), else null.
        public ButtonControl this[string name] => name switch
        {
            "A" => aButton, "B" => bButton, "X" => xButton, "Y" => yButton,
            "Up" => dpad.up, "Down" => dpad.down, "Left" => dpad.left, "Right" => dpad.right,
            _ => null
        };
    }
}
