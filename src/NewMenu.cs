using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Ballochet3
{
    /// <summary>
    /// The main menu and its options page. The background is larger than the screen and bounces
    /// so that it always covers it; LevelSelect moves it the same way.
    /// </summary>
    static class NewMenu
    {
        public static Texture2D m_objMenuBackground;
        public static int m_nX = -1;
        public static int m_nY = -1;
        public static int m_nXDir = -1;
        public static int m_nYDir = -1;
        public static int m_nWidth;
        public static int m_nHeight;
        public static int m_nMoveTime = 0;
        public static int m_nMoveDelta = 20;
        /// <summary>
        /// Set by Play from the pause menu: only the options page is shown, and Update returns
        /// non-zero when it is left.
        /// </summary>
        public static bool OnlyOptions = false;

        static string[] m_strEntries = { "New game", "Level select", "Options", "About", "Exit" };
        static int m_nSelection = 0;
        static bool m_bOptions = false;
        static bool m_bStickMoved = false;
        static bool m_bAButtonDown = false;
        static bool m_bBButtonDown = false;
        static Texture2D m_objHighlight;

        public static void Load(ContentManager objContentManager)
        {
            m_objMenuBackground = objContentManager.Load<Texture2D>("MenuBackground");
            m_nWidth = m_objMenuBackground.Width;
            m_nHeight = m_objMenuBackground.Height;
            m_objHighlight = objContentManager.Load<Texture2D>("MenuHighlight");
        }

        /// <summary>
        /// Returns 1 new game, 2 level select, 3 about, 4 exit, each on A's release, and 0 to stay.
        /// </summary>
        public static int Update(GameTime gameTime)
        {
            GamePadState state = GamePad.GetState(Globals.PlayerInd);
            bool bOptions = m_bOptions || OnlyOptions;

            if (GamePadUpAndDown.IsItDown() || GamePadUpAndDown.IsItUp())
            {
                if (m_bStickMoved == false && bOptions == false)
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

            if (state.Buttons.A == ButtonState.Pressed)
            {
                m_bAButtonDown = true;
            }
            else if (m_bAButtonDown)
            {
                m_bAButtonDown = false;
                if (bOptions)
                {
                    // Off stops the music at once; on starts the song of the screen in use again.
                    Globals.MusicOn = !Globals.MusicOn;
                    if (Globals.MusicOn)
                    {
                        Music.Play(OnlyOptions ? 3 : 1);
                    }
                    else
                    {
                        Music.Stop();
                    }
                }
                else if (m_nSelection == 2)
                {
                    m_bOptions = true;
                }
                else
                {
                    return m_nSelection < 2 ? m_nSelection + 1 : m_nSelection;
                }
            }

            if (state.Buttons.B == ButtonState.Pressed)
            {
                m_bBButtonDown = true;
            }
            else if (m_bBButtonDown)
            {
                m_bBButtonDown = false;
                m_bOptions = false;
                if (OnlyOptions)
                {
                    return 1;
                }
            }

            m_nMoveTime += gameTime.ElapsedGameTime.Milliseconds;
            while (m_nMoveTime >= m_nMoveDelta)
            {
                m_nMoveTime -= m_nMoveDelta;
                m_nX += m_nXDir;
                if ((m_nX + m_nWidth < Globals.ScreenWidth) || (m_nX >= 0))
                {
                    m_nXDir = -m_nXDir;
                    m_nX += m_nXDir;
                }
                m_nY += m_nYDir;
                if ((m_nY + m_nHeight < Globals.ScreenHeight) || (m_nY >= 0))
                {
                    m_nYDir = -m_nYDir;
                    m_nY += m_nYDir;
                }
            }
            return 0;
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(m_objMenuBackground, new Rectangle(m_nX, m_nY, m_nWidth, m_nHeight), Color.White);
            if (m_bOptions || OnlyOptions)
            {
                DrawEntries(spriteBatch, new string[] { "Music: " + (Globals.MusicOn ? "On" : "Off") }, 0);
            }
            else
            {
                DrawEntries(spriteBatch, m_strEntries, m_nSelection);
            }
        }

        /// <summary>
        /// Draws a column of entries centred on the screen, the selected one on a highlight bar.
        /// Pause draws its menu with it too.
        /// </summary>
        public static void DrawEntries(SpriteBatch spriteBatch, string[] strEntries, int nSelection)
        {
            int nY = Globals.ScreenHeight / 2 - strEntries.Length * 35;
            for (int nLoop = 0; nLoop < strEntries.Length; nLoop++)
            {
                if (nLoop == nSelection)
                {
                    spriteBatch.Draw(m_objHighlight, new Rectangle(Globals.ScreenWidth / 2 - 250, nY + nLoop * 70 - 8, 500, 64), Color.White);
                }
                BitmapFont.DrawCenteredString(spriteBatch, Globals.ScreenWidth / 2, nY + nLoop * 70, strEntries[nLoop]);
            }
        }
    }
}
