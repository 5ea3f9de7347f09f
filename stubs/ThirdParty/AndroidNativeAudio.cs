// Stand-in for the Android Native Audio plugin (PelviNia.AndroidNativeAudio): AndroidNativeAudio
// (sound pool) and ANAMusic (music players) hand out ids for the files they load and print what
// is played, paused, looped or resumed. Nothing is heard.
using System.Collections.Generic;
using UnityEngine;

namespace PelviNia.AndroidNativeAudio
{
    public static class AndroidNativeAudio
    {
        static readonly List<string> files = new List<string>();

        /// <summary>
        /// maxStreams is ignored here, whereas a pool built on Android's SoundPool plays at most
        /// that many sounds at once.
        /// </summary>
        public static void makePool(int maxStreams)
        {
            files.Clear();
        }

        /// <summary>Returns the file id of the loaded sound.</summary>
        public static int load(string audioFile)
        {
            files.Add(audioFile);
            return files.Count;
        }

        public static void play(int fileID)
        {
            Debug.Log("[audio] play sound " + fileID + " (" + FileOf(fileID) + ")");
        }

        static string FileOf(int fileID)
        {
            return fileID >= 1 && fileID <= files.Count ? files[fileID - 1] : "not loaded";
        }
    }

    public static class ANAMusic
    {
        static readonly List<string> files = new List<string>();
        static readonly HashSet<int> playing = new HashSet<int>();
        static readonly List<int> pausedByPauseAll = new List<int>();

        /// <summary>Returns the music id of a new player for the file.</summary>
        public static int load(string audioFile)
        {
            files.Add(audioFile);
            return files.Count;
        }

        public static void play(int musicID)
        {
            playing.Add(musicID);
            Debug.Log("[audio] play music " + Describe(musicID));
        }

        public static void pause(int musicID)
        {
            playing.Remove(musicID);
            Debug.Log("[audio] pause music " + Describe(musicID));
        }

        /// <summary>Pauses the players that are playing; resumeAll plays those again.</summary>
        public static void pauseAll()
        {
            pausedByPauseAll.Clear();
            foreach (int id in playing)
            {
                pausedByPauseAll.Add(id);
            }
            pausedByPauseAll.Sort();
            playing.Clear();
            Debug.Log("[audio] pause all music" + List(pausedByPauseAll));
        }

        public static void resumeAll()
        {
            foreach (int id in pausedByPauseAll)
            {
                playing.Add(id);
            }
            Debug.Log("[audio] resume all music" + List(pausedByPauseAll));
            pausedByPauseAll.Clear();
        }

        /// <summary>
        /// The position is ignored in this stub, while the plugin moves that player's playback to
        /// the given time.
        /// </summary>
        public static void seekTo(int musicID, int milliseconds)
        {
        }

        public static void setLooping(int musicID, bool looping)
        {
            Debug.Log("[audio] " + (looping ? "loop" : "no loop") + " music " + Describe(musicID));
        }

        public static void setPlayInBackground(int musicID, bool playInBackground)
        {
        }

        public static void setVolume(int musicID, float volume)
        {
            Debug.Log("[audio] volume " + volume + " music " + Describe(musicID));
        }

        static string Describe(int musicID)
        {
            string file = musicID >= 1 && musicID <= files.Count ? files[musicID - 1] : "not loaded";
            return musicID + " (" + file + ")";
        }

        static string List(List<int> ids)
        {
            if (ids.Count == 0)
            {
                return ": none playing";
            }
            var names = new List<string>();
            foreach (int id in ids)
            {
                names.Add(Describe(id));
            }
            return ": " + string.Join(", ", names.ToArray());
        }
    }
}
