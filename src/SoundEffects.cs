/*
 * Loads a bounce sound and an explosion sound from content and plays them on request; Load must
 * run before either Play method.
 */
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Ballochet3
{
    static class SoundEffects
    {
        static SoundEffect m_objBounce;
        static SoundEffect m_objExplosion;

        public static void Load(ContentManager objContentManager)
        {
            m_objBounce = objContentManager.Load<SoundEffect>("Sounds\\Bounce");
            m_objExplosion = objContentManager.Load<SoundEffect>("Sounds\\Explosion");
        }

        /// <summary>
        /// Each ball bounces at its own pitch: the fewer balls left, the higher.
        /// </summary>
        public static void PlayBounceSound(int nLives)
        {
            // Full volume and no pan; pitch runs from -1 to 1, so 2 lives gives 0 and 0 lives
            // gives 0.4, and nLives must stay between -3 and 7.
            m_objBounce.Play(1f, (2 - nLives) * 0.2f, 0f);
        }

        public static void PlayExplosionForSplash()
        {
            m_objExplosion.Play();
        }
    }
}
