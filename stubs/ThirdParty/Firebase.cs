// Stand-in for Firebase Analytics (Firebase.Analytics): LogEvent prints what it is given.
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue)
        {
            Debug.Log("[analytics] " + name + " " + parameterName + "=" + parameterValue);
        }

        public static void LogEvent(string name, string parameterName, int parameterValue)
        {
            Debug.Log("[analytics] " + name + " " + parameterName + "=" + parameterValue);
        }
    }
}
