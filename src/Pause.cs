/*
 * Runs the pause menu with edge-triggered input. The stick moves the selection one step per push,
 * and A acts on its release. B and Start share one held flag, and releasing either one resumes.
 * The menu is drawn as a translucent panel with NewMenu's entry layout.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Ballochet3
{
    /// <summary>
    /// The pause menu over play. Play sets Showing when Start is released.
    /// </summary>
    static class Pause
    {
        public static bool Showing = false;

        static string[] m_strEntries = { "Resume", "Restart level", "Options", "Quit" };
        static int m_nSelection = 0;
        static bool m_bStickMoved = false;
        static bool m_bAButtonDown = false;
        static bool m_bBButtonDown = false;
        static Texture2D m_objPanel;

        public static void Load(ContentManager objContentManager)
        {
            m_objPanel = objContentManager.Load<Texture2D>("PausePanel");
        }

        /// <summary>
        /// Returns 1 resume, 2 restart level, 3 options, 4 quit, each on A's release, and 0 while
        /// nothing is chosen. B or Start also resumes. Resume clears Showing.
        /// </summary>
        public static int Update(GameTime gameTime)
        {
            GamePadState state = GamePad.GetState(Globals.PlayerInd);

            if (GamePadUpAndDown.IsItDown() || GamePadUpAndDown.IsItUp())
            {
                // m_bStickMoved keeps a held stick from moving the selection every frame. The
                // stick must return past the dead zone before it moves the selection again.
                if (m_bStickMoved == false)
                {
                    m_nSelection += GamePadUpAndDown.IsItDown() ? 1 : -1;
                    m_nSelection = MathHelper.Clamp(m_nSelection, 0, m_strEntries.Length - 1);
                }
                m_bStickMoved = true;
            }
            else
            {
                m_bStickMoved = false;
            }

            int nRet = 0;
            if (state.Buttons.A == ButtonState.Pressed)
            {
                m_bAButtonDown = true;
            }
            else if (m_bAButtonDown)
            {
                m_bAButtonDown = false;
                nRet = m_nSelection + 1;
            }
            // If A and B or Start are released in the same frame, the B branch runs second and
            // turns the result into 1, resume.
            if (state.Buttons.B == ButtonState.Pressed || state.Buttons.Start == ButtonState.Pressed)
            {
                m_bBButtonDown = true;
            }
            else if (m_bBButtonDown)
            {
                m_bBButtonDown = false;
                nRet = 1;
            }
            // Showing is cleared only for resume; other choices leave it set.
            if (nRet == 1)
            {
                Showing = false;
            }
            // Options keeps the selection, so the menu reopens on Options. Any other choice resets
            // the selection to Resume.
            if (nRet != 0 && nRet != 3)
            {
                m_nSelection = 0;
            }
            return nRet;
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            if (Showing)
            {
                spriteBatch.Draw(m_objPanel, new Rectangle(Globals.ScreenWidth / 2 - 300, Globals.ScreenHeight / 2 - 180, 600, 360), Color.White * 0.8f);
                NewMenu.DrawEntries(spriteBatch, m_strEntries, m_nSelection);
            }
        }
    }
}
