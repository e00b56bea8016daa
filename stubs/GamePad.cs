// Stand-in for the Xbox 360 controller, which these machines do not have. GetState hands on
// MonoGame's state when a pad is connected; otherwise it builds the state from the keyboard:
// A, B, X and Y for those buttons, Enter for Start and the arrow keys for the D-pad. Tests set
// TestState to press buttons themselves.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using PadButtons = Microsoft.Xna.Framework.Input.Buttons;

namespace Ballochet3
{
    static class GamePad
    {
        public static GamePadState? TestState = null;

        static Keys[] m_objKeys = { Keys.A, Keys.B, Keys.X, Keys.Y, Keys.Enter };
        static PadButtons[] m_objButtons = { PadButtons.A, PadButtons.B, PadButtons.X, PadButtons.Y, PadButtons.Start };

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (TestState.HasValue)
            {
                return TestState.Value;
            }
            GamePadState state = Microsoft.Xna.Framework.Input.GamePad.GetState(playerIndex);
            if (state.IsConnected)
            {
                return state;
            }
            KeyboardState keys = Keyboard.GetState();
            PadButtons buttons = 0;
            for (int nLoop = 0; nLoop < m_objKeys.Length; nLoop++)
            {
                if (keys.IsKeyDown(m_objKeys[nLoop]))
                {
                    buttons |= m_objButtons[nLoop];
                }
            }
            return new GamePadState(new GamePadThumbSticks(Vector2.Zero, Vector2.Zero), new GamePadTriggers(0, 0),
                new GamePadButtons(buttons),
                new GamePadDPad(Pressed(keys, Keys.Up), Pressed(keys, Keys.Down), Pressed(keys, Keys.Left), Pressed(keys, Keys.Right)));
        }

        static ButtonState Pressed(KeyboardState keys, Keys key)
        {
            return keys.IsKeyDown(key) ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
