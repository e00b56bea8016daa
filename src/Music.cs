/*
 * Plays background music after a short delay. Load reads the four songs into slots 0 to 3. Play
 * stops the current song and records the requested index as pending. Update starts the pending
 * song on repeat once 500 ms of game time have built up, provided music is switched on.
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
    class Music
    {
        static int m_nSongIndex = -1;
        static int m_nMaxSongIndex = -1;

        static Song[] m_objSongList = new Song[16];

        static int m_nSongPending = -1;
        static int m_nSongTime = 0;
        /// <summary>
        /// Delay in milliseconds before a pending song starts; Play resets the timer, so a song
        /// begins about this long after the request.
        /// </summary>
        static int m_nPendingSongWait = 500; // .5 second wait

        static string[] m_strSongAssetName = 
        { 
            "SplashSong", "MainMenuSong", "Windswept", "Faster"
        };


        public static void Load(ContentManager objContentManager)
        {
            for (int nLoop = 0; nLoop < m_strSongAssetName.Length; nLoop++)
            {
                m_objSongList[nLoop] = objContentManager.Load<Song>("Songs\\" + m_strSongAssetName[nLoop]);
            }
        }

        public static void Stop()
        {
            MediaPlayer.Stop();
        }

        public static void Play(int nSongIndex)
        {
            MediaPlayer.Stop();
            m_nSongIndex = nSongIndex;
            m_nSongPending = nSongIndex;
            m_nSongTime = 0;
        }

        public static void Update(GameTime objGameTime)
        {
            m_nSongTime += objGameTime.ElapsedGameTime.Milliseconds;
            if (m_nSongTime >= m_nPendingSongWait)
            {
                // The pending song is cleared even when music is off, so turning music on later
                // does not start it.
                if (m_nSongPending >= 0)
                {
                    if (Globals.MusicOn == true)
                    {
                        // The index must be a slot that Load filled, 0 to 3.
                        MediaPlayer.Play(m_objSongList[m_nSongPending]);
                        MediaPlayer.IsRepeating = true;
                    }
                    m_nSongPending = -1;
                }

                m_nSongTime = 0;
            }

        }
    }
}
