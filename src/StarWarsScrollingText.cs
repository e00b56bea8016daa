using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Ballochet3
{
    /// <summary>
    /// Text that crawls up the screen and away from the viewer: each line is drawn smaller and
    /// closer to the horizon the further along the crawl it is. It starts again once the last line
    /// has gone.
    /// </summary>
    class StarWarsScrollingText
    {
        GraphicsDeviceManager m_objGraphics;
        SpriteFont m_objFont;
        string[] m_strLines = new string[0];
        float m_fScroll = 0;
        float m_fSpeed = 0.04f;
        float m_fLineSpacing = 40f;
        float m_fViewDistance = 200f;
        float m_fMinScale = 0.08f;

        public StarWarsScrollingText(GraphicsDeviceManager objGraphicsDeviceManager)
        {
            m_objGraphics = objGraphicsDeviceManager;
        }

        public string TextToDisplay
        {
            get { return string.Join("\n", m_strLines); }
            set { m_strLines = value.Split('\n'); }
        }

        public void Load(ContentManager objContentManager)
        {
            m_objFont = objContentManager.Load<SpriteFont>("SpriteFont2");
        }

        public void Update(GameTime gameTime)
        {
            m_fScroll += gameTime.ElapsedGameTime.Milliseconds * m_fSpeed;
            // The last line has gone once it is deeper than the depth drawn at m_fMinScale.
            if (m_fScroll - (m_strLines.Length - 1) * m_fLineSpacing > m_fViewDistance * (1 / m_fMinScale - 1))
            {
                m_fScroll = 0;
            }
        }

        /// <summary>
        /// Opens and closes its own batch.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            int nWidth = m_objGraphics.PreferredBackBufferWidth;
            int nHeight = m_objGraphics.PreferredBackBufferHeight;
            float fHorizon = nHeight * 0.2f;
            spriteBatch.Begin();
            for (int nLoop = 0; nLoop < m_strLines.Length; nLoop++)
            {
                // Depth 0 is the bottom of the screen; a line enters there and recedes.
                float fDepth = m_fScroll - nLoop * m_fLineSpacing;
                float fScale = m_fViewDistance / (m_fViewDistance + fDepth);
                if (fDepth < 0 || fScale < m_fMinScale)
                {
                    continue;
                }
                float fY = fHorizon + (nHeight - fHorizon) * fScale;
                Vector2 objSize = m_objFont.MeasureString(m_strLines[nLoop]);
                spriteBatch.DrawString(m_objFont, m_strLines[nLoop], new Vector2(nWidth / 2f, fY), Color.Gold,
                    0f, new Vector2(objSize.X / 2, objSize.Y), fScale, SpriteEffects.None, 0);
            }
            spriteBatch.End();
        }
    }
}
