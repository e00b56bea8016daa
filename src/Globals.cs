using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using Particles;

namespace Ballochet3
{
    static class Globals
    {
        /// <summary>
        /// The pad that pressed Start or A on the title screen. Every screen reads this pad.
        /// </summary>
        public static PlayerIndex PlayerInd = PlayerIndex.One;
        public static int ScreenWidth = 1280;
        public static int ScreenHeight = 720;
        public static float MeterInPixels = 30f;
        public static World world;
        public static ParticleEffect Effect;
        /// <summary>
        /// The number of levels cleared so far. LevelSelect unlocks levels 1..HighestLevel.
        /// </summary>
        public static int HighestLevel = 0;
        public static int Score = 0;
        public static bool MusicOn = true;
    }
}
