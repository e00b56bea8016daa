/*
 * Draws one ball per remaining life in a row at the top left, 36 px apart. Ball nLoop uses the
 * texture "Balls\\Ball" + (nLoop + 2) + "1", so position 0 uses Ball21.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Ballochet3
{
    /// <summary>
    /// Shows the balls left, each in the colour it is fired with. The next ball to fire blinks.
    /// </summary>
    static class LivesIndicator
    {
        public static int Lives = 5;
        static Texture2D[] m_objBalls = new Texture2D[5];
        static int m_nBlinkTime = 0;

        public static void Load(ContentManager objContentManager)
        {
            for (int nLoop = 0; nLoop < 5; nLoop++)
            {
                m_objBalls[nLoop] = objContentManager.Load<Texture2D>("Balls\\Ball" + (nLoop + 2) + "1");
            }
        }

        public static void Update(GameTime gameTime)
        {
            // Wraps at 1000 ms, giving a one-second blink cycle.
            m_nBlinkTime = (m_nBlinkTime + gameTime.ElapsedGameTime.Milliseconds) % 1000;
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            for (int nLoop = 0; nLoop < Lives; nLoop++)
            {
                // The last ball drawn, index Lives - 1, shows for the first 500 ms of each cycle
                // and is hidden for the next 500. With Lives at 3, balls 0 and 1 stay lit and ball
                // 2 blinks.
                if (nLoop == Lives - 1 && m_nBlinkTime >= 500)
                {
                    continue;
                }
                spriteBatch.Draw(m_objBalls[nLoop], new Rectangle(40 + nLoop * 36, 30, 30, 30), Color.White);
            }
        }
    }
}
