/*
 * Counts one shot's time limit down from 8000 ms while it is on. TimerOut becomes true once the
 * time left reaches zero or below. Turning the timer off with TimerOn keeps the time left, whereas
 * Reset both stops and refills it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ballochet3
{
    /// <summary>
    /// The time limit of a shot. Setting TimerOn to true starts a new countdown.
    /// </summary>
    static class Timer
    {
        static bool m_bTimerOn = false;
        static int m_nTimeLimit = 8000;
        static int m_nTimeLeft = 8000;

        public static bool TimerOn
        {
            get { return m_bTimerOn; }
            set
            {
                m_bTimerOn = value;
                if (m_bTimerOn)
                {
                    m_nTimeLeft = m_nTimeLimit;
                }
            }
        }

        public static bool TimerOut
        {
            // Update stops subtracting once the time is at or below 0. The last frame can still
            // push it a little below 0.
            get { return m_nTimeLeft <= 0; }
        }

        public static void Reset()
        {
            m_bTimerOn = false;
            m_nTimeLeft = m_nTimeLimit;
        }

        public static void Update(GameTime gameTime)
        {
            if (m_bTimerOn && m_nTimeLeft > 0)
            {
                m_nTimeLeft -= gameTime.ElapsedGameTime.Milliseconds;
            }
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            if (m_bTimerOn)
            {
                // Adding 999 before the integer divide rounds up to whole seconds: 7001 ms shows
                // 8, 7000 shows 7, and 0 or a small negative shows 0.
                BitmapFont.DrawRightAlignedString(spriteBatch, Globals.ScreenWidth - 40, 30, "Time:" + (m_nTimeLeft + 999) / 1000);
            }
        }
    }
}
