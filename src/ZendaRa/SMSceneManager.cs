using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Loads the game's scenes through the transition that sceneTransitionConfig gives each one.
    /// </summary>
    [DisallowMultipleComponent, AddComponentMenu ("")]
    public class SMSceneManager : MonoBehaviour
    {
        public static SMSceneManager Instance;

        private SceneType currentScene = SceneType.STARTSCENE;
        private SceneType lastScene = SceneType.STARTSCENE;

        /// <summary>
        /// The scene asked for last, set when its loading starts.
        /// </summary>
        public SceneType CurrentScene
        {
            get
            {
                return currentScene;
            }
        }

        /// <summary>
        /// The scene that was current before it.
        /// </summary>
        public SceneType LastScene
        {
            get
            {
                return lastScene;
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
        /// Starts the scene's transition, which outlives the old scene and loads the new one.
        /// </summary>
        public void LoadScreen (SceneType sceneType)
        {
            SceneTransitionConfig config = ZendaRaData.Instance.sceneTransitionConfig;

            string sceneName = null;
            foreach (SceneTypeToName item in config.sceneTypeToNameArray)
            {
                if (item.sceneType == sceneType)
                {
                    sceneName = item.sceneName;
                }
            }

            SceneTransitionType transitionType = SceneTransitionType.TILES;
            foreach (SceneTypeToSceneTransition item in config.sceneToTransitionArray)
            {
                if (item.sceneType == sceneType)
                {
                    transitionType = item.transition;
                }
            }

            string prefabPath = null;
            foreach (SceneTransition item in config.transitionArray)
            {
                if (item.transitionType == transitionType)
                {
                    prefabPath = item.prefabPath;
                }
            }
            GameObject prefab = Resources.Load<GameObject> (prefabPath);

            lastScene = currentScene;
            currentScene = sceneType;

            GameObject transitionObj = Instantiate (prefab);
            DontDestroyOnLoad (transitionObj);
            transitionObj.GetComponent<SMTransition> ().screenId = sceneName;
        }
    }
}
