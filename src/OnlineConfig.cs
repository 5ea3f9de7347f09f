/*
 * Loads ad timing and reward settings, first from values cached in PlayerPrefs with hard-coded
 * fallbacks, then overrides them from a JSON document fetched over HTTP. Init must be run as a
 * coroutine; the cached values are set on its first step, before the request completes, and remote
 * values replace them only after a successful response. Each remote value that differs is written
 * back to PlayerPrefs, so the next launch starts from the last values the server sent. The three
 * failure-rate properties are not set by Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Firebase.Analytics;


/// <summary>
/// JsonUtility fills only public fields whose names match the JSON keys a to f and h; a key missing
/// from the response leaves its field at 0, which then overrides the cached value.
/// </summary>
[System.Serializable]
class ConfigData
{
    public int a;
    public int b;
    public int c;
    public int d;
    public int e;
    public int f;
    public int h;
}

public class OnlineConfig
{
    public static OnlineConfig Instance;

    // 在线参数服务器
    [HideInInspector]
    public string appkey;

    /// <summary>
    /// Combined with the letters below this gives PlayerPrefs keys such as "config_d" for
    /// MixAdsProp.
    /// </summary>
    string keyPrefix = "config_";
    /// <summary>
    /// Fallbacks used by Init only when PlayerPrefs has no saved value under the matching key.
    /// </summary>
    int defaultA = 1;
    int defaultB = 2;
    int defaultC = 4;
    int defaultD = 30;
    int defaultE = 100;
    int defaultF = 1;
    int defaultH = 1;

    // 存放配置文件的url
    public string url = "http://203.0.113.10/onlineconfig/config.php?appkey=";

    void Awake()
    {
        Instance = this;
    }
    void OnDestroy()
    {
        Instance = null;
    }

    // 开始显示广告时间
    public int StartAds { get; set; }

    // 中间出现广告的时间
    public int MiddleAds { get; set; }

    // 结束广告时间
    public int EndAds { get; set; }

    // 随机出现道具的几率 百分比
    public int MixAdsProp { get; set; }

    // 游戏中出现道具的几率
    public int MiddleAdsProp { get; set; }

    //banner is show
    public int ShowBanner { get; set; }
    //reward vedio chanel 1 3
    public int RewardVideoChanel { get; set; }

    //关卡卡包变化中的第一档失败率 yellow
    public float failure_Rate_yellow { get; set; }


    //关卡卡包变化中的第二档失败率 red;
    public float failure_Rate_red { get; set; }

    //关卡卡包变化中的第三档失败率 purple;
    public float failure_Rate_purple { get; set; }

    /// <summary>
    /// The appkey parameter, not the field, is appended to url, so the field is not updated here.
    /// </summary>
    public IEnumerator Init(string appkey)
    {
        //设置默认值
        StartAds = PlayerPrefs.GetInt(keyPrefix + "a", defaultA);
        MiddleAds = PlayerPrefs.GetInt(keyPrefix + "b", defaultB);
        EndAds = PlayerPrefs.GetInt(keyPrefix + "c", defaultC);
        MixAdsProp = PlayerPrefs.GetInt(keyPrefix + "d", defaultD);
        MiddleAdsProp = PlayerPrefs.GetInt(keyPrefix + "e", defaultE);
        ShowBanner = PlayerPrefs.GetInt(keyPrefix + "f", defaultF);
        RewardVideoChanel = PlayerPrefs.GetInt(keyPrefix + "h", defaultH);

        //使用远程值覆盖原始值
        WWW request = new WWW(url + appkey); 

        // Suspends the coroutine until the download finishes, successfully or not.
        yield return request;

        // On a network error or an empty body the cached or default values stay in effect.
        if (string.IsNullOrEmpty(request.error) && !string.IsNullOrEmpty(request.text))
        {
            ConfigData configData = JsonUtility.FromJson<ConfigData>(request.text);
            if (configData != null)
            {
                // Only values that differ from the current one are written, so unchanged settings
                // cost no PlayerPrefs write.
                if (StartAds != configData.a)
                {
                    StartAds = configData.a;
                    PlayerPrefs.SetInt(keyPrefix + "a", StartAds);
                }
                if (MiddleAds != configData.b)
                {
                    MiddleAds = configData.b;
                    PlayerPrefs.SetInt(keyPrefix + "b", MiddleAds);
                }
                if (EndAds != configData.c)
                {
                    EndAds = configData.c;
                    PlayerPrefs.SetInt(keyPrefix + "c", EndAds);
                }
                if (MixAdsProp != configData.d)
                {
                    MixAdsProp = configData.d;
                    PlayerPrefs.SetInt(keyPrefix + "d", MixAdsProp);
                }
                if (MiddleAdsProp != configData.e)
                {
                    MiddleAdsProp = configData.e;
                    PlayerPrefs.SetInt(keyPrefix + "e", MiddleAdsProp);
                }
                if (ShowBanner != configData.f)
                {
                    ShowBanner = configData.f;
                    PlayerPrefs.SetInt(keyPrefix + "f", ShowBanner);
                }
                if (RewardVideoChanel != configData.h)
                {
                    RewardVideoChanel = configData.h;
                    PlayerPrefs.SetInt(keyPrefix + "h", RewardVideoChanel);
                }
            }
        }
    }
}
