// Stand-in for the Input System's InputAction and Mouse: the host presses actions and moves the
// mouse through Host.
using System;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public class InputAction
    {
        public string name;
        private bool enabled;
        internal int pressedFrame = -1;

        public InputAction(string name = null)
        {
            this.name = name;
        }

        /// <summary>
        /// True during the frame after the host pressed it, only while enabled.
        /// </summary>
        public bool triggered => enabled && pressedFrame == Time.frameCount;

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
    }

    public class Mouse
    {
        public static Mouse current { get; } = new();
        public Vector2Control position { get; } = new();
    }

    public class Vector2Control
    {
        internal Vector2 value;

        public Vector2 ReadValue() => value;
    }
}
