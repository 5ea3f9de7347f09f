using System;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Game clock: the frame time, the wall-clock time stamp and the game speed.
    /// </summary>
    [DisallowMultipleComponent, AddComponentMenu ("")]
    public class TimeManager : MonoBehaviour
    {
        public static TimeManager Instance;

        static readonly DateTime UnixEpoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Seconds of the current frame, scaled by the game speed.
        /// </summary>
        public static float FrameTime
        {
            get
            {
                return Time.deltaTime;
            }
        }

        /// <summary>
        /// Unix time in seconds, so claim timers keep counting while the game is closed.
        /// </summary>
        public int TimeStamp
        {
            get
            {
                return (int)(DateTime.UtcNow - UnixEpoch).TotalSeconds;
            }
        }

        void Awake ()
        {
            Instance = this;
        }

        void OnDestroy ()
        {
            Instance = null;
        }

        /// <summary>
        /// Sets the game speed, e.g. 0.3 for a slow-motion zoom and 1 to end it.
        /// </summary>
        public void SetTimeScale (float timeScale)
        {
            Time.timeScale = timeScale;
        }

        /// <summary>
        /// Ends a pause or a slow motion at once: the game runs again at timeScale.
        /// </summary>
        public void UnPause (float timeScale)
        {
            Time.timeScale = timeScale;
        }
    }
}
