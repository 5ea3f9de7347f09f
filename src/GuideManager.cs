/*
 * Runs a tutorial overlay in which each step handler switches which child panels are active and
 * plays a FingerMove animation on the control to press next. Start resolves every child by its
 * path under this object, so a renamed child makes Find return null and that lookup throw.
 * Progress goes to PlayerPrefs: guidestep 2 after the compound return, and guidestep 100 with
 * guide 1 once the guide is skipped or ended.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa;

public class GuideManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null whenever no guide overlay exists, and
	/// callers should check it.
	/// </summary>
	public static GuideManager Instance;
	[HideInInspector]
    public GameObject homeScene_lib;
    private GameObject libview, libview1,libview2, libviewText, libviewText1;
    [HideInInspector]
    public GameObject libviewlib1, libviewlib2;
    private GameObject libviewlib4,arena;
	[HideInInspector]
    public Button skipGuide;
    private Animator libAni,arenaAni,redBtnAni,libview2Ani;
    [HideInInspector]
    public GameObject lib1Obj,lib2Obj;
    private GameObject bookObj;

    private bool initOnce;
    private bool isOnce;
    [HideInInspector]
    public bool isLibReturn;

	private Animator bookBtnAni;
    private int isStartGuide;
    /// <summary>
    /// The setter also saves the value under the guide PlayerPrefs key; nothing here loads it back,
    /// so the getter returns only what was set this session.
    /// </summary>
    public int IsStartGuide
    {
        get { return isStartGuide; }
        set { isStartGuide = value;
            PlayerPrefs.SetInt("guide", isStartGuide);
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    // Use this for initialization
    void Start () {
        homeScene_lib = transform.Find("lib").gameObject;
        libview = transform.Find("libview").gameObject;
        libviewText = transform.Find("libview/Text").gameObject;
        libviewText1 = transform.Find("libview/Text (1)").gameObject;
        libviewlib1 = transform.Find("libview/lib (1)").gameObject;
        libviewlib2 = transform.Find("libview/lib (2)").gameObject;
        libviewlib4 = transform.Find("libview/lib (4)").gameObject;
        libview1 = transform.Find("libview1").gameObject;
        arena = transform.Find("arena").gameObject;
        skipGuide = transform.Find("skipguide").GetComponent<Button>();
        libAni = transform.Find("lib").GetComponent<Animator>();
        arenaAni = transform.Find("arena").GetComponent<Animator>();
        redBtnAni = transform.Find("libview/lib (4)").GetComponent<Animator>();
        lib1Obj = transform.Find("libview1/lib (1)").gameObject;
        lib2Obj = transform.Find("libview1/lib (2)").gameObject;
        bookObj = transform.Find("book").gameObject;
        bookBtnAni = transform.Find("book/lib (1)").GetComponent<Animator>();

        libview2 = transform.Find("libview2").gameObject;
        libview2Ani = transform.Find("libview2/lib (4)").GetComponent<Animator>();

        // Removing listeners first drops any set in the Inspector, so the skip button only runs
        // DestroyGuideCanvas.
        skipGuide.onClick.RemoveAllListeners();
        skipGuide.onClick.AddListener(DestroyGuideCanvas);

        libAni.Play("FingerMove");
    }

    /// <summary>
    /// The OnLibClick handlers make no checks of their own; each one simply hides the panels of one
    /// step and reveals the next.
    /// </summary>
    public void OnLibClick()
    {
        homeScene_lib.SetActive(false);
        libview.SetActive(true);
        libviewText1.SetActive(false);
        libviewlib4.SetActive(false);
    }
    public void OnLibClick1()
    {
        homeScene_lib.SetActive(false);
        libview.SetActive(false);
        libview1.SetActive(true);
    }

	/// <summary>
	/// compound button click
	/// </summary>
    public void OnLibClick2()
    {
        libview1.SetActive(false);
        bookObj.SetActive(true);
        bookBtnAni.Play("FingerMove");
    }

    public void OnLibClick3() {
        homeScene_lib.SetActive(false);
        libview2.SetActive(false);
        arena.SetActive(true);
        arenaAni.Play("FingerMove");
    }

    public void OnLibClick5() {
        homeScene_lib.SetActive(false);
        libview1.SetActive(false);
        libview2.SetActive(true);
        libview2Ani.Play("FingerMove");
    }

	/// <summary>
	/// 攻击第4个格子
	/// </summary>
    public void CombatSlot4()
    {
		// isOnce lets this step run only on its first call. The finger hint on the red button is
		// left off when the uicompound12 PlayerPrefs key already holds 1.
		if (!isOnce)
		{
			libviewText.SetActive(false);
			libviewText1.SetActive(true);
			libviewlib4.SetActive(true);

			if (PlayerPrefs.GetInt("uicompound12") != 1)
			{
				redBtnAni.Play("FingerMove");
			}
			isOnce = true;
		}
    }

    public void OnCompoundReturn()
    {
        homeScene_lib.SetActive(false);
        libview.SetActive(false);
        arena.SetActive(true);
        PlayerPrefs.SetInt("guidestep",2);
        arenaAni.Play("FingerMove");
    }

    /// <summary>
    /// Only deactivates the overlay; Instance stays set and the guide can be shown again.
    /// </summary>
    public void HideGuideCanvas()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the guide: closes the compound view's layer if it exists, restores the main menu's sort
    /// layer, saves the finished state, then destroys the overlay, which clears Instance in
    /// OnDestroy.
    /// </summary>
    public void DestroyGuideCanvas()
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        if (CompoundView.Instance != null)
        {
            CompoundView.Instance.DestoryLayer();
        }
        HomeSceneMainMenuView.Instance.DestroySortLayer();
        PlayerPrefs.SetInt("guidestep", 100);
        PlayerPrefs.SetInt("guide", 1);
        Destroy(gameObject);
    }
}
