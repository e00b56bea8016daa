using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;

namespace Ballochet3
{
    /// <summary>
    /// Builds and draws the level at SceneIndex. Each line of Content/Levels.txt is one level, in
    /// pixels: "T x y" the target, "W x1 y1 x2 y2" a wall, "F x y width height dx dy" a fan that
    /// pushes by (dx, dy), "M x y" a magnet. Every level also has a ceiling and side walls; the
    /// floor is open.
    /// </summary>
    static class Scene
    {
        public static int SceneIndex = 0;
        public static bool TargetDisplayed = true;
        /// <summary>
        /// Milliseconds left to show the level number; Update counts it down.
        /// </summary>
        public static int TextTime = 0;

        static string[] m_strLevels;
        static List<Body> m_objBodies = new List<Body>();
        static List<int[]> m_nWalls = new List<int[]>();
        static List<int[]> m_nFans = new List<int[]>();
        static List<int[]> m_nMagnets = new List<int[]>();
        static int m_nTargetX;
        static int m_nTargetY;
        static int m_nTargetRadius = 25;
        static int m_nMagnetRadius = 20;
        static Texture2D m_objBackground;
        static Texture2D m_objWall;
        static Texture2D m_objFan;
        static Texture2D m_objMagnet;
        static Texture2D m_objTarget;

        public static void Load(ContentManager objContentManager)
        {
            m_objBackground = objContentManager.Load<Texture2D>("Scene\\Background");
            m_objWall = objContentManager.Load<Texture2D>("Scene\\Wall");
            m_objFan = objContentManager.Load<Texture2D>("Scene\\Fan");
            m_objMagnet = objContentManager.Load<Texture2D>("Scene\\Magnet");
            m_objTarget = objContentManager.Load<Texture2D>("Scene\\Target");
            using (StreamReader objReader = new StreamReader(TitleContainer.OpenStream(Path.Combine(objContentManager.RootDirectory, "Levels.txt"))))
            {
                m_strLevels = objReader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
            }
        }

        static Vector2 Meters(int x, int y)
        {
            return new Vector2(x, y) / Globals.MeterInPixels;
        }

        static void AddWall(int x1, int y1, int x2, int y2)
        {
            m_nWalls.Add(new int[] { x1, y1, x2, y2 });
            m_objBodies.Add(BodyFactory.CreateEdge(Globals.world, Meters(x1, y1), Meters(x2, y2)));
        }

        static void AddCircle(int x, int y, int nRadius, Category category)
        {
            Body objBody = BodyFactory.CreateCircle(Globals.world, nRadius / Globals.MeterInPixels, 1f, Meters(x, y));
            objBody.CollisionCategories = category;
            m_objBodies.Add(objBody);
        }

        /// <summary>
        /// Removes the earlier level's bodies and builds the level at SceneIndex. Past the last
        /// level the scene stays empty.
        /// </summary>
        public static void InitScene()
        {
            KillMe();
            TargetDisplayed = true;
            TextTime = 10000;
            if (SceneIndex >= m_strLevels.Length)
            {
                return;
            }
            AddWall(0, 0, Globals.ScreenWidth, 0);
            AddWall(0, 0, 0, Globals.ScreenHeight);
            AddWall(Globals.ScreenWidth, 0, Globals.ScreenWidth, Globals.ScreenHeight);
            string[] strTokens = m_strLevels[SceneIndex].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            for (int nLoop = 0; nLoop < strTokens.Length; nLoop++)
            {
                string strKind = strTokens[nLoop];
                int nCount = strKind == "W" ? 4 : strKind == "F" ? 6 : 2;
                int[] n = new int[nCount];
                for (int i = 0; i < nCount; i++)
                {
                    n[i] = int.Parse(strTokens[++nLoop]);
                }
                if (strKind == "T")
                {
                    m_nTargetX = n[0];
                    m_nTargetY = n[1];
                    AddCircle(n[0], n[1], m_nTargetRadius, Category.Cat3);
                }
                else if (strKind == "W")
                {
                    AddWall(n[0], n[1], n[2], n[3]);
                }
                else if (strKind == "F")
                {
                    m_nFans.Add(n);
                }
                else
                {
                    m_nMagnets.Add(n);
                    AddCircle(n[0], n[1], m_nMagnetRadius, Category.Cat5);
                }
            }
        }

        /// <summary>
        /// Removes the level's bodies from the world.
        /// </summary>
        public static void KillMe()
        {
            foreach (Body objBody in m_objBodies)
            {
                objBody.Dispose();
            }
            m_objBodies.Clear();
            m_nWalls.Clear();
            m_nFans.Clear();
            m_nMagnets.Clear();
        }

        /// <summary>
        /// True when the pixel (x, y) is inside a fan; dx and dy are then set to that fan's push.
        /// </summary>
        public static bool IsInFan(int x, int y, ref int dx, ref int dy)
        {
            foreach (int[] n in m_nFans)
            {
                if (x >= n[0] && x < n[0] + n[2] && y >= n[1] && y < n[1] + n[3])
                {
                    dx = n[4];
                    dy = n[5];
                    return true;
                }
            }
            return false;
        }

        public static void Update(GameTime gameTime)
        {
            TextTime = Math.Max(0, TextTime - gameTime.ElapsedGameTime.Milliseconds);
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(m_objBackground, new Rectangle(0, 0, Globals.ScreenWidth, Globals.ScreenHeight), Color.White);
            foreach (int[] n in m_nFans)
            {
                spriteBatch.Draw(m_objFan, new Rectangle(n[0], n[1], n[2], n[3]), Color.White * 0.5f);
            }
            foreach (int[] n in m_nWalls)
            {
                // A 1x1 texture stretched along the wall and turned to its angle, 8 px thick.
                float fLength = new Vector2(n[2] - n[0], n[3] - n[1]).Length();
                float fAngle = (float)Math.Atan2(n[3] - n[1], n[2] - n[0]);
                spriteBatch.Draw(m_objWall, new Vector2(n[0], n[1]), null, Color.White, fAngle, new Vector2(0, 0.5f), new Vector2(fLength, 8), SpriteEffects.None, 0);
            }
            foreach (int[] n in m_nMagnets)
            {
                spriteBatch.Draw(m_objMagnet, new Rectangle(n[0] - m_nMagnetRadius, n[1] - m_nMagnetRadius, m_nMagnetRadius * 2, m_nMagnetRadius * 2), Color.White);
            }
            if (TargetDisplayed)
            {
                spriteBatch.Draw(m_objTarget, new Rectangle(m_nTargetX - m_nTargetRadius, m_nTargetY - m_nTargetRadius, m_nTargetRadius * 2, m_nTargetRadius * 2), Color.White);
            }
        }
    }
}
