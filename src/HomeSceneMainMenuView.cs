/*
 * Drives the home scene's main menu panel. InitOnce finds the child buttons and images by path,
 * compacts the layout on narrow screens, loads sprites for the current language and wires the
 * click handlers, and Init depends on the fields it sets. Each enter or resume runs Init, which
 * refreshes the day and wave labels and, while the PlayerPrefs "guide" flag is 0, reads
 * "guidestep" to either lift one button above other UI or hide the menu and push a
 * CompoundContext. DestroySortLayer removes the sorting components that Init adds, and the back
 * key opens a quit dialog whose confirm callback kills the process.
 */
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using Debug = UnityEngine.Debug;

public class HomeSceneMainMenuView : BaseView
{
    /// <summary>
    /// Set in OnEnable and cleared in OnDestroy, so it points at the most recently enabled menu
    /// view.
    /// </summary>
    public static HomeSceneMainMenuView Instance;

    private Text dayText; //走的第几天

    private Button libButton;

    private Button arenaButton;

    private Button setupButton;

    private Button missionButton;

    private Button googlePlayButton;

    private Button buyCoinButton;


    /// <summary>
    /// Scratch value reused for each sprite load in InitOnce; after it runs it holds the last path
    /// loaded.
    /// </summary>
    string path;

    private Image libImage;

    private Image arenaImage;

    private Image setupImage;

    private Image missionImage;

    private Image googlePlayImage;

    private Text displayWave;

    /// <summary>
    /// Assigned only when a GuideManager exists; it stays null otherwise.
    /// </summary>
    private GameObject guideCanvas;

    /// <summary>
    /// Both actions get this view's callbacks in OnEnable and lose them in OnDisable, so repeated
    /// enable and disable cycles never stack duplicate handlers.
    /// </summary>
    public UnityAction confirmEvent;

    public UnityAction cancelEvent;

    void OnEnable()
    {
        Instance = this;
        confirmEvent += ConfirmCallBack;
        cancelEvent += CancelCallBack;
    }

    void OnDisable()
    {
        confirmEvent -= ConfirmCallBack;
        cancelEvent -= CancelCallBack;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public override void InitOnce()
    {
        base.InitOnce();
        // Every lookup is relative to this view's transform, so a renamed or missing child makes
        // GetComponent throw a NullReferenceException here.
        dayText = transform.Find("Image_survive/days").GetComponent<Text>();
        googlePlayButton = transform.Find("googleplay").GetComponent<Button>();
        arenaButton = transform.Find("arena").GetComponent<Button>();
        setupButton = transform.Find("setup").GetComponent<Button>();
        missionButton = transform.Find("mission").GetComponent<Button>();
        libButton = transform.Find("lib").GetComponent<Button>();
        buyCoinButton = transform.Find("Image_gold/Button").GetComponent<Button>();
        libImage = transform.Find("lib/Image").GetComponent<Image>();
        arenaImage = transform.Find("arena/Image").GetComponent<Image>();
        setupImage = transform.Find("setup/Image").GetComponent<Image>();
        missionImage = transform.Find("mission/Image").GetComponent<Image>();
        googlePlayImage = transform.Find("googleplay/Image").GetComponent<Image>();
        displayWave = transform.Find("arena/Text").GetComponent<Text>();
        // Below an aspect value of 1.35 the five menu buttons are moved to fixed anchored
        // positions and scaled to 80% so that they still fit.
        if (Utility.DeviceAspect < 1.35f)
        {
            setupButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-211, 81, 0);
            setupButton.transform.localScale = Vector3.one *0.8f;
            arenaButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(2, -225, 0);
            arenaButton.transform.localScale = Vector3.one * 0.8f;
            libButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(146, -232, 0);
            libButton.transform.localScale = Vector3.one * 0.8f;
            missionButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(-216, -174, 0);
            missionButton.transform.localScale = Vector3.one * 0.8f;
            googlePlayButton.GetComponent<RectTransform>().anchoredPosition = new Vector3(137, -288, 0);
            googlePlayButton.transform.localScale = Vector3.one * 0.8f;
        }

        if (GuideManager.Instance != null)
        {
            // While the tutorial is unfinished ("guide" is 0) the guide canvas is kept for later
            // use; otherwise it is found and destroyed.
            if (PlayerPrefs.GetInt("guide") == 0)
            {
                guideCanvas = GameObject.Find("GuideCanvas").gameObject;
            }else
            {
                guideCanvas = GameObject.Find("GuideCanvas").gameObject;
                Destroy(guideCanvas);
            }
        }
        // Any language other than CN falls back to the en sprites. SetNativeSize resizes each
        // image to its new sprite's pixel size.
        if (ZendaRa.LTLocalization.LanguageType == ZendaRa.LanguageType.CN)
        {
            path = "language/cn/Arena";
            arenaImage.sprite = Resources.Load <Sprite>(path);
            arenaImage.SetNativeSize();
            path = "language/cn/hunting";
            missionImage.sprite = Resources.Load<Sprite>(path);
            missionImage.SetNativeSize();
            path = "language/cn/lab";
            libImage.sprite = Resources.Load<Sprite>(path);
            libImage.SetNativeSize();
            path = "language/cn/ranklist";
            googlePlayImage.sprite = Resources.Load<Sprite>(path);
            googlePlayImage.SetNativeSize();
            path = "language/cn/setting";
            setupImage.sprite = Resources.Load<Sprite>(path);
            setupImage.SetNativeSize();
        }
        else
        {
            path = "language/en/Arena";
            arenaImage.sprite = Resources.Load<Sprite>(path);
            arenaImage.SetNativeSize();
            path = "language/en/hunting";
            missionImage.sprite = Resources.Load<Sprite>(path);
            missionImage.SetNativeSize();
            path = "language/en/lab";
            libImage.sprite = Resources.Load<Sprite>(path);
            libImage.SetNativeSize();
            path = "language/en/ranklist";
            googlePlayImage.sprite = Resources.Load<Sprite>(path);
            googlePlayImage.SetNativeSize();
            path = "language/en/setting";
            setupImage.sprite = Resources.Load<Sprite>(path);
            setupImage.SetNativeSize();
        }
        // Registered here rather than in Init, so entering or resuming the view again does not
        // attach the handlers a second time.
        AddButtonListeners();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        Init();
    }


    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // The view is reactivated because Lib and several tutorial branches in Init deactivate it
        // before pushing CompoundContext.
        gameObject.SetActive(true);
        Init();
    }

    void Init()
    {
        int accumulatedDay = StrategyGameData.Instance.profile.AccumulatedDay;
        // Stored counts start at 0 and are shown from 1: an AccumulatedDay of 0 displays "1", and
        // a MissionDay of 2 with 10 stages displays "3/10".
        dayText.text = (accumulatedDay + 1) + "";
        int missionDay = StrategyGameData.Instance.profile.MissionDay;
        int stageCount = StrategyGameData.Instance.stageDataList.Count;
        displayWave.text = (missionDay + 1) + "/" + stageCount;
        if (GuideManager.Instance != null && PlayerPrefs.GetInt("guide")==0)
        {
            // At step 2 the arena button gets its own Canvas with overrideSorting on the
            // "popup_ui" layer so it draws above other UI. The added GraphicRaycaster lets that
            // canvas still receive clicks.
            if (PlayerPrefs.GetInt("guidestep") == 2)
            {
                GuideManager.Instance.OnLibClick3();
                arenaButton.gameObject.AddComponent<Canvas>().overrideSorting = true;
                arenaButton.gameObject.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                arenaButton.gameObject.AddComponent<GraphicRaycaster>();
            }
            else if (PlayerPrefs.GetInt("guidestep") == 6)
            {
                gameObject.SetActive(false);
                ContextManager.Instance.Push(new CompoundContext());
            }
            else if (PlayerPrefs.GetInt("guidestep") == 5)
            {
                gameObject.SetActive(false);
                ContextManager.Instance.Push(new CompoundContext());
            }
            else if (PlayerPrefs.GetInt("guidestep") == 4)
            {
                gameObject.SetActive(false);
                ContextManager.Instance.Push(new CompoundContext());
            }
            else if (PlayerPrefs.GetInt("guidestep") == 3)
            {
                // LastScene is checked before CurrentScene. Coming back from the fight scene
                // highlights the lib button. Otherwise, in the home scene, the "uicompound12" flag
                // decides between jumping to CompoundContext and highlighting the button.
                if (SMSceneManager.Instance.LastScene == SceneType.FIGHTSCENE)
                {
                    libButton.gameObject.AddComponent<Canvas>().overrideSorting = true;
                    libButton.gameObject.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                    libButton.gameObject.AddComponent<GraphicRaycaster>();
                }
                else if (SMSceneManager.Instance.CurrentScene==SceneType.HOMESCENE)
                {
                    if (PlayerPrefs.GetInt("uicompound12") == 1)
                    {
                        gameObject.SetActive(false);
                        GuideManager.Instance.OnLibClick1();
                        ContextManager.Instance.Push(new CompoundContext());
                    }
                    else
                    {
                        libButton.gameObject.AddComponent<Canvas>().overrideSorting = true;
                        libButton.gameObject.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        libButton.gameObject.AddComponent<GraphicRaycaster>();
                    }
                }
                else if (SMSceneManager.Instance.LastScene == SceneType.HOMESCENE)
                {
                    gameObject.SetActive(false);
                    GuideManager.Instance.OnLibClick1();
                    ContextManager.Instance.Push(new CompoundContext());
                }
            }
            else if (PlayerPrefs.GetInt("guidestep") == 1)
            {
                gameObject.SetActive(false);
                GuideManager.Instance.OnLibClick();
                ContextManager.Instance.Push(new CompoundContext());
            }
            else
            {
                // Any step not matched above, including 0, highlights the lib button.
                libButton.gameObject.AddComponent<Canvas>().overrideSorting = true;
                libButton.gameObject.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                libButton.gameObject.AddComponent<GraphicRaycaster>();
            }
        }
    }

    private void Update()
    {
        // Escape is also the Android back key. The quit dialog is suppressed while the tutorial is
        // active, and a new one is pushed on each press.
        if (Input.GetKeyDown(KeyCode.Escape) && PlayerPrefs.GetInt("guide") != 0)
        {
            ContextManager.Instance.Push(new UiCommonViewContext("49", confirmEvent, cancelEvent, UiLayoutType.normal_twoBtn));
        }
    }

    void AddButtonListeners()
    {
        buyCoinButton.onClick.AddListener(BuyCoin);
        googlePlayButton.onClick.AddListener(DisplayGooglePlay);
        setupButton.onClick.AddListener(Setup);
        libButton.onClick.AddListener(Lib);
        arenaButton.onClick.AddListener(Arena);
        missionButton.onClick.AddListener(Bounty);
    }

    public void ConfirmCallBack()
    {
        AudioManager.Instance.StopMusic();
        // Killing the process ends the app at once, so music is stopped first and no code after
        // this line runs.
        Process.GetCurrentProcess().Kill();
    }

    public void CancelCallBack()
    {
        // Pops the context on top, which is the dialog pushed from Update.
        ContextManager.Instance.Pop();
    }

    void BuyCoin()
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        // Records that the buy view was opened from the home button, stored on HomeSceneManager
        // before the context is pushed.
        HomeSceneManager.Instance.lastViewEnterType = LastViewEnterType.HomeButton;
        ContextManager.Instance.Push(new BuyCoinContext());
    }

    void DisplayGooglePlay()
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        PluginManager.Instance.ShowLeaderBoard();
    }

    void Setup()
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        ContextManager.Instance.Push(new SettingContext());

    }

    void Lib()
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        if (GuideManager.Instance != null)
        {
            // Tutorial progress is advanced from the current step. After a fight the step is
            // forced to 3, but only if the key already exists. Step 0 becomes 1. Steps 1, 2 and 3
            // each call their own guide handler.
            if (PlayerPrefs.GetInt("guide") == 0)
            {
                guideCanvas.SetActive(true);
                if (SMSceneManager.Instance.LastScene == SceneType.FIGHTSCENE)
                {
                    if (PlayerPrefs.HasKey("guidestep"))
                    {
                        PlayerPrefs.SetInt("guidestep", 3);
                        GuideManager.Instance.OnLibClick1();
                    }
                }
                else if (PlayerPrefs.GetInt("guidestep") == 3)
                {
                    GuideManager.Instance.OnLibClick1();
                }
                else if (PlayerPrefs.GetInt("guidestep") == 2)
                {
                    GuideManager.Instance.OnCompoundReturn();
                }
                else if (PlayerPrefs.GetInt("guidestep") == 1)
                {
                    GuideManager.Instance.OnLibClick();
                }
                else if (PlayerPrefs.GetInt("guidestep") == 0)
                {
                    PlayerPrefs.SetInt("guidestep",1);
                    GuideManager.Instance.OnLibClick();
                }
            }else
            {
                guideCanvas.SetActive(false);
            }
        }
        // Every path, tutorial or not, ends with the menu hidden and CompoundContext pushed.
        gameObject.SetActive(false);
        ContextManager.Instance.Push(new CompoundContext());
    }

    void Arena()
    {
        // Written before the team check, so the step becomes 3 even when the toast is shown or the
        // tutorial is already finished.
        PlayerPrefs.SetInt("guidestep", 3);
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        string[] currentPlayerTeam = StrategyGameData.Instance.profile.CurrentPlayerTeam;
        // Reads indexes 0 to 3, so the array must have at least four entries. If all four are
        // "-1", a toast is shown instead of a battle.
        if (currentPlayerTeam[0] == "-1" && currentPlayerTeam[1] == "-1" && currentPlayerTeam[2] == "-1" && currentPlayerTeam[3] == "-1")
        {
            ContextManager.Instance.Push(new ToastContext(LTLocalization.GetText("98"), ToastStyle.JUMP));
        }
        else
        {
            // The game mode is set before loading the fight scene so that the scene starts in
            // main-mission mode.
            StrategyGameData.Instance.missionConfig.currentGameMode = GameMode.MainMission;
            SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
        }
    }

    void Bounty()
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        string[] currentPlayerTeam = StrategyGameData.Instance.profile.CurrentPlayerTeam;
        // Same four-slot team check as Arena, but this handler leaves "guidestep" unchanged.
        if (currentPlayerTeam[0] == "-1" && currentPlayerTeam[1] == "-1" && currentPlayerTeam[2] == "-1" && currentPlayerTeam[3] == "-1")
        {
            ContextManager.Instance.Push(new ToastContext(LTLocalization.GetText("98"), ToastStyle.JUMP));
        }
        else
        {
            // Hunt mode is chosen instead of MainMission before the fight scene loads.
            StrategyGameData.Instance.missionConfig.currentGameMode = GameMode.Hunt;
            SMSceneManager.Instance.LoadScreen(SceneType.FIGHTSCENE);
        
        }            
    }

    public void DestroySortLayer()
    {
        // At step 2 Init highlighted the arena button, so both buttons are cleared. Every other
        // step clears only the lib button. Each raycaster is destroyed before the Canvas it
        // requires.
        if (PlayerPrefs.GetInt("guidestep") != 2)
        {
            Destroy(libButton.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(libButton.gameObject.GetComponent<Canvas>());
        }else
        {
            Destroy(arenaButton.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(arenaButton.gameObject.GetComponent<Canvas>());
            Destroy(libButton.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(libButton.gameObject.GetComponent<Canvas>());
        }
    }
}
