/*
 * Draws text from two glyph-strip bitmaps instead of a SpriteFont. LoadFontBitmaps must run first:
 * it loads both strips and builds the start x of each glyph from the width table. GetIndex maps a
 * character to a glyph index. The three draw methods walk the string and copy each glyph's slice
 * from the right strip. The centred and right-aligned versions first add up the widths and shift
 * the start left. None of them begins a batch, so calls go between the caller's SpriteBatch Begin
 * and End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Ballochet3
{
    class BitmapFont
    {
        /// <summary>
        /// Strip 0 holds glyph indices 0 to 30, and strip 1 holds the indices from 31 on.
        /// </summary>
        static Texture2D[] m_objLetterMap = new Texture2D[2];
        /// <summary>
        /// Pixel width of each glyph, indexed by the value GetIndex returns; it sets both the
        /// source slice width and how far x advances.
        /// </summary>
        static int[] m_nLetterWidths = { 34, 28, 28, 28, 25, 24, 28, 28, 19, 28, 29, 26, 37,
            31, 29, 28, 28, 29, 30, 27, 30, 30, 41, 32, 31, 31, 31, 25, 27, 38, 40, 39,
            44, 44, 42, 41, 47, 40, 44, 44, 45, 44, 53, 55, 54, 52, 58, 50, 53, 52, 60,
            35, 37, 33, 37, 35, 28, 38, 36, 20, 25, 37, 20, 53, 37, 38, 35, 36, 32, 32,
            29, 36, 37, 46, 35, 35, 36, 32, 42, 38, 41, 38, 40, 37, 41, 38, 38, 23, 24,
            32, 25, 25, 25, 25};

        /// <summary>
        /// Left x of each glyph inside its strip; null until LoadFontBitmaps runs, so any draw
        /// before that fails.
        /// </summary>
        static int[] m_nStarts;

        public static void LoadFontBitmaps(ContentManager contentManager)
        {
            m_objLetterMap[0] = contentManager.Load<Texture2D>("FontBitmaps\\TEXT1");
            m_objLetterMap[1] = contentManager.Load<Texture2D>("FontBitmaps\\TEXT2");

            m_nStarts = new int[m_nLetterWidths.Length];
            int nStart = 0;
            // Running sum of widths. After index 30 the sum restarts at 0, because index 31 is the
            // first glyph of the second strip. Index 2 starts at width[0] + width[1], and index 31
            // starts at 0.
            for (int nLoop = 0; nLoop < m_nLetterWidths.Length; nLoop++)
            {
                m_nStarts[nLoop] = nStart;
                nStart += m_nLetterWidths[nLoop];
                if (nLoop == 30)
                    nStart = 0;
            }
        }

        /// <summary>
        /// Letters map case-insensitively to 0–25, then '.' to 26, ',' to 27, '!' to 28, '?' to 29
        /// and ':' to 30. Digits 1–9 map to 31–39 and '0' to 40. Any other character returns 0 and
        /// is drawn as the 'A' glyph.
        /// </summary>
        public static int GetIndex(char c)
        {
            int nIndex = 0;
            if (c >= 'A' && c <= 'Z')
            {
                nIndex = c - 'A';
            }
            else if (c >= 'a' && c <= 'z')
            {
                nIndex = c - 'a';
            }
            else if (c >= '0' && c <= '9')
            {
                nIndex = (c - '0') + 30;
                if (c == '0')
                {
                    nIndex = 40;
                }
            }
            else
            {
                if (c == '.')
                {
                    nIndex = 26;
                }
                else if (c == ',')
                {
                    nIndex = 27;
                }
                else if (c == '?')
                {
                    nIndex = 29;
                }
                else if (c == '!')
                {
                    nIndex = 28;
                }
                else if (c == ':')
                {
                    nIndex = 30;
                }
            }

            return nIndex;
        }

        public static void DrawString(SpriteBatch spriteBatch, int x, int y, string strText)
        {
            if (strText == null)
                return;

            for (int nStringIndex = 0; nStringIndex < strText.Length; nStringIndex++)
            {
                char c = strText[nStringIndex];

                if (c != ' ')
                {
                    int nLetterIndex = GetIndex(c);

                    int nMapIndex = 0;
                    int nYOffset = 0;
                    // Indices from 31 up, the digits, come from the second strip and are drawn 4
                    // pixels lower. For '7', GetIndex gives 37, so it uses strip 1 at y + 4.
                    if (nLetterIndex >= 31)
                    {
                        nYOffset = 4;
                        nMapIndex = 1;
                    }

                    // Destination and source share the same width and the full strip height, so
                    // glyphs draw unscaled.
                    spriteBatch.Draw(m_objLetterMap[nMapIndex],
                        new Rectangle(
                            x, y + nYOffset, m_nLetterWidths[nLetterIndex], m_objLetterMap[nMapIndex].Height),
                        new Rectangle(
                            m_nStarts[nLetterIndex], 0, m_nLetterWidths[nLetterIndex], m_objLetterMap[nMapIndex].Height),
                        Color.White);

                    x += m_nLetterWidths[nLetterIndex];
                }
                else
                {
                    // A space draws nothing and advances x by the width of the 'c' glyph.
                    x += m_nLetterWidths[GetIndex('c')];
                }
            }
        }

        public static void DrawCenteredString(SpriteBatch spriteBatch, int x, int y, string strText)
        {
            if (strText == null)
                return;

            // The first pass measures the string with the same widths the drawing pass uses,
            // spaces included.
            int nWidth = 0;
            for (int nStringIndex = 0; nStringIndex < strText.Length; nStringIndex++)
            {
                char c = strText[nStringIndex];

                if (c != ' ')
                {
                    int nLetterIndex = GetIndex(c);
                    nWidth += m_nLetterWidths[nLetterIndex];
                }
                else
                {
                    nWidth += m_nLetterWidths[GetIndex('c')];
                }
            }
            // Integer halving: a 101-pixel string at x = 400 starts at 350, which centres the text
            // on x.
            x -= nWidth / 2;


            // The second pass matches DrawString's loop, starting from the shifted x.
            for (int nStringIndex = 0; nStringIndex < strText.Length; nStringIndex++)
            {
                char c = strText[nStringIndex];

                if (c != ' ')
                {
                    int nLetterIndex = GetIndex(c);

                    int nMapIndex = 0;
                    int nYOffset = 0;
                    if (nLetterIndex >= 31)
                    {
                        nYOffset = 4;
                        nMapIndex = 1;
                    }

                    spriteBatch.Draw(m_objLetterMap[nMapIndex],
                        new Rectangle(
                            x, y + nYOffset, m_nLetterWidths[nLetterIndex], m_objLetterMap[nMapIndex].Height),
                        new Rectangle(
                            m_nStarts[nLetterIndex], 0, m_nLetterWidths[nLetterIndex], m_objLetterMap[nMapIndex].Height),
                        Color.White);

                    x += m_nLetterWidths[nLetterIndex];
                }
                else
                {
                    x += m_nLetterWidths[GetIndex('c')];
                }
            }
        }

        public static void DrawRightAlignedString(SpriteBatch spriteBatch, int x, int y, string strText)
        {
            if (strText == null)
                return;

            int nWidth = 0;
            for (int nStringIndex = 0; nStringIndex < strText.Length; nStringIndex++)
            {
                char c = strText[nStringIndex];

                if (c != ' ')
                {
                    int nLetterIndex = GetIndex(c);
                    nWidth += m_nLetterWidths[nLetterIndex];
                }
                else
                {
                    nWidth += m_nLetterWidths[GetIndex('c')];
                }
            }
            // Shifting by the full width makes the last glyph end at the given x; a 101-pixel
            // string at x = 400 starts at 299.
            x -= nWidth;


            for (int nStringIndex = 0; nStringIndex < strText.Length; nStringIndex++)
            {
                char c = strText[nStringIndex];

                if (c != ' ')
                {
                    int nLetterIndex = GetIndex(c);

                    int nMapIndex = 0;
                    int nYOffset = 0;
                    if (nLetterIndex >= 31)
                    {
                        nMapIndex = 1;
                        nYOffset = 4;
                    }

                    spriteBatch.Draw(m_objLetterMap[nMapIndex],
                        new Rectangle(
                            x, y + nYOffset, m_nLetterWidths[nLetterIndex], m_objLetterMap[nMapIndex].Height),
                        new Rectangle(
                            m_nStarts[nLetterIndex], 0, m_nLetterWidths[nLetterIndex], m_objLetterMap[nMapIndex].Height),
                        Color.White);

                    x += m_nLetterWidths[nLetterIndex];
                }
                else
                {
                    x += m_nLetterWidths[GetIndex('c')];
                }
            }
        }

    }
}
