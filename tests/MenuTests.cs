/*
 * Menu tests on the one shared TestGame: music switching in options, the pause menu's entries,
 * level select wrapping, the about page and the delay before a song. The game and the static menu
 * state outlive each test, so each test starts from AtMainMenu, from Paused or from fields set
 * directly.
 */
using System.Reflection;
using Microsoft.Xna.Framework.Media;
using Xunit;
using PadButtons = Microsoft.Xna.Framework.Input.Buttons;

namespace Ballochet3
{
    public class MenuTests
    {
        [Fact]
        public void OptionsTurnTheMusicOffAndOn()
        {
            TestGame game = TestGame.AtMainMenu();
            game.Press(PadButtons.DPadDown);
            game.Press(PadButtons.DPadDown);
            game.Press(PadButtons.A);
            // 40 frames of 16 ms are 640 ms, which is past the half-second delay before a song
            // plays.
            game.Hold(40);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            // A on the music entry stops playback at once, while turning it back on needs the
            // delay again.
            game.Press(PadButtons.A);
            Assert.False(Globals.MusicOn);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            game.Press(PadButtons.A);
            Assert.True(Globals.MusicOn);
            game.Hold(40);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // B leaves the page: up twice from Options is New game.
            game.Press(PadButtons.B);
            game.Press(PadButtons.DPadUp);
            game.Press(PadButtons.DPadUp);
            game.Press(PadButtons.A);
            Assert.Equal(2, game.m_nScreen);
        }

        /// <summary>
        /// Starts a new game from the main menu and opens the pause menu with Start.
        /// </summary>
        static TestGame Paused()
        {
            TestGame game = TestGame.AtMainMenu();
            game.Press(PadButtons.A);
            game.Press(PadButtons.Start);
            Assert.True(Pause.Showing);
            return game;
        }

        /// <summary>
        /// Moves down nEntry pause entries and confirms; here 1 restores the lives, 2 opens options
        /// and 3 quits.
        /// </summary>
        static void Choose(TestGame game, int nEntry)
        {
            for (int i = 0; i < nEntry; i++)
            {
                game.Press(PadButtons.DPadDown);
            }
            game.Press(PadButtons.A);
        }

        [Fact]
        public void PauseQuitsRestartsAndOpensOptions()
        {
            TestGame game = Paused();
            Globals.Score = 500;
            Choose(game, 3);
            Assert.Equal(1, game.m_nScreen);
            Assert.Equal(0, Globals.Score);

            // A run that has cleared two levels scores 1000 and is kept.
            game = TestGame.AtMainMenu();
            game.Press(PadButtons.A);
            // Each shot clears the current level, so afterwards SceneIndex equals i; 800 frames
            // allow 12.8 s.
            for (int i = 1; i <= 2; i++)
            {
                game.Fire(0.68f, 10.5f);
                Assert.True(game.RunUntil(() => Scene.SceneIndex == i, 800));
            }
            Globals.Score = 600;
            game.Press(PadButtons.Start);
            Choose(game, 3);
            Assert.Equal(600, Globals.Score);

            game = Paused();
            game.Press(PadButtons.B);
            Assert.False(Pause.Showing);
            game.Miss();
            game.Press(PadButtons.Start);
            Choose(game, 1);
            Assert.False(Pause.Showing);
            Assert.Equal(5, LivesIndicator.Lives);

            game.Press(PadButtons.Start);
            Choose(game, 2);
            // Options opened from pause sets NewMenu.OnlyOptions; B clears it and returns to the
            // pause menu while play stays on screen 2.
            Assert.True(NewMenu.OnlyOptions);
            game.Press(PadButtons.B);
            Assert.False(NewMenu.OnlyOptions);
            Assert.True(Pause.Showing);
            Assert.Equal(2, game.m_nScreen);
        }

        /// <summary>
        /// Moves in level select, then A plays the selected level; returns its index.
        /// </summary>
        static int PlayFromLevelSelect(TestGame game, PadButtons move)
        {
            game.m_nScreen = 3;
            game.Press(move);
            game.Press(PadButtons.A);
            Assert.Equal(2, game.m_nScreen);
            return Scene.SceneIndex;
        }

        [Fact]
        public void LevelSelectPlaysUnlockedLevelsAndWrapsAsItsCommentsSay()
        {
            TestGame game = TestGame.Get();
            // The private static selection outlives each test, so it is reset to -1 by reflection;
            // A with no move from there plays index 0.
            typeof(LevelSelect).GetField("m_nSelection", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
            Globals.HighestLevel = 1;
            Assert.Equal(0, PlayFromLevelSelect(game, PadButtons.None));
            // Up from the top row stays while the bottom of the column is locked.
            Assert.Equal(0, PlayFromLevelSelect(game, PadButtons.DPadUp));
            Globals.HighestLevel = 49;
            // The asserts trace rows of seven over 49 levels: up from 0 wraps to 42, down from 42
            // goes back to 0, left from 0 goes to 6 and right from 6 goes to 0.
            Assert.Equal(42, PlayFromLevelSelect(game, PadButtons.DPadUp));
            Assert.Equal(0, PlayFromLevelSelect(game, PadButtons.DPadDown));
            Assert.Equal(6, PlayFromLevelSelect(game, PadButtons.DPadLeft));
            Assert.Equal(0, PlayFromLevelSelect(game, PadButtons.DPadRight));
            game.m_nScreen = 3;
            game.Press(PadButtons.B);
            Assert.Equal(1, game.m_nScreen);
        }

        [Fact]
        public void AboutReturnsOnTheReleaseOfAOrB()
        {
            foreach (PadButtons button in new[] { PadButtons.A, PadButtons.B })
            {
                TestGame game = TestGame.AtMainMenu();
                for (int i = 0; i < 3; i++)
                {
                    game.Press(PadButtons.DPadDown);
                }
                game.Press(PadButtons.A);
                game.Hold(10);
                // Holding A or B for five frames keeps the about page on screen 4; only the frame
                // that releases the button returns to screen 1.
                game.Hold(5, button);
                Assert.Equal(4, game.m_nScreen);
                game.Hold(1);
                Assert.Equal(1, game.m_nScreen);
            }
        }

        [Fact]
        public void ASongStartsHalfASecondAfterPlayUnlessMusicIsOff()
        {
            TestGame game = TestGame.Get();
            Music.Play(2);
            // 31 frames are 496 ms, still short of half a second; the 32nd frame reaches 512 ms
            // and the song starts.
            game.Hold(31);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            game.Hold(1);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);

            // With music off when Play is called, turning it on later does not start that song,
            // even after 640 ms.
            Globals.MusicOn = false;
            Music.Play(2);
            game.Hold(40);
            Globals.MusicOn = true;
            game.Hold(40);
            Assert.Equal(MediaState.Stopped, MediaPlayer.State);
        }
    }
}
