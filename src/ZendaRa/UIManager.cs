using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Finds the scene's Canvas and makes views under it from the UI config of ZendaRaData.
    /// </summary>
    public class UIManager : Singleton<UIManager>
    {
        private Transform canvas;

        /// <summary>
        /// Called by each scene manager, since every scene has its own Canvas.
        /// </summary>
        public void Init()
        {
            canvas = GameObject.Find("Canvas").transform;
        }

        public UIType GetUIType(string name)
        {
            UIConfig[] uiConfig = ZendaRaData.Instance.uiConfig;
            for (int i = 0; i < uiConfig.Length; i++)
            {
                if (uiConfig[i].name == name)
                {
                    return new UIType(uiConfig[i].name, uiConfig[i].resoucePath);
                }
            }
            return null;
        }

        /// <summary>
        /// Instantiates the view's prefab under the Canvas, named after its UI type.
        /// </summary>
        public BaseView CreateView(UIType uiType)
        {
            GameObject prefab = Resources.Load<GameObject>(uiType.Path);
            GameObject viewObj = Object.Instantiate(prefab, canvas);
            viewObj.name = uiType.Name;
            return viewObj.GetComponent<BaseView>();
        }
    }
}
