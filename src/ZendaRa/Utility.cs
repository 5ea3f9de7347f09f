using UnityEngine;

namespace ZendaRa
{
    public static class Utility
    {
        /// <summary>
        /// Screen width over height, e.g. 1.78 for 1280x720 and 1.33 for 4:3.
        /// </summary>
        public static float DeviceAspect
        {
            get
            {
                return Screen.width / (float)Screen.height;
            }
        }
    }
}
