/*
 * Checks the screens shown after clearing level 10 in trial mode and after clearing the last
 * level, 49, with trial mode off.
 */
using Microsoft.Xna.Framework.GamerServices;
using Xunit;
using PadButtons = Microsoft.Xna.Framework.Input.Buttons;

namespace Ballochet3
{
    public class TrialTests
    {
        static TestGame Clear(int nLevel, float fRotation, float fForce)
        {
            TestGame game = TestGame.Get();
            // Init takes the zero-based index of level nLevel, so clearing it leaves SceneIndex at
            // nLevel.
            game.play.Init(nLevel - 1);
            game.m_nScreen = 2;
            game.Fire(fRotation, fForce);
            Assert.True(game.RunUntil(() => Scene.SceneIndex == nLevel, 800));
            return game;
        }

        [Fact]
        public void ClearingLevelTenInATrialShowsThePurchasePrompt()
        {
            foreach (PadButtons button in new[] { PadButtons.B, PadButtons.A })
            {
                TestGame game = Clear(10, 0.28f, 15f);
                // Holding Y for ten frames must leave lives at 5.
                game.Hold(10, PadButtons.Y);
                Assert.Equal(5, LivesIndicator.Lives);
                game.Press(button);
                Assert.Equal(1, game.m_nScreen);
                Assert.True(Guide.IsTrialMode);
            }
        }

        [Fact]
        public void ClearingTheLastLevelShowsTheSuccessScreen()
        {
            Guide.IsTrialMode = false;
            try
            {
                TestGame game = Clear(49, 0.62f, 17.5f);
                game.Hold(1);
                Assert.Equal(500, Globals.Score);
                game.Hold(10, PadButtons.Y);
                Assert.Equal(5, LivesIndicator.Lives);
                game.Press(PadButtons.B);
                Assert.Equal(1, game.m_nScreen);
            }
            finally
            {
                // Guide.IsTrialMode is static and true by default, so it is restored for the other
                // tests.
                Guide.IsTrialMode = true;
            }
        }
    }
}
