/*
 * A key or button counts as released only when it was down last frame and up this frame, so an
 * action fires once, on letting go. This needs Update exactly once a frame, before any screen
 * reads input: a second call in the same frame would make both states equal and lose the release.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace test.GameComponents
{
    /// <summary>
    /// This frame's and the last frame's keyboard and gamepad states. The game loop reads them
    /// once a frame through Update; tests may set the states themselves.
    /// </summary>
    public static class InputManager
    {
        public static KeyboardState KeyboardState;
        public static KeyboardState LastKeyboardState;
        /// <summary>
        /// One state per PlayerIndex, indexed by its value 0 to 3.
        /// </summary>
        public static GamePadState[] GamePadStates = new GamePadState[4];
        public static GamePadState[] LastGamePadStates = new GamePadState[4];

        public static void Update()
        {
            // Saved before the new state is read, since it is what the release checks compare
            // against.
            LastKeyboardState = KeyboardState;
            KeyboardState = Keyboard.GetState();
            for (int i = 0; i < GamePadStates.Length; i++)
            {
                LastGamePadStates[i] = GamePadStates[i];
                GamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        public static bool KeyReleased(Keys key)
        {
            return LastKeyboardState.IsKeyDown(key) && KeyboardState.IsKeyUp(key);
        }

        public static bool KeyDown(Keys key)
        {
            return KeyboardState.IsKeyDown(key);
        }

        public static bool ButtonReleased(PlayerIndex index, Buttons button)
        {
            return LastGamePadStates[(int)index].IsButtonDown(button) && GamePadStates[(int)index].IsButtonUp(button);
        }

        public static bool ButtonDown(PlayerIndex index, Buttons button)
        {
            return GamePadStates[(int)index].IsButtonDown(button);
        }
    }
}
