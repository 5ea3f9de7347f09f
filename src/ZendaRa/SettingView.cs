/*
 * A settings screen that flips AudioManager's music and sound flags and leaves by popping the
 * context stack. InitOnce finds the buttons and their on and off children by path under bg and
 * wires the click handlers. OnEnter shows the view and redraws the switches, and OnExit hides it.
 * Each toggle reads its flag from AudioManager, writes the inverse and redraws, so the view keeps
 * no audio state of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// Music and sound switches. Each switch shows its "on" or "off" child after the status kept
    /// by AudioManager.
    /// </summary>
    public class SettingView : BaseView
    {
        Button musicButton;
        Button soundButton;
        Button returnButton;
        GameObject musicOn;
        GameObject musicOff;
        GameObject soundOn;
        GameObject soundOff;

        /// <summary>
        /// InitOnce must run before OnEnter, since Refresh uses the objects found here; a missing
        /// path under bg makes these lookups fail with a null reference.
        /// </summary>
        public override void InitOnce()
        {
            base.InitOnce();

            musicButton = transform.Find("bg/music").GetComponent<Button>();
            soundButton = transform.Find("bg/sound").GetComponent<Button>();
            returnButton = transform.Find("bg/return").GetComponent<Button>();
            musicOn = transform.Find("bg/music/on").gameObject;
            musicOff = transform.Find("bg/music/off").gameObject;
            soundOn = transform.Find("bg/sound/on").gameObject;
            soundOff = transform.Find("bg/sound/off").gameObject;

            musicButton.onClick.AddListener(OnClickMusic);
            soundButton.onClick.AddListener(OnClickSound);
            returnButton.onClick.AddListener(OnClickReturn);
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);
            Refresh();
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Both flags are read fresh from AudioManager, so a change made while the screen was
        /// closed shows on the next OnEnter.
        /// </summary>
        void Refresh()
        {
            bool music = AudioManager.Instance.MusicStatus;
            bool sound = AudioManager.Instance.SoundStatus;
            musicOn.SetActive(music);
            musicOff.SetActive(!music);
            soundOn.SetActive(sound);
            soundOff.SetActive(!sound);
        }

        void OnClickMusic()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            // For example, a MusicStatus of true becomes false, and Refresh then hides musicOn and
            // shows musicOff.
            AudioManager.Instance.MusicStatus = !AudioManager.Instance.MusicStatus;
            Refresh();
        }

        /// <summary>
        /// The click tone is queued before the switch, so turning sound off still clicks.
        /// </summary>
        void OnClickSound()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            AudioManager.Instance.SoundStatus = !AudioManager.Instance.SoundStatus;
            Refresh();
        }

        void OnClickReturn()
        {
            // Return changes neither flag; it only pops this screen's context.
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Pop();
        }
    }
}
