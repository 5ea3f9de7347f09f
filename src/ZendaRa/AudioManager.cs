/*
 * Plays short sound effects through a native Android sound pool and looping background tracks
 * through ANAMusic, with on/off switches saved in PlayerPrefs. Start reads the switches, then
 * loads one pool sample per ToneType and one music player per MusicType, keeping their ids in
 * arrays indexed by enum value. PlayTone only queues a tone; Update plays the queued batch every
 * sixth frame, so repeated requests between batches collapse into one sound. OnApplicationPause
 * pauses all music while the app is in the background.
 */
using UnityEngine;
using PelviNia.AndroidNativeAudio;

namespace ZendaRa
{
    [DisallowMultipleComponent, AddComponentMenu ("")]
    public class AudioManager : MonoBehaviour {

        public static AudioManager Instance;

        /// <summary>
        /// Size of one playback batch: one slot per loaded tone type, since each type can be in
        /// the queue at most once per batch.
        /// </summary>
        private const int TONEQUEUE_MAX = (int) ToneType.Max;

        private ToneType[] toneQueue = new ToneType[TONEQUEUE_MAX];

        private int toneQueueIndex = 0;

        /// <summary>
        /// Per ToneType, 1 while that type waits in toneQueue and 0 otherwise; it keeps duplicates
        /// out of a batch.
        /// </summary>
        private int[] toneFlagArray;

        private int[] toneIdArray;

        private int[] musicIdArray;

        /// <summary>
        /// ANAMusic id of the selected track, or -1 when MusicType has no members; PlayMusic and
        /// StopMusic return early on -1.
        /// </summary>
        private int currentMusicId;

        /// <summary>
        /// Stays Max until PlayMusic gets a real type, even though Start already points
        /// currentMusicId at the first track.
        /// </summary>
        private MusicType currentMusicType = MusicType.Max;

        private bool musicStatus;
        private bool soundStatus;

        void Awake () {
            Instance = this;
        }

        void OnDestroy () {
            Instance = null;
        }

        private void Start () {
            InitSoundStatus ();
            //先读取sound目录下，如果资源数量发生改变，必须需要改变一下
            int toneNum = (int) ToneType.Max;
            int musicNum = (int) MusicType.Max;

            //创建音效池
            AndroidNativeAudio.makePool (10);

            toneIdArray = new int[toneNum];
            toneFlagArray = new int[toneNum];

            for (var i = 0; i < toneNum; i++) {
                toneIdArray[i] = AndroidNativeAudio.load ("sound/tone/" + (ToneType) (i) + ".mp3");
            }

            if (musicNum > 0) {
                musicIdArray = new int[musicNum];
                for (var i = 0; i < musicNum; i++) {
                    musicIdArray[i] = ANAMusic.load ("sound/music/" + (MusicType) (i) + ".mp3");
                    ANAMusic.setPlayInBackground (musicIdArray[i], false);
                }
                currentMusicId = musicIdArray[0];
            } else {
                currentMusicId = -1;
            }
        }

        private void Update () {
            // At 60 frames per second this flushes about ten times a second: a tone requested at
            // frames 7 and 9 plays once, at frame 12.
            if (Time.frameCount % 6 == 0) {
                for (int i = 0; i < toneQueueIndex; i++) {
                    ToneType toneType = toneQueue[i];
                    AndroidNativeAudio.play (toneIdArray[(int) toneType]);
                    toneFlagArray[(int) toneType] = 0;
                }
                toneQueueIndex = 0;
            }
        }

        /// <summary>
        /// 所有背景音乐通过一个开关控制，若要背景音乐分开来可以参照"音效设置接口"
        /// </summary>
        public void PlayMusic (MusicType musicType = MusicType.Max) {
            // The requested type is stored even when music is off. With the default Max, the
            // track and its type stay the same, which lets MusicStatus restart the last track.
            if (musicType != MusicType.Max) {
                // The track playing until now stops before the new one takes its place.
                StopMusic ();
                currentMusicType = musicType;
                currentMusicId = musicIdArray[(int) musicType];
            }

            if (!musicStatus || currentMusicId == -1) {
                return;
            }

            // Playback always rewinds to the start and loops, so calling this again for the same
            // track restarts it.
            ANAMusic.seekTo (currentMusicId, 0);
            ANAMusic.setLooping (currentMusicId, true);
            ANAMusic.play (currentMusicId);
        }

        public void StopMusic () {
            if (currentMusicId == -1) {
                return;
            }
            ANAMusic.pause (currentMusicId);
        }

        public void SetMusicVolume (float volume) {
            ANAMusic.setVolume (currentMusicId, volume);
        }

        public void PlayTone (ToneType type) {
            if (!soundStatus || (int) type < 0) {
                return;
            }

            // A type that is already waiting is dropped here, which keeps toneQueueIndex within
            // the array size set by TONEQUEUE_MAX.
            if (toneFlagArray[(int) type] == 0) {
                toneQueue[toneQueueIndex] = type;
                toneFlagArray[(int) type] = 1;
                toneQueueIndex++;
            }
        }

        public void PlayRandomTone (ToneType baseTone, int range) {
            // Random.Range with int arguments excludes the upper bound: with range 3 it picks
            // baseTone, the next member or the one after, by enum value.
            PlayTone ((ToneType) ((int) baseTone + UnityEngine.Random.Range (0, range)));
        }

        public void PlayRandomMusic (MusicType baseMusic, int range) {
            PlayMusic ((MusicType) ((int) baseMusic + UnityEngine.Random.Range (0, range)));
        }

        public MusicType GetCurrentMusic () {
            return currentMusicType;
        }

        public bool MusicStatus {
            get {
                return musicStatus;
            }
            set {
                musicStatus = value;
                if (musicStatus) {
                    PlayerPrefs.SetInt ("music", 1);
                    // Turning music on restarts the current track from the beginning rather than
                    // resuming it.
                    PlayMusic ();
                } else {
                    PlayerPrefs.SetInt ("music", 0);
                    StopMusic ();
                }
            }
        }

        public bool SoundStatus {
            get {
                return soundStatus;
            }
            set {
                // Only the flag and its saved value change; tones already queued still play in the
                // next batch.
                soundStatus = value;
                if (soundStatus) {
                    PlayerPrefs.SetInt ("sound", 1);
                } else {
                    PlayerPrefs.SetInt ("sound", 0);
                }
            }
        }

        void InitSoundStatus () {
            // A missing key counts as on and is written back; any stored nonzero value also reads
            // as on.
            if (!PlayerPrefs.HasKey ("sound")) {
                PlayerPrefs.SetInt ("sound", 1);
                soundStatus = true;
            } else {
                soundStatus = PlayerPrefs.GetInt ("sound") == 0 ? false : true;
            }

            if (!PlayerPrefs.HasKey ("music")) {
                PlayerPrefs.SetInt ("music", 1);
                musicStatus = true;
            } else {
                musicStatus = PlayerPrefs.GetInt ("music") == 0 ? false : true;
            }
        }

        private void OnApplicationPause (bool pauseStatus) {
            if (pauseStatus) {
                ANAMusic.pauseAll ();
            } else {
                // Music is resumed only when the music switch is on, so a muted player stays
                // silent after returning.
                if (musicStatus) {
                    ANAMusic.resumeAll ();
                }
            }
        }
    }
}
