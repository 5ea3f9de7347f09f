/*
 * Bridges Android audio callbacks into C#. Each class is an AndroidJavaProxy that Unity registers
 * as the named Java listener interface. When Android calls the method of the same name, the proxy
 * forwards a single int to the stored Action: the two MediaPlayer listeners pass the player's
 * audio session id, and the SoundPool listener passes the sample id.
 */
using UnityEngine;

namespace PelviNia.AndroidNativeAudio
{
    public class OnCompletionListener : AndroidJavaProxy
    {
        public System.Action<int> Callback;

        public OnCompletionListener(System.Action<int> callback) : base("android.media.MediaPlayer$OnCompletionListener")
        {
            Callback = callback;
        }

        void onCompletion(AndroidJavaObject mediaPlayer)
        {
            Callback(mediaPlayer.Call<int>("getAudioSessionId"));
        }
    }

    public class OnLoadCompleteListener : AndroidJavaProxy
    {
        public System.Action<int> Callback;

        public OnLoadCompleteListener(System.Action<int> callback) : base("android.media.SoundPool$OnLoadCompleteListener")
        {
            Callback = callback;
        }

        /// <summary>
        /// status is dropped, so the callback fires with the sample id whether the load succeeded
        /// or not.
        /// </summary>
        void onLoadComplete(AndroidJavaObject soundPool, int sampleId, int status)
        {
            Callback (sampleId);
        }
    }

    public class OnPreparedListener : AndroidJavaProxy {

        public System.Action<int> Callback;

        public OnPreparedListener (System.Action<int> callback) : base ("android.media.MediaPlayer$OnPreparedListener") {
            Callback = callback;
        }

        void onPrepared (AndroidJavaObject mediaPlayer) {
            Callback (mediaPlayer.Call<int> ("getAudioSessionId"));
        }
    }
}
