/*
 * Wraps one physics ball: Init creates a dynamic circle in the shared physics world at the stored
 * pixel position. The ball then reacts to targets, magnets, fans and bounces, while Update steps
 * its two-frame sprite animation. Textures load once into a static array shared by every ball, two
 * frames per ball type, and BallIndex chooses the pair. Init must run before Active is set true,
 * since Update and Draw both dereference the body; setting Active false disposes it.
 * EnableCollision subscribes HandleCollision, which flags target hits and plays sounds.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;


namespace Ballochet3
{
    class Ball
    {
        /// <summary>
        /// Frames are stored in pairs: ball type n uses slots 2n and 2n+1, filled by Load.
        /// </summary>
        static Texture2D[] m_objBalls = new Texture2D[12];
        static int[] m_nBallFrames = { 2, 2, 2, 2, 2 };
        /// <summary>
        /// Milliseconds since Init; collisions within the first 150 ms play no bounce sound.
        /// </summary>
        int m_nBounceTime;
        Body m_objBall;
        /// <summary>
        /// Spawn position in pixels, converted to meters only when Init builds the body.
        /// </summary>
        int m_nX;
        int m_nY;
        int m_nCollisionCounter = 0;
        bool m_bFanOrMagnetTriggered;
        bool m_bTargetHit = false;
        bool m_bActive = false;
        public bool TargetHit
        {
            get { return m_bTargetHit; }
            set { m_bTargetHit = value; }
        }
        public int X
        {
            get { return m_nX; }
            set { m_nX = value; }
        }
        public int Y
        {
            get { return m_nY; }
            set { m_nY = value; }
        }
        /// <summary>
        /// Live body position converted from physics meters back to pixels and truncated to int; it
        /// needs a body to exist.
        /// </summary>
        public int CurrentX
        {
            get { return (int)(m_objBall.Position*Globals.MeterInPixels).X; }
        }
        public int CurrentY
        {
            get { return (int)(m_objBall.Position * Globals.MeterInPixels).Y; }
        }
        public bool Active
        {
            get { return m_bActive; }
            // Clearing Active disposes and drops the body, so Update and Draw skip this ball;
            // setting it true creates nothing.
            set 
            {
                m_bActive = value; 
                if (m_bActive == false)
                {
                    if (m_objBall != null)
                    {
                        m_objBall.Dispose();
                    }
                    m_objBall = null;
                }
            }
        }
        public void KillMe()
        {
            if (m_objBall != null)
            {
                m_objBall.Dispose();
            }
            m_bFanOrMagnetTriggered = false;
        }
        int m_nBallIndex;
        int m_nInitialBallIndex;
        /// <summary>
        /// Setting stores the ball type and jumps to that type's first frame, so type 3 gives frame
        /// index 6; the getter returns the frame index, not the type.
        /// </summary>
        public int BallIndex
        {
            get { return m_nBallIndex; }
            set
            {
                m_nInitialBallIndex = value;
                m_nBallIndex = value * 2;
            }
        }
        public void NextBallInSequence()
        {
            m_bFanOrMagnetTriggered = false;
            m_nBallIndex++;
            if (m_nBallIndex >= m_nBallFrames[m_nInitialBallIndex])
            {
                m_nBallIndex = 0;
            }
        }

        public void ApplyLinearImpulse(Vector2 imp)
        {
            m_objBall.ApplyLinearImpulse(imp);
        }
        /// <summary>
        /// Resets the counters and builds a circle with a 15-pixel radius, expressed in meters, and
        /// density 1. Restitution 1 keeps the full bounce speed, and the low friction lets the ball
        /// slide.
        /// </summary>
        public void Init()
        {
            m_nCollisionCounter = m_nBounceTime = 0;
            m_bFanOrMagnetTriggered = false;

            Vector2 vec = new Vector2(m_nX / Globals.MeterInPixels, m_nY / Globals.MeterInPixels);
            m_objBall = BodyFactory.CreateCircle(Globals.world, 15f/Globals.MeterInPixels, 1f, vec);
            m_objBall.BodyType = BodyType.Dynamic;
            m_objBall.Restitution = 1f;
            m_objBall.Friction = 0.1f;
        }

        public void EnableCollision()
        {
            m_objBall.OnCollision += new OnCollisionEventHandler(HandleCollision);
        }

        /// <summary>
        /// Checks FixtureA's category: Cat3 marks a target hit, and Cat5 zeroes the ball's motion
        /// and switches off gravity so it stays put. Any other contact plays a bounce sound once
        /// 150 ms have passed since Init. Returning true keeps the contact, so the physics response
        /// still happens.
        /// </summary>
        public bool HandleCollision(Fixture fixtureA, Fixture fixtureB, Contact contact)
        {
            if (contact.FixtureA.CollisionCategories == Category.Cat3)
            {
                if (m_bTargetHit == false)
                {
                    // Ok, we've just hit the target after everything else is the same.  
                    // That means that this was the last ball to hit the target.
                    // Play the explosion sound.  This has to be done here as opposed to OnTargetHit()
                    // because the ball has been removed from the list if we get to OnTargetHit()
                    SoundEffects.PlayExplosionForSplash();
                }
                m_bTargetHit = true;
            }
            else if (contact.FixtureA.CollisionCategories == Category.Cat5)  
            {
                // Ball goes into a magnet and basically just stops moving
                m_objBall.ResetDynamics();
                m_objBall.IgnoreGravity = true;
            }
            else if (m_nBounceTime >= 150)
            {
                SoundEffects.PlayBounceSound(LivesIndicator.Lives);
            }
            m_nCollisionCounter++;
            return true;
        }


        public static void Load(ContentManager contentManager)
        {
            // Loads five ball types; for nLoop 0 it reads the assets ending in Ball21 and Ball22
            // into slots 0 and 1.
            for(int nLoop=0; nLoop<5; nLoop++)
            {
                m_objBalls[nLoop * 2] = contentManager.Load<Texture2D>("Balls\\Ball"+ (nLoop + 2) + "1");
                m_objBalls[nLoop * 2 + 1] = contentManager.Load<Texture2D>("Balls\\Ball"+ (nLoop + 2) + "2");
            }
        }

        int m_nBallTime = 0;
        public void Update(GameTime gameTime)
        {
            if (m_bActive == false)
                return;

            m_nBallTime += gameTime.ElapsedGameTime.Milliseconds;

            m_nBounceTime += gameTime.ElapsedGameTime.Milliseconds;

            // Frame 4 toggles every 500 ms. With type 2, frame 4 becomes 5, and the odd-frame
            // branch below returns it to 4 after 300 ms.
            if (m_nBallIndex == 4)
            {
                if (m_nBallTime >= 500)
                {
                    m_nBallTime = 0;
                    //this is the flashing target ball.  Toggle between 0 and 1, n and n+1... basically flasing this ball
                    int nTemp = m_nBallIndex - (m_nInitialBallIndex * 2);
                    nTemp = (nTemp + 1) & 1;
                    m_nBallIndex = (m_nInitialBallIndex * 2) + nTemp;
                }
            }
            else if ((m_nBallIndex % 2) == 0)
            {
                if (m_nBallTime > 1000)
                {
                    m_nBallTime = 0;
                    m_nBallIndex |= 1;
                }
            }
            else
            {
                if (m_nBallTime > 300)
                {
                    m_nBallTime = 0;
                    m_nBallIndex &= (~1);
                }
            }

            // Inside a fan, half of the fan's direction is applied as an impulse on every update
            // while the flag is clear; leaving the fan clears the flag.
            int nFanDirX = 0;
            int nFanDirY = 0;
            if (Scene.IsInFan(CurrentX, CurrentY, ref nFanDirX, ref nFanDirY) == true)
            {
                if( m_bFanOrMagnetTriggered == false)
                {
                    m_objBall.ApplyLinearImpulse(new Vector2(nFanDirX / 2f, nFanDirY / 2f));
                }
            }
            else
            {
                m_bFanOrMagnetTriggered = false;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (m_bActive == false)
                return;

            // Draws centred on the body with its rotation; the origin comes from the first
            // texture, so every frame is placed as if it had that size.
            Vector2 vec = m_objBall.Position *Globals.MeterInPixels;
            Vector2 objOrigin = new Vector2(m_objBalls[0].Width / 2f, m_objBalls[0].Height / 2f);
            spriteBatch.Draw(m_objBalls[m_nBallIndex], vec, null, Color.White, m_objBall.Rotation, objOrigin, 1.0f, SpriteEffects.None, 0);
        }
    }
}
