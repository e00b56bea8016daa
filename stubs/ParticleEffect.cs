// Stand-in for the particle library behind Globals.Effect, which no package registry serves. Trigger
// starts a burst of short-lived particles at a point; Update moves and ages them, and
// ActiveParticlesCount falls to 0 once they have all died.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particles
{
    class ParticleEffect
    {
        class Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public float Age;
        }

        List<Particle> m_objParticles = new List<Particle>();
        Random m_objRandom = new Random();
        Texture2D m_objTexture;
        int m_nBurstSize = 60;
        float m_fLifetime = 1.2f;
        Vector2 m_objGravity = new Vector2(0, 200);

        public int ActiveParticlesCount
        {
            get { return m_objParticles.Count; }
        }

        public void Load(ContentManager objContentManager)
        {
            m_objTexture = objContentManager.Load<Texture2D>("Particle");
        }

        public void Trigger(Vector2 position)
        {
            for (int nLoop = 0; nLoop < m_nBurstSize; nLoop++)
            {
                Particle objParticle = new Particle();
                double fAngle = m_objRandom.NextDouble() * MathHelper.TwoPi;
                float fSpeed = 50 + (float)m_objRandom.NextDouble() * 250;
                objParticle.Position = position;
                objParticle.Velocity = new Vector2((float)Math.Cos(fAngle), (float)Math.Sin(fAngle)) * fSpeed;
                m_objParticles.Add(objParticle);
            }
        }

        public void Update(float fSeconds)
        {
            foreach (Particle objParticle in m_objParticles)
            {
                objParticle.Age += fSeconds;
                objParticle.Velocity += m_objGravity * fSeconds;
                objParticle.Position += objParticle.Velocity * fSeconds;
            }
            m_objParticles.RemoveAll(objParticle => objParticle.Age >= m_fLifetime);
        }

        /// <summary>
        /// Draws into a batch that the caller has begun. Each particle fades out as it ages.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            Vector2 objOrigin = new Vector2(m_objTexture.Width / 2f, m_objTexture.Height / 2f);
            foreach (Particle objParticle in m_objParticles)
            {
                spriteBatch.Draw(m_objTexture, objParticle.Position, null, Color.White * (1 - objParticle.Age / m_fLifetime), 0f, objOrigin, 1f, SpriteEffects.None, 0);
            }
        }
    }
}
