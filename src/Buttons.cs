using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Ballochet3
{
    /// <summary>
    /// Images that About shows after its text has scrolled for a while.
    /// </summary>
    static class Buttons
    {
        public static Texture2D m_objMELogo;
        public static Texture2D m_objPressA;

        public static void Load(ContentManager objContentManager)
        {
            m_objMELogo = objContentManager.Load<Texture2D>("Buttons\\Logo");
            m_objPressA = objContentManager.Load<Texture2D>("Buttons\\PressA");
        }
    }
}
