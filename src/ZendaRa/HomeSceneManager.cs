/*
 * Sets up the home scene. Start initialises the context manager and UI manager, then pushes the
 * main menu context, which relies on both being ready. Music plays while the component is enabled
 * and stops when it is disabled.
 */
using UnityEngine;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    public class HomeSceneManager : MonoBehaviour
    {
        public static HomeSceneManager Instance;

        public Color maskColor;

        float screenWidthInWorld;

        Vector2 screenLimit;

        /// <summary>
        /// Written by the main menu's coin button just before it pushes the buy-coin context.
        /// </summary>
        [HideInInspector]
        public LastViewEnterType lastViewEnterType;

        private void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }
        void Start()
        {
            Init();
        }

        public void Init()
        {
            ContextManager.Instance.Init();
            UIManager.Instance.Init();
            ContextManager.Instance.Push(new HomeSceneMainMenuContext());
        }

        void OnEnable()
        {
            AudioManager.Instance.PlayMusic(MusicType.Music_HomeScene);
        }

        void OnDisable()
        {
			AudioManager.Instance.StopMusic();
        }

    }
}
