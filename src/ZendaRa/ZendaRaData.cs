/*
 * Declares the serializable data shapes for game configuration: particle paths, scene names and
 * transitions, plugin and ad identifiers, UI resource paths, fonts, daily gifts and purchase
 * products. ZendaRaData gathers several of these into one asset type derived from
 * WriteableScriptableObject, and it publishes itself as a static Instance when Init runs.
 */
using UnityEngine;
using LitJson;
using System;

namespace ZendaRa {
    [System.Serializable]
    public class DailyGiftInfo {
        public int day;
        public int coinCount;
    }

    [System.Serializable]
    public class SpecialRewardInfo : IapProduct {
        public int gold;
        public int silver;
    }

    //特效路径和类型配置
    [System.Serializable]
    public class ParticleObject {
        public ParticleType particleType;
        public string path;
        public bool notDestroy;
    }

    [System.Serializable]
    public class SceneTypeToName {
        public SceneType sceneType;
        public string sceneName;
    }
    [System.Serializable]
    public class SceneTransition {
        public SceneTransitionType transitionType;
        public string prefabPath;
    }

    [System.Serializable]
    public class SceneTypeToSceneTransition {
        public SceneType sceneType;
        public SceneTransitionType transition;
    }

    [System.Serializable]
    public class SceneTransitionConfig {
        /// <summary>
        /// The three arrays are joined by enum values: a SceneType maps to a scene name and to a
        /// SceneTransitionType, which in turn maps to a prefab path.
        /// </summary>
        public SceneTypeToName[] sceneTypeToNameArray;
        public SceneTransition[] transitionArray;
        public SceneTypeToSceneTransition[] sceneToTransitionArray;
    }

    [System.Serializable]
    public class VideoAdsObject {
        public string androidAppId;
        public string iosAppId;
        public string[] placementIdArray;
    }

    [System.Serializable]
    public class PluginManagerConfig {
        /// <summary>
        /// Every identifier here is a plain serialized string, so its value lives in the asset
        /// data.
        /// </summary>
        public string iabKey;
        public string umengAppKey;
        public string umengPlatform;
        public string onlineConfigAppKey;
        public string androidAdsInterstitial;
        public string androidAdsBanner;
        public string iosAdsInterstitial;
        public string iosAdsBanner;
        public VideoAdsObject unityAdsConfig;
        public VideoAdsObject admobAdsConfig;
        public string leaderBoardKey;
        public string developerEmail;
    }

    [System.Serializable]
    public class UIConfig {
        public string name;
        public string resoucePath;
    }

    [System.Serializable]
    public class FontObject {
        public FontType fontType;
        public Font font;
    }

    [System.Serializable]
    public class FontConfig {
        public Font defaultFont;
        public FontObject[] fontObjectArray;
    }

    public class ZendaRaData : WriteableScriptableObject {
        public static ZendaRaData Instance;
        public ParticleObject[] particleObjectArray;
        public ClaimTimerObject[] claimTimerArray;
        public SceneTransitionConfig sceneTransitionConfig;
        public PluginManagerConfig pluginManagerConfig;
        public UIConfig[] uiConfig;
        public FontConfig fontConfig;
        public IapProduct[] iapProductArray;

        public override void Init () {
            // Instance is set only after the base Init, so code reading ZendaRaData.Instance
            // depends on Init having been called on this asset.
            base.Init ();
            Instance = this;
        }
    }
}
