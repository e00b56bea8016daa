/*
 * Runs one play session of a cannon-and-ball level game. Update reads the gamepad each frame and
 * first handles the options menu, the trial purchase screen, the final success screen and the
 * pause menu. Otherwise it launches balls from the cannon, steps the physics world, ends shots on
 * abort or timeout, and moves to the next level once a target hit's particle effect has finished.
 * Draw renders the matching screens over the shared static state (Scene, Cannon, Timer,
 * LivesIndicator, Pause, Globals), so Load must run before Draw. Buttons act on release: a flag is
 * set while held and cleared when the action fires.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;

namespace Ballochet3
{
    class Play
    {
        /// <summary>
        /// The ball in play, null until the first shot of a session; each launch replaces it with a
        /// new Ball.
        /// </summary>
        Ball m_objBall;
        /// <summary>
        /// Index into m_objBalloon, set to the lives left when the target is hit, which is 0 to 4
        /// since a launch has already spent one of the 5 lives.
        /// </summary>
        int m_nBalloonIndex;
        int m_nBalloonX = -100;
        /// <summary>
        /// Starts off-screen at -100; the balloon is only moved and drawn while this is above 0.
        /// </summary>
        int m_nBalloonY = -100;
        int m_nBalloonTime = 0;
        int m_nBalloonStep = 20;
        /// <summary>
        /// With a 20 ms step and -10 per step the balloon rises 500 pixels per second.
        /// </summary>
        int m_nBalloonYDir = -10;
        /// <summary>
        /// True from the frame the target is hit until the particle effect ends and the next level
        /// is set up; it blocks new launches and the game-over screen meanwhile.
        /// </summary>
        bool m_bTriggered = false;
        /// <summary>
        /// Set on a hit and cleared on each launch; Draw uses it to keep the game-over image hidden
        /// after a hit.
        /// </summary>
        bool m_bTargetHit = false;
        bool m_bPressB = false;
        bool m_bPressA = false;
        bool m_bPressStart = false;
        bool m_bPressX = false;
        bool m_bPressY = false;
        Texture2D m_objGameOver;
        Texture2D m_objSuccess;
        Texture2D m_objPurchase;
        int m_nScore;
        int m_nStartScore;
        Texture2D[] m_objBalloon = new Texture2D[5];

        public Play(GraphicsDeviceManager graphics)
        {
        }

        /// <summary>
        /// Starts a fresh run at the given level index with 5 lives and zero score, and triggers
        /// the particle effect and music track 3 as the first-time Init(bool) does.
        /// </summary>
        public void Init(int nLevelNumber)
        {
            Timer.Reset();
            m_bTriggered = m_bTargetHit = false;
            m_bPressX = m_bPressB = m_bPressStart = m_bPressA = false;
            LivesIndicator.Lives = 5;
            Pause.Showing = false;
            Cannon.Init();
            m_nScore = 0;
            Scene.SceneIndex = nLevelNumber;
            Scene.InitScene();
            Globals.Effect.Trigger(new Vector2(1500, 900));
            Music.Play(3);
        }

        /// <summary>
        /// With true, starts a new run at level 0; with false, retries the current level, keeping
        /// the score, deactivating any existing ball and redisplaying the target text with TextTime
        /// 10000.
        /// </summary>
        public void Init(bool bFirstTime)
        {
            Timer.Reset();
            m_bTriggered = m_bTargetHit = false;
            m_bPressX = m_bPressB = m_bPressStart = m_bPressA = false;
            LivesIndicator.Lives = 5;
            Pause.Showing = false;
            Cannon.Init();
            if(bFirstTime)
            {
                m_nScore = 0;
                m_nStartScore = 0;
                Scene.SceneIndex = 0;
                Scene.InitScene();
                Globals.Effect.Trigger(new Vector2(1500, 900));
                Music.Play(3);
            }
            else
            {
                Scene.InitScene();
                if(m_objBall != null)
                {
                    m_objBall.Active = false;
                    m_objBall.TargetHit = false;
                }
                Scene.TargetDisplayed = true;
                Scene.TextTime = 10000;
            }

        }

        /// <summary>
        /// Reports whether A, X or Y is held right now, not on release, so holding fire launches
        /// again as soon as Update allows.
        /// </summary>
        bool IsFireButtonPressed()
        {
            GamePadState currentState;
           
            currentState = GamePad.GetState(Globals.PlayerInd);

            if (currentState.Buttons.A == ButtonState.Pressed)
            {
                return true;
            }
            if (currentState.Buttons.X == ButtonState.Pressed)
            {
                return true;
            }
            if (currentState.Buttons.Y == ButtonState.Pressed)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 0 to keep playing; 1 when leaving via B on an end screen or quitting from pause;
        /// 2 when A is released on the trial purchase screen.
        /// </summary>
        public int Update(GameTime gameTime)
        {
            // While the options menu opened from pause is up, play is frozen as long as
            // NewMenu.Update returns 0; any other value closes it and the frame continues.
            if(NewMenu.OnlyOptions)
            {
                int nRet = NewMenu.Update(gameTime);
                if(nRet == 0)
                {
                    return 0;
                }
                NewMenu.OnlyOptions = false;
            }
            GamePadState currentState;
            currentState = GamePad.GetState(Globals.PlayerInd);
            // In trial mode, from level index 10 the game stops and only waits for B or A on the
            // purchase screen.
            if (Scene.SceneIndex >= 10)
            {
                if( Guide.IsTrialMode)
                {
                    if (currentState.Buttons.B == ButtonState.Pressed)
                    {
                        m_bPressB = true;
                    }
                    else if (m_bPressB)
                    {
                        m_bPressB = false;
                        m_objBall.KillMe();
                        return 1;
                    }
                    if (currentState.Buttons.A == ButtonState.Pressed)
                    {
                        m_bPressA = true;
                    }
                    else if (m_bPressA)
                    {
                        m_bPressA = false;
                        m_objBall.KillMe();
                        return 2;
                    }
                    return 0;
                }
            }
            // Level index 49 and above is the final success screen; only B is handled.
            if (Scene.SceneIndex >= 49)
            {
                if (currentState.Buttons.B == ButtonState.Pressed)
                {
                    m_bPressB = true;
                }
                else if (m_bPressB)
                {
                    m_bPressB = false;
                    m_objBall.KillMe();
                    return 1;
                }
                return 0;
            }
            // Pause results: 4 quits the session, 2 restarts the level, 3 opens options, 0 stays
            // paused; any other value falls through and the frame runs normally.
            if(Pause.Showing)
            {
                int nPause = Pause.Update(gameTime);
                if(nPause == 4)
                {
                    if(m_objBall != null)
                    {
                        m_objBall.KillMe();
                        m_objBall = null;
                    }
                    Scene.KillMe();
                    Timer.Reset();
                    // On quit, a run is discarded if its score is still at most 500 and no
                    // level-clear is pending.
                    if(m_nScore <= 500 && !m_bTriggered)
                    {
                        m_nScore = 0;
                        Globals.Score = 0;
                    }
                    return 1;
                }
                if (nPause == 2)
                {
                    Init(false);
                    return 0;
                }
                if (nPause == 3)
                {
                    NewMenu.OnlyOptions = true;
                }
                else if (nPause == 0)
                {
                    return 0;
                }
            }
            // Y is tracked as held and released, but its release takes no action here.
            if(currentState.Buttons.Y == ButtonState.Pressed)
            {
                m_bPressY = true;
            }
            else if(m_bPressY)
            {
                m_bPressY = false;
            }
            // Releasing Start pauses only while lives remain or a ball is flying, so it cannot
            // pause the game-over screen; the frame ends either way.
            if(currentState.Buttons.Start == ButtonState.Pressed)
            {
                m_bPressStart = true;
            }
            else if(m_bPressStart)
            {
                m_bPressStart = false;
                if(LivesIndicator.Lives > 0 || (m_objBall != null && m_objBall.Active))
                {
                    Pause.Showing = true;
                }
                return 0;
            }

            // Game-over state: no lives, the last ball stopped and no level-clear pending. B
            // release leaves with 1; X release retries the level through Init(false), which
            // restores 5 lives and keeps the score.
            if((m_objBall != null && LivesIndicator.Lives == 0 && !m_objBall.Active) && !m_bTriggered)
            {
                if(currentState.Buttons.B == ButtonState.Pressed)
                {
                    m_bPressB = true;
                }
                else if(m_bPressB)
                {
                    m_bPressB = false;
                    return 1;
                }
                if(currentState.Buttons.X == ButtonState.Pressed)
                {
                    m_bPressX = true;
                }
                else if(m_bPressX)
                {
                    Init(false);
                    m_bPressX = false;
                }
            }
            // Releasing B during a flight aborts the shot: the timer stops, the ball deactivates
            // and the cannon fades back in.
            if(m_objBall != null && m_objBall.Active)
            {
                if(currentState.Buttons.B == ButtonState.Pressed)
                {
                    m_bPressB = true;
                }
                else if(m_bPressB && m_objBall != null && m_objBall.Active)
                {
                    m_bPressB = false;
                    Timer.TimerOn = false;
                    m_objBall.Active = false;
                    Cannon.FadingIn = true;
                }
            }
            if(m_objBall != null)
            {
                m_objBall.Update(gameTime);
            }
            // The physics step takes seconds, so a 16 ms frame steps the world by 0.016.
            Globals.world.Step((float)gameTime.ElapsedGameTime.TotalMilliseconds * 0.001f);
            Cannon.Update(gameTime);
            LivesIndicator.Update(gameTime);
            Timer.Update(gameTime);
            if(IsFireButtonPressed() && LivesIndicator.Lives > 0)
            {
                // A new ball is only made when none exists, or the previous one has stopped and no
                // level-clear is pending.
                if (m_objBall == null || (!m_objBall.Active && !m_bTriggered))
                {
                    m_bTargetHit = false;
                    // Rotation 0 points straight up: sin 0 = 0 and cos 0 = 1 place the ball at
                    // (145, 531), 100 pixels above the pivot at (145, 631), and the impulse is (0,
                    // -Force).
                    float x = (float)Math.Sin(Cannon.Rotation);
                    float y = (float)Math.Cos(Cannon.Rotation);
                    m_objBall = new Ball();
                    m_objBall.X = 145 + (int)(x * 100);
                    m_objBall.Y = 631 - (int)(y * 100);
                    // Uses lives before the decrement below, so the first shot of 5 lives gets
                    // BallIndex 4.
                    m_objBall.BallIndex = LivesIndicator.Lives - 1;
                    m_objBall.Init();
                    m_objBall.ApplyLinearImpulse(new Vector2((float)(Cannon.Force * Math.Sin(Cannon.Rotation)), -(float)(Cannon.Force * Math.Cos(Cannon.Rotation))));
                    m_objBall.Active = true;
                    m_objBall.EnableCollision();
                    Cannon.FadingOut = true;
                    Timer.TimerOn = true;
                    LivesIndicator.Lives--;
                    Scene.TextTime = 20000;
                }
            }
            // The level only advances once every particle of the hit effect has died out.
            if(m_bTriggered)
            {
                if(Globals.Effect.ActiveParticlesCount == 0)
                {
                    // Awards (lives + 1) * 100, e.g. a hit with 2 lives left scores 300.
                    m_nScore += (LivesIndicator.Lives + 1) * 100;
                    m_bTriggered = false;
                    Cannon.FadingIn = true;
                    LivesIndicator.Lives = 5;
                    Scene.SceneIndex++;
                    if(Scene.SceneIndex > Globals.HighestLevel)
                    {
                        Globals.HighestLevel = Scene.SceneIndex;
                    }
                    Scene.InitScene();
                }
            }
            else if(m_objBall != null && m_objBall.Active && m_objBall.TargetHit)
            {
                if(!m_bTriggered)
                {
                    m_bTargetHit = true;
                    m_nBalloonX = m_objBall.CurrentX - 100;
                    m_nBalloonY = m_objBall.CurrentY - 150;
                    m_nBalloonIndex = LivesIndicator.Lives;
                    Globals.Effect.Trigger(new Vector2(m_objBall.CurrentX, m_objBall.CurrentY));
                    Scene.TargetDisplayed = false;
                    Timer.TimerOn = false;
                    m_objBall.Active = false;
                    m_bTriggered = true;
                }
            }
            else if(Timer.TimerOn && Timer.TimerOut)
            {
                Timer.TimerOn = false;
                if(m_objBall != null)
                {
                    m_objBall.Active = false;
                }
                Cannon.FadingIn = true;
            }
            Scene.Update(gameTime);
            if(m_nBalloonY > 0)
            {
                m_nBalloonTime += gameTime.ElapsedGameTime.Milliseconds;
                // Only whole 20 ms steps are consumed and the rest carries over: a 45 ms frame
                // moves Y by -20 and leaves 5 ms.
                while(m_nBalloonTime >= m_nBalloonStep)
                {
                    m_nBalloonTime -= m_nBalloonStep;
                    m_nBalloonY += m_nBalloonYDir;
                }
            }
            return 0;
        }

        /// <summary>
        /// Draws back to front: scene, ball, cannon, lives, timer, overlays, text, then the balloon
        /// on top.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if(NewMenu.OnlyOptions)
            {
                NewMenu.Draw(spriteBatch);
                return;
            }
            Scene.Draw(spriteBatch);
            if(m_objBall != null)
            {
                m_objBall.Draw(spriteBatch);
            }
            // The cannon is hidden once no lives remain.
            if (LivesIndicator.Lives > 0)
            {
                Cannon.Draw(spriteBatch);
            }
            LivesIndicator.Draw(spriteBatch);
            Timer.Draw(spriteBatch);
            if(m_objBall != null)
            {
                // Game over shows when no lives remain, the last ball has stopped and no hit
                // happened; Globals.Score is copied here in Draw, not in Update.
                if((!m_bTargetHit && LivesIndicator.Lives == 0 && !m_objBall.Active) && !m_bTriggered)
                {
                    int nWidth = m_objGameOver.Width;
                    int nHeight = m_objGameOver.Height;
                    int nX = (Globals.ScreenWidth - nWidth) / 2;
                    int nY = (Globals.ScreenHeight - nHeight) / 2;

                    spriteBatch.Draw(m_objGameOver, new Rectangle(nX, nY, nWidth, nHeight), Color.White);
                    Globals.Score = m_nScore;
                }
            }
            Pause.Draw(spriteBatch);
            if (Scene.SceneIndex >= 49)
            {
                int nWidth = m_objSuccess.Width;
                int nHeight = m_objSuccess.Height;
                int nX = (Globals.ScreenWidth - nWidth) / 2;
                int nY = (Globals.ScreenHeight - nHeight) / 2;
                spriteBatch.Draw(m_objSuccess, new Rectangle(nX, nY, nWidth, nHeight), Color.White);
                Globals.Score = m_nScore;
            }
            // The purchase image draws over everything before it for trial players from level
            // index 10.
            if (Scene.SceneIndex >= 10)
            {
                if( Guide.IsTrialMode)
                {
                    int nWidth = m_objPurchase.Width;
                    int nHeight = m_objPurchase.Height;
                    int nX = (Globals.ScreenWidth - nWidth) / 2;
                    int nY = (Globals.ScreenHeight - nHeight) / 2;
                    spriteBatch.Draw(m_objPurchase, new Rectangle(nX, nY, nWidth, nHeight), Color.White);
                }
            }
            if(m_nScore > 0)
            {
                // Score and level text show while Scene.TextTime is at least 5000, and always from
                // level index 7 onward.
                if(Scene.TextTime >= 5000 || Scene.SceneIndex > 6)
                {
                    BitmapFont.DrawString(spriteBatch, 300, 72, "Score:" + m_nScore);
                }
            }
            if(Scene.TextTime >= 5000 || Scene.SceneIndex > 6)
            {
                // SceneIndex is 0-based, so index 0 shows as Level:1.
                BitmapFont.DrawString(spriteBatch, 700, 72, "Level:" + (Scene.SceneIndex + 1));
            }
            if(m_nBalloonY > 0)
            {
                // The balloon image matches the points awarded: 2 lives left gives index 2,
                // texture Balloon300 and 300 points.
                spriteBatch.Draw(m_objBalloon[m_nBalloonIndex], new Rectangle(m_nBalloonX, m_nBalloonY, m_objBalloon[m_nBalloonIndex].Width, m_objBalloon[m_nBalloonIndex].Height), Color.White);
            }
            
        }

        public void Load(ContentManager objContentManager)
        {
            m_objGameOver = objContentManager.Load<Texture2D>("GameOver");
            m_objSuccess = objContentManager.Load<Texture2D>("SuccessScreen");
            m_objPurchase = objContentManager.Load<Texture2D>("Purchase");
            // Builds the asset names Balloon100 to Balloon500 from i + 1 followed by "00", filling
            // all 5 slots.
            for(int i = 0; i < m_objBalloon.Length; i++)
            {
                m_objBalloon[i] = objContentManager.Load<Texture2D>("Balloons\\Balloon" + (i + 1) + "00");
            }
        }

    }
}
