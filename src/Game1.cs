/*
 * Runs the game as a set of screens selected by m_nScreen. Update hands control to the current
 * screen's Update, and that call's return code picks the next screen. Afterwards Update always
 * ticks the music and the particle effect, whatever the screen. Draw makes the same choice and
 * wraps every screen except About in one shared SpriteBatch Begin/End. The physics world and
 * particle effect live in Globals and are created in the constructor, before LoadContent loads the
 * effect's content.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using FarseerPhysics.Dynamics;
using Particles;

namespace Ballochet3
{
    class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        internal Play play;
        About about;
        /// <summary>
        /// 0 title, 1 main menu, 2 play, 3 level select, 4 about.
        /// </summary>
        internal int m_nScreen = 0;
        /// <summary>
        /// Set while a title-screen button is held, so the main menu opens when the button is
        /// released rather than when it is pressed.
        /// </summary>
        bool m_bTitlePressed = false;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = Globals.ScreenWidth;
            graphics.PreferredBackBufferHeight = Globals.ScreenHeight;
            Content.RootDirectory = "Content";
            // Gravity of 10 along +y, which in screen coordinates points down the screen.
            Globals.world = new World(new Vector2(0, 10f));
            Globals.Effect = new ParticleEffect();
            play = new Play(graphics);
            about = new About(graphics);
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            BitmapFont.LoadFontBitmaps(Content);
            Ball.Load(Content);
            Music.Load(Content);
            LevelSelect.Load(Content);
            play.Load(Content);
            about.Load(Content);
            Scene.Load(Content);
            Cannon.Load(Content);
            LivesIndicator.Load(Content);
            SoundEffects.Load(Content);
            NewMenu.Load(Content);
            Pause.Load(Content);
            Buttons.Load(Content);
            Globals.Effect.Load(Content);
            // Song 0 plays on the title screen; ShowMainMenu switches to song 1.
            Music.Play(0);
        }

        void ShowMainMenu()
        {
            m_nScreen = 1;
            Music.Play(1);
        }

        protected override void Update(GameTime gameTime)
        {
            if (m_nScreen == 0)
            {
                // Start or A on any pad picks the pad that plays; the menu opens on its release.
                bool bPressed = false;
                // The loop stops at the first pad found pressing, so if several pads press in the
                // same frame, the lowest index becomes the player.
                for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four && !bPressed; i++)
                {
                    GamePadButtons buttons = GamePad.GetState(i).Buttons;
                    if (buttons.Start == ButtonState.Pressed || buttons.A == ButtonState.Pressed)
                    {
                        Globals.PlayerInd = i;
                        bPressed = true;
                    }
                }
                // PlayerInd is rewritten on every frame a button is held. The first frame with
                // nothing pressed after a press opens the menu.
                if (bPressed)
                {
                    m_bTitlePressed = true;
                }
                else if (m_bTitlePressed)
                {
                    m_bTitlePressed = false;
                    ShowMainMenu();
                }
            }
            else if (m_nScreen == 1)
            {
                int nRet = NewMenu.Update(gameTime);
                if (nRet == 1)
                {
                    play.Init(true);
                    m_nScreen = 2;
                }
                else if (nRet == 2)
                {
                    m_nScreen = 3;
                }
                else if (nRet == 3)
                {
                    // PrepareToUse is called on each entry to About, before About's first Update.
                    about.PrepareToUse();
                    m_nScreen = 4;
                }
                else if (nRet == 4)
                {
                    Exit();
                }
            }
            else if (m_nScreen == 2)
            {
                int nRet = play.Update(gameTime);
                if (nRet == 2)
                {
                    // A result of 2 opens the marketplace for the player's pad. It then falls
                    // through to the main menu like any other non-zero result.
                    Guide.ShowMarketplace(Globals.PlayerInd);
                }
                if (nRet != 0)
                {
                    ShowMainMenu();
                }
            }
            else if (m_nScreen == 3)
            {
                int nRet = LevelSelect.Update(gameTime);
                // Level numbers 1..49 map to zero-based indices, so 1 starts index 0. A result of
                // 100 returns to the main menu, and any other value stays on level select.
                if (nRet >= 1 && nRet <= 49)
                {
                    play.Init(nRet - 1);
                    m_nScreen = 2;
                }
                else if (nRet == 100)
                {
                    m_nScreen = 1;
                }
            }
            else if (about.Update(gameTime) == 1)
            {
                // Any m_nScreen value other than 0 to 3 is treated as About, and About's Update
                // returning 1 goes back to the main menu.
                ShowMainMenu();
            }
            // These run on every screen, after that screen's own Update.
            Music.Update(gameTime);
            Globals.Effect.Update((float)gameTime.ElapsedGameTime.TotalSeconds);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // About is drawn without the Begin/End below, so the shared batch is not open during
            // its Draw.
            if (m_nScreen == 4)
            {
                about.Draw(spriteBatch);
            }
            else
            {
                spriteBatch.Begin();
                if (m_nScreen == 0)
                {
                    // The title shows the menu background at NewMenu's current position. It stays
                    // still here because NewMenu.Update is not called on this screen.
                    spriteBatch.Draw(NewMenu.m_objMenuBackground, new Rectangle(NewMenu.m_nX, NewMenu.m_nY, NewMenu.m_nWidth, NewMenu.m_nHeight), Color.White);
                    BitmapFont.DrawCenteredString(spriteBatch, Globals.ScreenWidth / 2, Globals.ScreenHeight / 2, "Press Start");
                }
                else if (m_nScreen == 1)
                {
                    NewMenu.Draw(spriteBatch);
                }
                else if (m_nScreen == 2)
                {
                    play.Draw(spriteBatch);
                    // Particles are drawn after play in the same batch, so they appear on top of
                    // it.
                    Globals.Effect.Draw(spriteBatch);
                }
                else
                {
                    // Every screen value other than 0, 1, 2 and 4 reaches this branch, so it draws
                    // level select.
                    LevelSelect.Draw(spriteBatch);
                }
                spriteBatch.End();
            }
            base.Draw(gameTime);
        }
    }
}
