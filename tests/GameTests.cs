using Xunit;
using PadButtons = Microsoft.Xna.Framework.Input.Buttons;

namespace Ballochet3
{
    public class GameTests
    {
        [Fact]
        public void WalksFromTheTitleThroughEachScreenAndExits()
        {
            TestGame game = TestGame.Get();
            game.m_nScreen = 0;
            game.Hold(3);
            Assert.Equal(0, game.m_nScreen);
            game.Press(PadButtons.Start);
            Assert.Equal(1, game.m_nScreen);
            // The main menu keeps its selection, so each later single Down moves to the entry
            // after the one last chosen.
            game.Press(PadButtons.DPadUp);

            // New game, then Quit from the pause menu.
            game.Press(PadButtons.A);
            Assert.Equal(2, game.m_nScreen);
            game.Press(PadButtons.Start);
            Assert.True(Pause.Showing);
            // Three Downs reach the fourth pause entry, which quits to the main menu.
            for (int i = 0; i < 3; i++)
            {
                game.Press(PadButtons.DPadDown);
            }
            game.Press(PadButtons.A);
            Assert.Equal(1, game.m_nScreen);

            // Level select, options and about, each left with B.
            game.Press(PadButtons.DPadDown);
            game.Press(PadButtons.A);
            Assert.Equal(3, game.m_nScreen);
            game.Press(PadButtons.B);
            Assert.Equal(1, game.m_nScreen);
            game.Press(PadButtons.DPadDown);
            game.Press(PadButtons.A);
            // Options opens inside screen 1, so the number stays the same.
            Assert.Equal(1, game.m_nScreen);
            game.Press(PadButtons.B);
            game.Press(PadButtons.DPadDown);
            game.Press(PadButtons.A);
            Assert.Equal(4, game.m_nScreen);
            game.Hold(320);
            game.Press(PadButtons.B);
            Assert.Equal(1, game.m_nScreen);

            game.Press(PadButtons.DPadDown);
            game.Press(PadButtons.A);
            // One frame through MonoGame's own loop lets Exiting fire and set m_bExited.
            game.RunOneFrame();
            Assert.True(game.m_bExited);
        }
    }
}
