using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Ballochet3
{
    /// <summary>
    /// The cannon at the pivot (145, 631). Rotation is in radians, 0 straight up and positive to
    /// the right; Force is the impulse that Play gives the ball.
    /// </summary>
    static class Cannon
    {
        public static float Rotation;
        public static float Force;
        /// <summary>
        /// Set after a shot and when the ball is done; each fade clears its flag when it ends.
        /// </summary>
        public static bool FadingOut;
        public static bool FadingIn;

        static float m_fAlpha = 1f;
        static float m_fMinRotation = -0.3f;
        static float m_fMaxRotation = 1.5f;
        static float m_fMinForce = 4f;
        static float m_fMaxForce = 20f;
        static float m_fTurnPerMs = 0.0006f;
        static float m_fForcePerMs = 0.006f;
        static float m_fFadeTime = 400f;
        static Texture2D m_objBarrel;
        static Texture2D m_objPower;

        public static void Load(ContentManager objContentManager)
        {
            m_objBarrel = objContentManager.Load<Texture2D>("Cannon\\Barrel");
            m_objPower = objContentManager.Load<Texture2D>("Cannon\\Power");
        }

        public static void Init()
        {
            Rotation = 0.8f;
            Force = 12f;
            FadingOut = FadingIn = false;
            m_fAlpha = 1f;
        }

        /// <summary>
        /// Left and right turn the barrel, up and down change the power.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            int nMs = gameTime.ElapsedGameTime.Milliseconds;
            if (GamePadUpAndDown.IsItRight())
            {
                Rotation += nMs * m_fTurnPerMs;
            }
            else if (GamePadUpAndDown.IsItLeft())
            {
                Rotation -= nMs * m_fTurnPerMs;
            }
            if (GamePadUpAndDown.IsItUp())
            {
                Force += nMs * m_fForcePerMs;
            }
            else if (GamePadUpAndDown.IsItDown())
            {
                Force -= nMs * m_fForcePerMs;
            }
            Rotation = MathHelper.Clamp(Rotation, m_fMinRotation, m_fMaxRotation);
            Force = MathHelper.Clamp(Force, m_fMinForce, m_fMaxForce);

            if (FadingOut)
            {
                m_fAlpha -= nMs / m_fFadeTime;
                if (m_fAlpha <= 0)
                {
                    m_fAlpha = 0;
                    FadingOut = false;
                }
            }
            else if (FadingIn)
            {
                m_fAlpha += nMs / m_fFadeTime;
                if (m_fAlpha >= 1)
                {
                    m_fAlpha = 1;
                    FadingIn = false;
                }
            }
        }

        /// <summary>
        /// Draws the barrel turned about its base at the pivot, and a power bar under it.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch)
        {
            Vector2 objOrigin = new Vector2(m_objBarrel.Width / 2f, m_objBarrel.Height);
            spriteBatch.Draw(m_objBarrel, new Vector2(145, 631), null, Color.White * m_fAlpha, Rotation, objOrigin, 1f, SpriteEffects.None, 0);
            spriteBatch.Draw(m_objPower, new Rectangle(45, 670, (int)(Force * 10), 16), Color.White * m_fAlpha);
        }
    }
}
