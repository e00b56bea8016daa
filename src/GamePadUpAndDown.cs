/*
 * Reports the four directions for the chosen player's pad, reading a fresh pad state on each call.
 * The checks are independent, so a diagonal stick or D-pad can report two directions at once.
 */
using Microsoft.Xna.Framework.Input;

namespace Ballochet3
{
    /// <summary>
    /// Directions of Globals.PlayerInd's pad: the left stick past a dead zone, or the D-pad.
    /// </summary>
    static class GamePadUpAndDown
    {
        /// <summary>
        /// Stick axes run from -1 to 1, with Y positive upward. A stick push must pass halfway to
        /// count, while a D-pad press counts at once.
        /// </summary>
        static float m_fDeadZone = 0.5f;

        public static bool IsItUp()
        {
            GamePadState state = GamePad.GetState(Globals.PlayerInd);
            return state.ThumbSticks.Left.Y > m_fDeadZone || state.DPad.Up == ButtonState.Pressed;
        }

        public static bool IsItDown()
        {
            GamePadState state = GamePad.GetState(Globals.PlayerInd);
            return state.ThumbSticks.Left.Y < -m_fDeadZone || state.DPad.Down == ButtonState.Pressed;
        }

        public static bool IsItLeft()
        {
            GamePadState state = GamePad.GetState(Globals.PlayerInd);
            return state.ThumbSticks.Left.X < -m_fDeadZone || state.DPad.Left == ButtonState.Pressed;
        }

        public static bool IsItRight()
        {
            GamePadState state = GamePad.GetState(Globals.PlayerInd);
            return state.ThumbSticks.Left.X > m_fDeadZone || state.DPad.Right == ButtonState.Pressed;
        }
    }
}
