/*
 * Runs the level picker: a 7 by 7 grid of 49 level thumbnails over the panning menu background
 * shared with NewMenu. Update moves the selection with the stick, only onto levels below
 * Globals.HighestLevel, and also advances the background pan. It returns the chosen level number
 * when A is released, 100 when B is released, and 0 otherwise. Draw lays out the grid centred on
 * the screen and picks the selected, normal or gray thumbnail for each cell. All state is static,
 * so the selection persists between visits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ballochet3
{
    class LevelSelect
    {
        static Texture2D[] m_objNormal = new Texture2D[50];
        static Texture2D[] m_objGray = new Texture2D[50];
        static Texture2D[] m_objSelected = new Texture2D[50];
        /// <summary>
        /// -1 means not yet set; the first Update sets it to the highest unlocked level,
        /// zero-based.
        /// </summary>
        static int m_nSelection = -1;
        static SpriteFont myFont;
        /// <summary>
        /// Stick latch: one grid step per push, rearmed only when the stick returns to neutral.
        /// </summary>
        static bool m_bStickMoved = false;
        static bool m_bAButtonDown = false;
        static bool m_bBButtonDown = false;

        public static void Load(ContentManager objContentManager)
        {
            // Loads 49 levels with three thumbnails each; slot 49 of each array stays empty.
            for(int nLoop=0; nLoop<49; nLoop++)
            {
                m_objNormal[nLoop] = objContentManager.Load<Texture2D>("Thumbs\\" + (nLoop+1) + "n");
                m_objGray[nLoop] = objContentManager.Load<Texture2D>("Thumbs\\" + (nLoop+1) + "g");
                m_objSelected[nLoop] = objContentManager.Load<Texture2D>("Thumbs\\" + (nLoop+1) + "s");
            }

            myFont = objContentManager.Load<SpriteFont>("SpriteFont2");
        }

        public static int Update(GameTime objGameTime)
        {
            GamePadState state = GamePad.GetState(Globals.PlayerInd);

            if(m_nSelection == -1)
            {
                m_nSelection = Globals.HighestLevel - 1;
            }

            // If HighestLevel is 0, the selection stays -1 and this block is skipped, so only B
            // can act.
            if (m_nSelection >= 0)
            {
                //
                // Check direction stick 
                //
                if (GamePadUpAndDown.IsItDown() == true)
                {
                    if (m_bStickMoved == false)
                    {
                        // Down moves a row if that level is unlocked, or if the move passes row 6,
                        // which wraps to the top of the same column: 45 + 7 = 52, minus 49, gives
                        // 3.
                        if ((m_nSelection + 7 >= 49) || (m_nSelection + 7 < Globals.HighestLevel))
                        {
                            m_nSelection += 7;
                            if (m_nSelection >= 49)
                            {
                                m_nSelection -= 49;
                            }
                        }
                    }
                    m_bStickMoved = true;
                }
                else if (GamePadUpAndDown.IsItUp() == true)
                {
                    if (m_bStickMoved == false)
                    {
                        // Up always proceeds when the new index is negative; it then wraps to the
                        // bottom of the column if that level is unlocked, or else undoes the move.
                        // With selection 3 and HighestLevel 20, 3 - 7 = -4, and 45 is locked, so
                        // the selection stays at 3.
                        if (m_nSelection - 7 < Globals.HighestLevel)
                        {
                            m_nSelection -= 7;
                            if (m_nSelection < 0)
                            {
                                if (m_nSelection + 49 < Globals.HighestLevel)
                                {
                                    m_nSelection += 49;
                                }
                                else
                                {
                                    m_nSelection += 7;
                                }
                            }
                        }
                    }
                    m_bStickMoved = true;
                }
                else if (GamePadUpAndDown.IsItRight() == true)
                {
                    if (m_bStickMoved == false)
                    {
                        // Right and left stay within the row, wrapping column 6 to 0 and back, and
                        // move only if the target level is unlocked: selection 13 (row 1, column
                        // 6) moved right becomes 7.
                        int nRow = m_nSelection / 7;
                        int nCol = m_nSelection % 7;
                        nCol++;
                        if (nCol > 6)
                        {
                            nCol = 0;
                        }
                        if (nRow * 7 + nCol < Globals.HighestLevel)
                            m_nSelection = nRow * 7 + nCol;
                    }
                    m_bStickMoved = true;
                }
                else if (GamePadUpAndDown.IsItLeft() == true)
                {
                    if (m_bStickMoved == false)
                    {
                        int nRow = m_nSelection / 7;
                        int nCol = m_nSelection % 7;
                        nCol--;
                        if (nCol < 0)
                        {
                            nCol = 6;
                        }
                        if (nRow * 7 + nCol < Globals.HighestLevel)
                            m_nSelection = nRow * 7 + nCol;
                    }
                    m_bStickMoved = true;
                }
                else
                {
                    m_bStickMoved = false;
                }

                // Check for hit on A Button
                if (state.Buttons.A == ButtonState.Pressed)
                {
                    m_bAButtonDown = true;
                }
                else if (m_bAButtonDown)
                {
                    m_bAButtonDown = false;
                    // Returns a one-based level number, 1 to 49, when A is released.
                    return m_nSelection + 1;
                }
            }

            // Check for hit on B Button
            if (state.Buttons.B == ButtonState.Pressed)
            {
                m_bBButtonDown = true;
            }
            else if (m_bBButtonDown)
            {
                m_bBButtonDown = false;
                // 100 signals backing out of the screen.
                return 100;
            }

            // Time accumulates and is spent in fixed steps of m_nMoveDelta ms, each moving the
            // background one step along both axes, so the pan speed does not depend on frame rate.
            NewMenu.m_nMoveTime += objGameTime.ElapsedGameTime.Milliseconds;
            while (NewMenu.m_nMoveTime >= NewMenu.m_nMoveDelta)
            {
                NewMenu.m_nMoveTime -= NewMenu.m_nMoveDelta;

                NewMenu.m_nX += NewMenu.m_nXDir;
                // The direction flips and the step is undone whenever the right edge falls short
                // of the screen width or the left edge reaches 0; the Y axis does the same using
                // the height.
                if ((NewMenu.m_nX + NewMenu.m_nWidth < Globals.ScreenWidth) ||
                    (NewMenu.m_nX >= 0))
                {
                    NewMenu.m_nXDir = -NewMenu.m_nXDir;
                    NewMenu.m_nX += NewMenu.m_nXDir;
                }

                NewMenu.m_nY += NewMenu.m_nYDir;
                if ((NewMenu.m_nY + NewMenu.m_nHeight < Globals.ScreenHeight) ||
                    (NewMenu.m_nY >= 0))
                {
                    NewMenu.m_nYDir = -NewMenu.m_nYDir;
                    NewMenu.m_nY += NewMenu.m_nYDir;
                }
            }

            return 0;
        }

        public static void Draw(SpriteBatch objSpriteBatch)
        {
            objSpriteBatch.Draw(NewMenu.m_objMenuBackground, new Rectangle(NewMenu.m_nX, NewMenu.m_nY, NewMenu.m_nWidth, NewMenu.m_nHeight), Color.White);

            int nBX = Globals.ScreenWidth / 2;
            int nBY = Globals.ScreenHeight / 2;

            // Thumbnails draw at two-thirds size; cells are spaced 25 pixels apart across and 10
            // pixels apart down.
            int nWidth = m_objNormal[0].Width * 2 / 3;
            int nHeight = m_objNormal[0].Height * 2 / 3;

            int nTotalNumberOfLevels = 49;
            if (Guide.IsTrialMode == true)
            {
                nTotalNumberOfLevels = 10;
            }

            for (int nLoop = 0; nLoop < 49; nLoop++)
            {
                // Two-digit numbers, levels 10 and up, are nudged 15 pixels further left so they
                // stay centred.
                int nOffset = 0;
                if (nLoop >= 9)
                    nOffset = 15;

                int nRow = nLoop / 7;
                int nCol = nLoop % 7;

                // The grid is centred on the screen. With a 150-pixel thumbnail, nWidth is 100 and
                // a column step is 125, so column 0 starts at the centre minus 7 * 125 / 2 = 437.
                int nX = nBX - 7 * (nWidth + 25) / 2 + nCol * (nWidth + 25);
                int nY = nBY - 7 * (nHeight + 10) / 2 + nRow * (nHeight + 10);

                if (m_nSelection == nLoop)
                {
                    objSpriteBatch.Draw(m_objSelected[nLoop], new Rectangle(nX, nY, nWidth, nHeight), Color.White);
                    objSpriteBatch.DrawString(myFont, (nLoop + 1).ToString(), new Vector2(nX + nWidth/2 - 15 - nOffset, nY + nHeight/2 - 37), Color.Crimson);
                }
                else if( (nLoop < Globals.HighestLevel) && (nLoop < nTotalNumberOfLevels) )
                {
                    objSpriteBatch.Draw(m_objNormal[nLoop], new Rectangle(nX, nY, nWidth, nHeight), Color.White);
                }
                else
                {
                    objSpriteBatch.Draw(m_objGray[nLoop], new Rectangle(nX, nY, nWidth, nHeight), Color.White);
                }
            }
        }
    }
}
