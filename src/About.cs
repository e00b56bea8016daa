/*
 * Runs the credits screen: a scrolling text crawl plays until the player presses and releases A or
 * B, which reports that the screen is done. The constructor hands the credits string to the
 * scroller. Load must run before the first Draw so the scroller has its content, and PrepareToUse
 * queues the screen's song. Update polls the gamepad, advances the scroller and counts elapsed
 * milliseconds. Draw uses that count to add a logo and prompt once five seconds have passed.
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
    class About
    {
        /// <summary>
        /// Set while A is held; the screen reacts on the first update that sees it released, so one
        /// press gives one exit signal.
        /// </summary>
        bool m_bAButtonDown = false;
        bool m_bBButtonDown = false;
        StarWarsScrollingText m_objStarWarsScrollingText;
        /// <summary>
        /// Milliseconds summed across Update calls; nothing here resets it, so once the prompt
        /// appears it stays up.
        /// </summary>
        int m_nElapsed = 0;

       public About(GraphicsDeviceManager objGraphicsDeviceManager)
       {
           m_objStarWarsScrollingText = new StarWarsScrollingText(objGraphicsDeviceManager);
           m_objStarWarsScrollingText.TextToDisplay =
               " A long time ago in a galaxy far\n" +
               "  away, there was an idea... an\n" +
               "  idea for a cool physics-based\n" +
               " game. Thus was born Ballochet.\n" +
               " Now an even more exciting game!\n\n" +
               "        Software development\n" +
               "          by Alex Morgan.\n\n" +
               "     Software consultation by\n" +
               "     Jamie and Casey Rowe.\n\n" +
               "         Research and development by\n\n" +
               "       May the game playing\n" +
               "          skills be with you.\n"
               ;
       }

       public void PrepareToUse()
       {
           // Queues song index 2; Music starts it only after its pending delay has passed in
           // Music.Update.
           Music.Play(2);
       }

       public void Load(ContentManager objContentManager)
       {
           m_objStarWarsScrollingText.Load(objContentManager);

       }

       public int Update(GameTime objGameTime)
       {
           GamePadState state = GamePad.GetState(Globals.PlayerInd);

           if (state.Buttons.A == ButtonState.Pressed)
           {
               m_bAButtonDown = true;
           }
           else if (m_bAButtonDown)
           {
               m_bAButtonDown = false;
               // 1 tells the caller to leave the screen; B returns the same value, so the caller
               // cannot tell the two buttons apart.
               return 1;
           }
           if (state.Buttons.B == ButtonState.Pressed)
           {
               m_bBButtonDown = true;
           }
           else if (m_bBButtonDown)
           {
               m_bBButtonDown = false;
               return 1;
           }

           m_objStarWarsScrollingText.Update(objGameTime);

           m_nElapsed += objGameTime.ElapsedGameTime.Milliseconds;

           return 0;
       }

        public void Draw(SpriteBatch objSpriteBatch)
       {
           m_objStarWarsScrollingText.Draw(objSpriteBatch);

           // After 5000 ms the overlay appears: the logo at half size with its top-left at (128,
           // 72), and the prompt 20 pixels to its right at the same top. With a 200-pixel-wide
           // logo, for example, the prompt starts at x = 128 + 100 + 20 = 248.
           if (m_nElapsed >= 5000)
           {
               // Begins and ends its own batch, so the caller must not hold the SpriteBatch open
               // across this call.
               objSpriteBatch.Begin();
               objSpriteBatch.Draw(Buttons.m_objMELogo,
                   new Rectangle(128, 72,
                       Buttons.m_objMELogo.Width/2, Buttons.m_objMELogo.Height/2), Color.White);
               objSpriteBatch.Draw(Buttons.m_objPressA,
                   new Rectangle(128 + Buttons.m_objMELogo.Width / 2 + 20, 72, Buttons.m_objPressA.Width, Buttons.m_objPressA.Height), Color.White);
               objSpriteBatch.End();
           }
       }
    }
}
