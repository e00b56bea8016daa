/*
 * Drives whole shots through the shared game with Fire and Miss, checking lives, score and level;
 * the last three tests step a lone Ball and the physics world by hand, 16 ms at a time.
 */
using System;
using Microsoft.Xna.Framework;
using Xunit;
using PadButtons = Microsoft.Xna.Framework.Input.Buttons;

namespace Ballochet3
{
    public class PlayTests
    {
        static TestGame NewGame()
        {
            TestGame game = TestGame.AtMainMenu();
            game.Press(PadButtons.A);
            Assert.Equal(2, game.m_nScreen);
            Assert.Equal(0, Scene.SceneIndex);
            return game;
        }

        [Fact]
        public void HitsLevelOneThenMissesIntoGameOverAndRestarts()
        {
            TestGame game = NewGame();
            Globals.HighestLevel = 0;
            // Firing spends a ball, so lives fall from 5 to 4; clearing the level gives them back.
            game.Fire(0.28f, 15f);
            Assert.Equal(4, LivesIndicator.Lives);
            // The target has up to 600 frames, 9.6 s, to go, and the next level then has 200 more
            // frames to start.
            Assert.True(game.RunUntil(() => !Scene.TargetDisplayed, 600));
            Assert.True(game.RunUntil(() => Scene.SceneIndex == 1, 200));
            Assert.Equal(1, Globals.HighestLevel);
            Assert.Equal(5, LivesIndicator.Lives);

            // Five misses use up the five balls, and the 500 earned on level 1 remains as the
            // score.
            for (int i = 0; i < 5; i++)
            {
                game.Miss();
            }
            Assert.Equal(500, Globals.Score);
            // X at game over restarts the same level with five balls.
            game.Press(PadButtons.X);
            Assert.Equal(5, LivesIndicator.Lives);
            Assert.Equal(1, Scene.SceneIndex);
        }

        [Fact]
        public void AHitWithTheLastBallScores100()
        {
            TestGame game = NewGame();
            // Four misses leave one ball, and the hit with it scores 100 rather than 500.
            for (int i = 0; i < 4; i++)
            {
                game.Miss();
            }
            game.Fire(0.28f, 15f);
            Assert.True(game.RunUntil(() => Scene.SceneIndex == 1, 800));
            for (int i = 0; i < 5; i++)
            {
                game.Miss();
            }
            Assert.Equal(100, Globals.Score);
        }

        [Fact]
        public void ShotsEndWhenTimeRunsOutAndBLeavesGameOver()
        {
            TestGame game = NewGame();
            game.Fire(-0.3f, 4f);
            game.Hold(300);
            game.Press(PadButtons.B);
            // The timer starts again with the next shot.
            game.Fire(-0.3f, 4f);
            game.Hold(300);
            Assert.True(Timer.TimerOn);
            Assert.True(game.RunUntil(() => !Timer.TimerOn, 300));
            // Two shots and three misses spend the five balls, and B at game over returns to
            // screen 1.
            for (int i = 0; i < 3; i++)
            {
                game.Miss();
            }
            game.Press(PadButtons.B);
            Assert.Equal(1, game.m_nScreen);
        }

        static Ball BallAt(int nLevel, int x, int y)
        {
            TestGame.Get();
            Scene.SceneIndex = nLevel - 1;
            Scene.InitScene();
            Ball objBall = new Ball();
            objBall.X = x;
            objBall.Y = y;
            objBall.Init();
            objBall.Active = true;
            objBall.EnableCollision();
            return objBall;
        }

        static void Step(Ball objBall, int nFrames)
        {
            for (int i = 0; i < nFrames; i++)
            {
                // The ball's update and the world step share the same 16 ms, as one game frame
                // would.
                objBall.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(16)));
                Globals.world.Step(0.016f);
            }
        }

        [Fact]
        public void TheThirdBallFlashesAfterHalfASecond()
        {
            // The third ball is colour 2, frames 4 and 5.
            Ball objBall = BallAt(1, 600, 300);
            objBall.BallIndex = 2;
            // 32 frames are 512 ms, the first frame past half a second, and by then the flashing
            // frame is 5.
            Step(objBall, 32);
            Assert.Equal(5, objBall.BallIndex);
            objBall.Active = false;
        }

        [Fact]
        public void AFanPushesTheBallUp()
        {
            // Level 17 has a fan over x 520..669, y 194..551 that blows upwards.
            Ball objBall = BallAt(17, 595, 450);
            Step(objBall, 20);
            // Twenty frames, 320 ms, must lift the ball more than 10 pixels.
            Assert.True(objBall.CurrentY < 440);
            objBall.Active = false;
        }

        [Fact]
        public void AMagnetStopsTheBall()
        {
            // Level 26 has a magnet at (844, 152).
            Ball objBall = BallAt(26, 844, 100);
            // 60 frames let the ball settle; 30 more must not move it, and it must rest above the
            // magnet's y of 152.
            Step(objBall, 60);
            int nY = objBall.CurrentY;
            Step(objBall, 30);
            Assert.Equal(nY, objBall.CurrentY);
            Assert.True(nY < 152);
            objBall.Active = false;
        }
    }
}
