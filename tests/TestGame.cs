using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using PadButtons = Microsoft.Xna.Framework.Input.Buttons;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ballochet3
{
    /// <summary>
    /// The game as Program starts it, stepped by hand with fixed 16 ms frames while the tests press
    /// the pad stand-in. One instance serves every test.
    /// </summary>
    class TestGame : Game1
    {
        static TestGame m_objGame;
        public bool m_bExited = false;

        public static TestGame Get()
        {
            if (m_objGame == null)
            {
                m_objGame = new TestGame();
                m_objGame.Exiting += (sender, args) => m_objGame.m_bExited = true;
                m_objGame.RunOneFrame();
            }
            return m_objGame;
        }

        /// <summary>
        /// Runs frames with these buttons held, drawing each one.
        /// </summary>
        public void Hold(int nFrames, params PadButtons[] buttons)
        {
            GamePad.TestState = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            for (int i = 0; i < nFrames; i++)
            {
                GameTime gameTime = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16));
                Update(gameTime);
                Draw(gameTime);
            }
        }

        /// <summary>
        /// Presses a button for one frame and releases it for one.
        /// </summary>
        public void Press(PadButtons button)
        {
            Hold(1, button);
            Hold(1);
        }

        /// <summary>
        /// Runs frames until the condition holds; false if it never did within nMaxFrames.
        /// </summary>
        public bool RunUntil(Func<bool> condition, int nMaxFrames)
        {
            for (int i = 0; i < nMaxFrames && !condition(); i++)
            {
                Hold(1);
            }
            return condition();
        }

        /// <summary>
        /// The main menu with New game selected: the menu stops at its first entry.
        /// </summary>
        public static TestGame AtMainMenu()
        {
            TestGame game = Get();
            NewMenu.OnlyOptions = false;
            game.m_nScreen = 1;
            game.Press(PadButtons.B);
            for (int i = 0; i < 4; i++)
            {
                game.Press(PadButtons.DPadUp);
            }
            return game;
        }

        public void Fire(float fRotation, float fForce)
        {
            Cannon.Rotation = fRotation;
            Cannon.Force = fForce;
            Press(PadButtons.A);
        }

        /// <summary>
        /// A shot down into the pit, cancelled with B.
        /// </summary>
        public void Miss()
        {
            Fire(-0.3f, 4f);
            Press(PadButtons.B);
        }
    }
}
