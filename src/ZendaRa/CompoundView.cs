/*
 * Runs the monster-combining screen. It rebuilds monster icons from PlayerPrefs keys that hold
 * character ids: the shop, two six-slot bag tabs, two material slots and four team slots. The
 * Remix button checks three things: the two materials must match a recipe in the compose list, a
 * team or bag slot must be free, and the profile must have the gold. It then starts a Spine
 * animation whose named events do the rest: a result icon appears, gold is charged, the materials
 * are removed, and the new character is written to the first free slot and flown there. The
 * Compound_1 and Compound_2 keys are the shared state read by the recipe, rate and gold lookups,
 * and SitInTheRightSeat redraws everything after those keys change. OnEnter relies on the child
 * references, compose list and listeners that InitOnce sets up, and InitOnce also layers panels
 * for the stored tutorial step.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;
using Event = Spine.Event;

namespace ZendaRa
{
    /// <summary>
    /// Overrides the BaseView lifecycle: OnEnter shows the view and redraws it, OnExit deactivates
    /// it, and InitOnce does the one-time wiring.
    /// </summary>
    public class CompoundView : BaseView
    {
        /// <summary>
        /// Assigned in both Awake and OnEnable and cleared in OnDestroy. Being public and static,
        /// any script can reach the current view through it; the "feizou" event reaches the gold
        /// panel this way.
        /// </summary>
        public static CompoundView Instance;  
        public GameObject monsterIconPrefab;
        /// <summary>
        /// Two shop anchors, indexed by shop index 0 and 1. They hold the permanent shop icons made
        /// by InstantiateShopItem, which SitInTheRightSeat keeps while removing any other
        /// MonsterItem under them.
        /// </summary>
        public List<Transform> shopPoint;
        /// <summary>
        /// Six anchors shared by both bag tabs. Keys Bag_1..Bag_6 belong to tab 0 and Bag_7..Bag_12
        /// to tab 1, and whichever tab is visible is drawn into bagPoint[0..5].
        /// </summary>
        public List<Transform> bagPoint;
        /// <summary>
        /// Four anchors matching the keys Team_1..Team_4, in that order.
        /// </summary>
        public List<Transform> teamPoint;
        /// <summary>
        /// Index 0 and 1 hold the two materials (keys Compound_1 and Compound_2). Index 2 is where
        /// the combine result appears before it flies to its slot.
        /// </summary>
        public List<Transform> compoundPoint;
        /// <summary>
        /// Points of the two bag tab buttons. A result bound for the hidden tab flies to that tab's
        /// point and shrinks away instead of flying to a slot.
        /// </summary>
        public List<Transform> bagTabspecPoint; 
        /// <summary>
        /// Recipe list, assigned in InitOnce. Each entry pairs two model ids with a result id,
        /// success rate and gold price, and all three lookups scan it.
        /// </summary>
        private List<CharacterComposeData> composeList;
        /// <summary>
        /// Resources folder prefix; a model id is appended to it to load that monster's head icon
        /// sprite.
        /// </summary>
        private string headIconPath = "Texture/HeadIcon/";
        private Button craftBook;
        private Button buyGold;
        private Button quit;
        private Button bag1tabspec;
        private Button bag2tabspec;
        /// <summary>
        /// Outline colours for the tab labels: SwitchTabspecImage gives yellow to the selected tab
        /// and blue to the other.
        /// </summary>
        private Color yellow = new Color(0.4862745f, 0.24705882f, 0);
        private Color blue = new Color(0, 0.32156864f, 0.49411765f);
        public GameObject sellBright;
        /// <summary>
        /// The two shop icons built by InstantiateShopItem, kept so HideColor and RecoveColor can
        /// tint them.
        /// </summary>
        private GameObject shopItem1;
        private GameObject shopItem2;
        public DetailPanel detailPanel;
        private SkeletonGraphic skeletonGraphic;
        private Image preview;
        private GameObject blackMask;
        private Text cost;
        private Button remix;
        /// <summary>
        /// Covers the view from StartCompound until the failure event or the end of the result's
        /// flight, so nothing can be touched mid-animation.
        /// </summary>
        private GameObject screenMask;
        public GoldPanel goldPanel;
        /// <summary>
        /// Guards the one-time switch to guide step 5 in Update, so the quit button gets only one
        /// extra Canvas.
        /// </summary>
        private bool isOnce = true;
        /// <summary>
        /// While true, Update returns early at guide step 3 once all four team slots are filled.
        /// </summary>
        private bool initOnce = true;
        public Transform sale;
        /// <summary>
        /// Hint finger on the compound panel. Its image is enabled only when a combine could start,
        /// and StartCompound hides it.
        /// </summary>
        public GameObject finger;
        public Text tip;
        /// <summary>
        /// The result icon created by the "bianliang" event and its MonsterItem. The "feizou"
        /// event, the flight in Update and both WaitSecond coroutines all act on this one object.
        /// </summary>
        private GameObject item;
        private MonsterItem monsterItem;
        /// <summary>
        /// Set when a held press on a shop spawn area is seen and cleared on mouse release, so the
        /// spawn check fires once per press.
        /// </summary>
        private bool borning;
        /// <summary>
        /// Callbacks for the not-enough-gold dialog. OnEnable adds BuyCoin and CancelCallBack and
        /// OnDisable removes them, so re-enabling the view does not stack duplicate handlers.
        /// </summary>
        public UnityEngine.Events.UnityAction confirmEvent;
        public UnityEngine.Events.UnityAction cancelEvent;
        private GameObject guideCanvas;
        private GameObject ShopPanel;
        private GameObject TeamPanel;
        private GameObject CompoundPanel;
        /// <summary>
        /// Cache parent for icons. SitInTheRightSeat destroys all of its children on every redraw.
        /// </summary>
        public Transform itemCache;
        /// <summary>
        /// Tutorial finger objects taken from GuideManager, with their starting world positions
        /// captured so each animation cycle can reset to them.
        /// </summary>
        private GameObject lib1Obj;
        private GameObject lib2Obj;
        private GameObject libviewlib1;
        private GameObject libviewlib2;
        private Vector3 libviewlib1Pos;
        private Vector3 libviewlib2Pos;
        private Vector3 lib1ObjPos;
        private Vector3 lib2ObjPos;
        /// <summary>
        /// While flying is true, Update moves monsterItem toward slot. The interpolated X and Y
        /// carry over from frame to frame in lerpPositionX and lerpPositionY.
        /// </summary>
        private bool flying;
        private float lerpPositionX;
        private float lerpPositionY;
        private GameObject noRecipeMark;
        private Outline bag1;
        private Outline bag2;
        /// <summary>
        /// Visible bag tab: 0 shows Bag_1..Bag_6 and 1 shows Bag_7..Bag_12. It is persisted under
        /// the bagIndex key.
        /// </summary>
        public int bagTapIndex;
        private Sprite[] tabspecSprites;
        /// <summary>
        /// Amount passed to StartCompound. The value -1 tells the "feizou" event to charge the
        /// recipe's own price.
        /// </summary>
        private int goldCost;
        /// <summary>
        /// Target of the current flight. For a result headed to the hidden bag tab, this is that
        /// tab's button point rather than a bag anchor.
        /// </summary>
        private Transform slot;
        
        private void OnEnable()
        {
            // OnEnter calls SetActive(true), so this runs on every entry that starts from an
            // inactive object.
            Instance = this;
            confirmEvent += BuyCoin;
            cancelEvent += CancelCallBack; 
            AudioManager.Instance.StopMusic();
            AudioManager.Instance.PlayMusic(MusicType.Music_CompoundView);
        }

        private void OnDisable()
        {
            // OnExit deactivates the object, which leads here and removes the dialog handlers
            // added in OnEnable.
            confirmEvent -= BuyCoin;
            cancelEvent -= CancelCallBack;  
        }

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
        }

        private void OnDestroy()
        {
            // Clears the static reference so it does not keep pointing at a destroyed view.
            Instance = null;
        }

        private void SwitchTabspecImage()
        {
            // Shows bagTapIndex on the tab buttons and saves it so OnEnter can restore it. The
            // selected tab gets sprite 1 and a yellow outline, the other gets sprite 0 and blue.
            // Any index other than 0 or 1 changes nothing.
            tabspecSprites = MonsterCraftGameData.Instance.UISpriteArray.TabspecSpriteArray;
            if (bagTapIndex == 0)
            {
                bag1tabspec.GetComponent<Image>().sprite = tabspecSprites[1];
                bag2tabspec.GetComponent<Image>().sprite = tabspecSprites[0];
                bag1.effectColor = yellow;
                bag2.effectColor = blue;
                PlayerPrefs.SetInt("bagIndex", 0);
            }

            if (bagTapIndex == 1)
            {
                bag1tabspec.GetComponent<Image>().sprite = tabspecSprites[0];
                bag2tabspec.GetComponent<Image>().sprite = tabspecSprites[1];
                bag1.effectColor = blue;
                bag2.effectColor = yellow;
                PlayerPrefs.SetInt("bagIndex", 1);
            }
        }

        public override void OnEnter(BaseContext context)
        {
            // Restores the saved tab, copies the profile's team into the Team keys, then draws the
            // preview, the slots and the hint finger.
            base.OnEnter(context);
            goldPanel.tip.DestroyAll();
            gameObject.SetActive(true);
            // On the first entry ever, no tab has been saved, so tab 0 is chosen and stored.
            if (!PlayerPrefs.HasKey("bagIndex"))
            {
                PlayerPrefs.SetInt("bagIndex", 0);
                bagTapIndex = 0;
            }
            else
            {
                bagTapIndex = PlayerPrefs.GetInt("bagIndex");
            }

            SwitchTabspecImage();
            string[] currentPlayerTeam = StrategyGameData.Instance.profile.CurrentPlayerTeam;
            // A team array shorter than four entries is treated as an empty team. For example, a
            // two-entry array becomes four "-1" values and no Team key is written.
            if (currentPlayerTeam.Length < 4)
            {
                currentPlayerTeam = new[] {"-1", "-1", "-1", "-1"};
            }

            // Only entries other than "-1" are written. A "-1" entry leaves any existing Team key
            // as it is instead of deleting it.
            if (!currentPlayerTeam[0].Equals("-1")) PlayerPrefs.SetString("Team_1", currentPlayerTeam[0]);
            if (!currentPlayerTeam[1].Equals("-1")) PlayerPrefs.SetString("Team_2", currentPlayerTeam[1]);
            if (!currentPlayerTeam[2].Equals("-1")) PlayerPrefs.SetString("Team_3", currentPlayerTeam[2]);
            if (!currentPlayerTeam[3].Equals("-1")) PlayerPrefs.SetString("Team_4", currentPlayerTeam[3]);
            // The preview appears only when both materials match a recipe. An empty id hides it
            // and shows the price as $0.
            if (GetModelIdByCompoundMaterial().Equals(string.Empty)) ShowCompoundPreview(false, string.Empty);
            else ShowCompoundPreview(true, GetModelIdByCompoundMaterial());
            // Redraw after the Team keys may have changed above.
            SitInTheRightSeat();   
            finger.GetComponent<Animator>().Play("FingerMove");
            AudioManager.Instance.StopMusic();
            AudioManager.Instance.PlayMusic(MusicType.Music_CompoundView);
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            // Deactivating the object fires OnDisable, which unhooks the dialog callbacks.
            gameObject.SetActive(false);
        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
        }

        public override void InitOnce()
        {
            // Child objects are found by fixed paths under this transform, so renaming or moving
            // them in the hierarchy breaks the lookups here.
            itemCache = transform.Find("ItemCache");
            craftBook = transform.Find("CraftBook").GetComponent<Button>();
            buyGold = transform.Find("GoldPanel/Buy").GetComponent<Button>();
            quit = transform.Find("Returnmain").GetComponent<Button>();
            bag1tabspec = transform.Find("BagPanel/Bag1Tabspec").GetComponent<Button>();
            bag2tabspec = transform.Find("BagPanel/Bag2Tabspec").GetComponent<Button>();
            sellBright = transform.Find("Sale/Image").gameObject;
            detailPanel = transform.Find("DetailPanel").GetComponent<DetailPanel>();
            goldPanel = transform.Find("GoldPanel").GetComponent<GoldPanel>();
            skeletonGraphic = transform.Find("CompoundPanel/CompoundMachine").GetComponent<SkeletonGraphic>();
            preview = transform.Find("CompoundPanel/Preview").GetComponent<Image>();
            cost = transform.Find("CompoundPanel/Price").GetComponent<Text>();
            blackMask = transform.Find("CompoundPanel/BlackMask").gameObject;
            remix = transform.Find("CompoundPanel/Remix").GetComponent<Button>();
            screenMask = transform.Find("ScreenMask").gameObject;
            sale = transform.Find("Sale");
            ShopPanel = transform.Find("ShopPanel").gameObject;
            TeamPanel = transform.Find("TeamPanel").gameObject;
            CompoundPanel = transform.Find("CompoundPanel").gameObject;
            finger = transform.Find("CompoundPanel/Finger").gameObject;
            tip = transform.Find("CompoundPanel/Tip").GetComponent<Text>();
            bag1 = transform.Find("BagPanel/Bag1Tabspec/Text").GetComponent<Outline>();
            bag2 = transform.Find("BagPanel/Bag2Tabspec/Text").GetComponent<Outline>();
            noRecipeMark = transform.Find("CompoundPanel/x").gameObject;
            // Narrower screens shrink every child except the first and the last. An aspect between
            // 1.45 and 1.61, such as 16:10 at 1.6, scales them by 0.85 and moves Sale 20 units
            // left. An aspect of 1.45 or below, such as 4:3 at about 1.33, uses 0.78 and 40 units.
            // Wider screens, such as 16:9 at about 1.78, stay unchanged.
            if (Camera.main.aspect < 1.61 && Camera.main.aspect > 1.45)
            {
                // The loop starts at 1 and stops before childCount - 1, so child 0 and the last
                // child keep their scale.
                for (int i = 1; i < transform.childCount - 1; i++)
                {                    
                    transform.GetChild(i).localScale = Vector3.one * 0.85f;
                }

                sale.localPosition = new Vector3(sale.localPosition.x - 20f, sale.localPosition.y,
                    sale.localPosition.z);
            }

            if (Camera.main.aspect <= 1.45)
            {
                for (int i = 1; i < transform.childCount - 1; i++)
                {
                    transform.GetChild(i).localScale = Vector3.one * 0.78f;
                }

                sale.localPosition = new Vector3(sale.localPosition.x - 40f, sale.localPosition.y,
                    sale.localPosition.z);
            }

            goldPanel.Init();
            // The screen mask starts hidden and is only shown by StartCompound.
            screenMask.SetActive(false);
            // Must be assigned before the recipe lookups just below, because they iterate this
            // list.
            composeList = StrategyGameData.Instance.characterComposeDataList;
            // The finger is shown only when a combine could start right now. Both materials must
            // match a recipe, some slot must be free and the gold must cover the price. The
            // short-circuit order means the price lookup only runs once a recipe exists.
            if (!GetModelIdByCompoundMaterial().Equals(string.Empty) &&
                CheckCurrentBagIsFull() != 0 &&
                StrategyGameData.Instance.profile.Gold >= GetGoldNeedByCompoundMaterial())
            {
                finger.GetComponent<Image>().enabled = true;
            }
            else
            {
                finger.GetComponent<Image>().enabled = false;
            }
            // Tutorial layering runs only when a GuideManager exists and the guide key is 0, which
            // is also what GetInt returns when the key is missing.
            if (GuideManager.Instance != null)
            {
                if (PlayerPrefs.GetInt("guide") == 0)
                {
                    //第三步
                    if (PlayerPrefs.GetInt("guidestep") == 3)
                    {
                        //添加UI层级
                        CompoundPanel.AddComponent<Canvas>().overrideSorting = true;
                        // Each lifted object gets its own Canvas that sorts on the popup_ui layer,
                        // independent of its parent canvas, plus a GraphicRaycaster so it still
                        // receives clicks. The item cache also gets sortingOrder 1, so its icons
                        // sort above the panels on the same layer.
                        CompoundPanel.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        CompoundPanel.AddComponent<GraphicRaycaster>();
                        TeamPanel.AddComponent<Canvas>().overrideSorting = true;
                        TeamPanel.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        TeamPanel.AddComponent<GraphicRaycaster>();
                        itemCache.gameObject.AddComponent<Canvas>().overrideSorting = true;
                        itemCache.gameObject.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        itemCache.gameObject.GetComponent<Canvas>().sortingOrder = 1;
                        itemCache.gameObject.AddComponent<GraphicRaycaster>();

                        // At step 3, a material already in either compound slot ends the drag
                        // hint: uicompound12 is set to 1 and the guide fingers are hidden.
                        // Otherwise the finger loop toward the two material slots starts.
                        if (PlayerPrefs.HasKey("Compound_1") || PlayerPrefs.HasKey("Compound_2") ||
                            PlayerPrefs.HasKey("Compound_1") && PlayerPrefs.HasKey("Compound_2"))
                        {
                            PlayerPrefs.SetInt("uicompound12", 1);
                            GuideManager.Instance.libviewlib1.SetActive(false);
                            GuideManager.Instance.lib1Obj.SetActive(false);
                            GuideManager.Instance.lib2Obj.SetActive(false);
                        }
                        else
                        {
                            //合成第一个怪手指移动
                            lib1Obj = GuideManager.Instance.lib1Obj;
                            lib2Obj = GuideManager.Instance.lib2Obj;
                            // Positions are captured before the loop starts, so every cycle of
                            // CompoundFingerAni returns the fingers to where they began.
                            lib1ObjPos = lib1Obj.transform.position;
                            lib2ObjPos = lib2Obj.transform.position;
                            CompoundFingerAni();
                        }
                    }

                    //第四步    打开图鉴
                    else if (PlayerPrefs.GetInt("guidestep") == 4)
                    {
                        // Step 4 hides the guide's home-scene object, calls the guide's
                        // OnLibClick2, and lifts only the craft book button.
                        GuideManager.Instance.homeScene_lib.SetActive(false);
                        GuideManager.Instance.OnLibClick2();
                        //添加UI层级
                        craftBook.gameObject.AddComponent<Canvas>().overrideSorting = true;
                        craftBook.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        craftBook.gameObject.AddComponent<GraphicRaycaster>();
                    }

                    //第五步   关闭合成界面
                    else if (PlayerPrefs.GetInt("guidestep") == 5)
                    {
                        // Step 5 lifts the quit button together with the team panel and the item
                        // cache.
                        GuideManager.Instance.OnLibClick5();
                        //添加UI层级
                        quit.gameObject.AddComponent<Canvas>().overrideSorting = true;
                        quit.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        quit.gameObject.AddComponent<GraphicRaycaster>();
                        TeamPanel.AddComponent<Canvas>().overrideSorting = true;
                        TeamPanel.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        TeamPanel.AddComponent<GraphicRaycaster>();
                        itemCache.gameObject.AddComponent<Canvas>().overrideSorting = true;
                        itemCache.gameObject.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        itemCache.gameObject.GetComponent<Canvas>().sortingOrder = 1;
                        itemCache.gameObject.AddComponent<GraphicRaycaster>();
                    }

                    else if (PlayerPrefs.GetInt("guidestep") == 6)
                    {
                        //添加UI层级
                        CompoundPanel.AddComponent<Canvas>().overrideSorting = true;
                        // Step 6 lifts the same three objects as step 3 but starts no finger
                        // animation.
                        CompoundPanel.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        CompoundPanel.AddComponent<GraphicRaycaster>();
                        TeamPanel.AddComponent<Canvas>().overrideSorting = true;
                        TeamPanel.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        TeamPanel.AddComponent<GraphicRaycaster>();
                        itemCache.gameObject.AddComponent<Canvas>().overrideSorting = true;
                        itemCache.gameObject.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                        itemCache.gameObject.GetComponent<Canvas>().sortingOrder = 1;
                        itemCache.gameObject.AddComponent<GraphicRaycaster>();
                    }
                    else
                    {
                    // Any other step value, including 0 when the key is missing, shows the skip
                    // button and lifts the shop panel, team panel and item cache. It also starts
                    // the finger loop toward team slots 1 and 2.
                    GuideManager.Instance.skipGuide.gameObject.SetActive(true);
                    //添加UI层级
                    ShopPanel.AddComponent<Canvas>().overrideSorting = true;
                    ShopPanel.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                    ShopPanel.AddComponent<GraphicRaycaster>();
                    libviewlib1 = GuideManager.Instance.libviewlib1;
                    libviewlib2 = GuideManager.Instance.libviewlib2;
                    libviewlib1Pos = libviewlib1.transform.position;
                    libviewlib2Pos = libviewlib2.transform.position;
                    CombatFingerAni();

                    TeamPanel.AddComponent<Canvas>().overrideSorting = true;
                    TeamPanel.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                    TeamPanel.AddComponent<GraphicRaycaster>();
                    itemCache.gameObject.AddComponent<Canvas>().overrideSorting = true;
                    itemCache.gameObject.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                    itemCache.gameObject.GetComponent<Canvas>().sortingOrder = 1;
                    itemCache.gameObject.AddComponent<GraphicRaycaster>();
                    }
                }
            }


            // Sets the no-recipe mark for the current materials before any listener is wired.
            CheckCompound();
            // Every Spine event of the machine's animations goes to ActionListener for the life of
            // this view.
            skeletonGraphic.AnimationState.Event += ActionListener;
            craftBook.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // The craft book is pushed first. At guide step 4 the tutorial overlay is then
                // destroyed, since that step only asks for this click.
                Singleton<ContextManager>.Instance.Push(new CraftBookContext());
                if (GuideManager.Instance != null)
                {
                    if (PlayerPrefs.GetInt("guidestep") == 4)
                    {
                        GuideManager.Instance.DestroyGuideCanvas();
                    }
                }
            });
            bag1tabspec.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // The tab buttons set bagTapIndex, update the tab look and redraw, so the six bag
                // anchors now show the other tab's keys.
                bagTapIndex = 0;
                SwitchTabspecImage();
                SitInTheRightSeat();
            });
            bag2tabspec.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                bagTapIndex = 1;
                SwitchTabspecImage();
                SitInTheRightSeat();
            });
            buyGold.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                Singleton<ContextManager>.Instance.Push(new BuyCoinContext());
            });
            quit.onClick.AddListener(() =>
            {
                // Leaving requires at least one team member. If any Team key exists, the team is
                // saved to the profile, the home music starts and the view's context is popped.
                // Otherwise a warning dialog opens whose button only pops that dialog.
                detailPanel.Clear();
                if (GuideManager.Instance != null)
                {
                    // With a guide present, the home menu's tutorial layers are removed and the
                    // guide's OnCompoundReturn is called, whether or not the exit then succeeds.
                    HomeSceneMainMenuView.Instance.DestroySortLayer();
                    GuideManager.Instance.OnCompoundReturn();
                }

                if (PlayerPrefs.HasKey("Team_1") || PlayerPrefs.HasKey("Team_2") || PlayerPrefs.HasKey("Team_3") ||
                    PlayerPrefs.HasKey("Team_4"))
                {
                    SaveCurrentPlayerTeam();
                    AudioManager.Instance.StopMusic();
                    AudioManager.Instance.PlayMusic(MusicType.Music_HomeScene);
                    Singleton<ContextManager>.Instance.Pop();
                }
                else
                {
                    AudioManager.Instance.PlayTone(ToneType.UI_Warning);
                    Singleton<ContextManager>.Instance.Push(new UiCommonViewContext("98",
                        () => { Singleton<ContextManager>.Instance.Pop(); }, UiLayoutType.normal_oneBtn));
                }
            });
            remix.onClick.AddListener(() =>
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Click);
                // These are the same three conditions as the finger check in InitOnce, split into
                // two steps so a lack of gold can open the buy dialog.
                if (!GetModelIdByCompoundMaterial().Equals(string.Empty) && CheckCurrentBagIsFull() != 0)
                {
                    if (StrategyGameData.Instance.profile.Gold >= GetGoldNeedByCompoundMaterial())
                    {
                        if (GuideManager.Instance != null)
                        {
                            // At guide step 3 the tutorial moves on to the craft book. It is
                            // lifted, and the canvases added for step 3 stop overriding sorting.
                            // These GetComponent<Canvas> calls need the step-3 canvases from
                            // InitOnce to exist.
                            if (PlayerPrefs.GetInt("guidestep") == 3)
                            {
                                GuideManager.Instance.OnLibClick2();
                                craftBook.gameObject.AddComponent<Canvas>().overrideSorting = true;
                                craftBook.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                                craftBook.gameObject.AddComponent<GraphicRaycaster>();
                                CompoundPanel.GetComponent<Canvas>().overrideSorting = false;
                                TeamPanel.GetComponent<Canvas>().overrideSorting = false;
                                itemCache.GetComponent<Canvas>().overrideSorting = false;
                            }
                        }

                        // A sure recipe (rate 1) combines at once with goldCost -1. A lower rate,
                        // such as 0.5, pushes the probability dialog with the result id and rate
                        // instead of starting the animation.
                        if (GetSuccessRateByCompoundMaterial() < 1f)
                        {
                            Singleton<ContextManager>.Instance.Push(new CompoundProbabilityContext(
                                GetModelIdByCompoundMaterial(), GetSuccessRateByCompoundMaterial()));
                        }
                        else
                        {
                            StartCompound(true, -1);
                        }
                    }
                    else
                    {
                        AudioManager.Instance.PlayTone(ToneType.UI_Warning);
                        // Gold is short: a warning tone plays and a two-button dialog opens. The
                        // delegates passed in hold whatever handlers are subscribed at this
                        // moment, which OnEnable provides.
                        Singleton<ContextManager>.Instance.Push(new UiCommonViewContext("51", confirmEvent,
                            cancelEvent, UiLayoutType.normal_twoBtn));
                    }
                }
            });

            // Initial draw: slots come from PlayerPrefs and both shop icons start transparent
            // until a spawn area is pressed. All highlights are turned off, and the rate text
            // fills in one frame later.
            SitInTheRightSeat();
            InstantiateShopItem(0);
            InstantiateShopItem(1);
            HideColor(0);
            HideColor(1);
            RefreshLight(false, BelongTo.NONE, -1);
            StartCoroutine("ShowRate");
        }

        public void SaveCurrentPlayerTeam()
        {
            // Inverse of the copy in OnEnter: builds a four-entry array from Team_1..Team_4, using
            // "-1" for each missing key. For example, with only Team_2 set to "7" the profile team
            // becomes {"-1", "7", "-1", "-1"}.
            string[] currentPlayerTeam = new string[4];
            if (PlayerPrefs.HasKey("Team_1"))
            {
                currentPlayerTeam[0] = PlayerPrefs.GetString("Team_1");
            }
            else
            {
                currentPlayerTeam[0] = "-1";
            }

            if (PlayerPrefs.HasKey("Team_2"))
            {
                currentPlayerTeam[1] = PlayerPrefs.GetString("Team_2");
            }
            else
            {
                currentPlayerTeam[1] = "-1";
            }

            if (PlayerPrefs.HasKey("Team_3"))
            {
                currentPlayerTeam[2] = PlayerPrefs.GetString("Team_3");
            }
            else
            {
                currentPlayerTeam[2] = "-1";
            }

            if (PlayerPrefs.HasKey("Team_4"))
            {
                currentPlayerTeam[3] = PlayerPrefs.GetString("Team_4");
            }
            else
            {
                currentPlayerTeam[3] = "-1";
            }

            StrategyGameData.Instance.profile.CurrentPlayerTeam = currentPlayerTeam;
        }

        public void CheckCompound()
        {
            // The mark shows only when both material slots are filled and their pair matches no
            // recipe. With one or no material it is hidden.
            if (GetModelIdByCompoundMaterial().Equals(string.Empty) && PlayerPrefs.HasKey("Compound_1") &&
                PlayerPrefs.HasKey("Compound_2"))
            {
                noRecipeMark.SetActive(true);
            }
            else
            {
                noRecipeMark.SetActive(false);
            }
        }

        private IEnumerator ShowRate()
        {
            // Waits one frame before reading the materials. It then shows the localized text for
            // key "99" and the rate as a percentage, so 0.5 becomes 50%. The lookup's -1, meaning
            // no recipe, clears the text.
            yield return null;
            float rate = GetSuccessRateByCompoundMaterial();
            if (rate != -1)
            {
                tip.text = LTLocalization.GetText("99") + " " + rate * 100f + "%";
            }
            else
            {
                tip.text = string.Empty;
            }
        }

        #region NoEnoughGoldTips

        private void BuyCoin()
        {
            // Confirm handler of the not-enough-gold dialog: records LastViewEnterType.NoCoin on
            // HomeSceneManager, then pushes the coin shop.
            HomeSceneManager.Instance.lastViewEnterType = LastViewEnterType.NoCoin;
            Singleton<ContextManager>.Instance.Push(new BuyCoinContext());
        }

        private void CancelCallBack()
        {
            // Cancel handler of the same dialog; it pops the top context.
            Singleton<ContextManager>.Instance.Pop();
        }

        #endregion  

        #region CompoundAnimationEvents

        public void StartCompound(bool success, int goldCost)
        {
            // Starts the combine animation and blocks input with the screen mask. The rest happens
            // in ActionListener as the animation fires its events. With goldCost -1 the recipe
            // price is charged later; any other value is only shown on the gold panel.
            screenMask.SetActive(true);
            finger.GetComponent<Image>().enabled = false;
            tip.text = string.Empty;
            this.goldCost = goldCost;
            // Success leaves the materials in place, because the "bianliang" and "feizou" events
            // still read the result id and price from them.
            if (success)
            {
                skeletonGraphic.AnimationState.ClearTracks();
                // ResetAnimation is attached on every start and detaches itself on the first
                // completion, queueing IDLE after the played animation.
                skeletonGraphic.AnimationState.Complete += ResetAnimation;
                skeletonGraphic.AnimationState.AddAnimation(0, "Successful", false, 0f);
                AudioManager.Instance.PlayTone(ToneType.UI_ComposeSuccess);
            }
            else
            {
                // Failure consumes both materials right away: their characters are removed and the
                // keys deleted. The lookups then return empty, and the "shibai" event redraws the
                // empty slots.
                skeletonGraphic.AnimationState.ClearTracks();
                skeletonGraphic.AnimationState.Complete += ResetAnimation;
                skeletonGraphic.AnimationState.AddAnimation(0, "Failure", false, 0f);
                AudioManager.Instance.PlayTone(ToneType.UI_ComposeFail);
                StrategyGameData.Instance.characterDataConfig.RemoveCharacter(PlayerPrefs.GetString("Compound_1"));
                StrategyGameData.Instance.characterDataConfig.RemoveCharacter(PlayerPrefs.GetString("Compound_2"));
                PlayerPrefs.DeleteKey("Compound_1");
                PlayerPrefs.DeleteKey("Compound_2");
            }
        }

        void ResetAnimation(TrackEntry entry)
        {
            // Queues the idle loop after the combine animation, then unsubscribes so later
            // completions do not queue it again.
            skeletonGraphic.AnimationState.AddAnimation(0, "IDLE", false, 0f);
            skeletonGraphic.AnimationState.Complete -= ResetAnimation;
        }

        private void ActionListener(TrackEntry trackEntry, Event e)
        {
            // Handles named events from the Spine animations; any other event name is ignored.
            switch (e.Data.name)
            {
                case "shibai":
                    // End of the failure animation: redraw the slots (the materials are already
                    // gone), lift the screen mask and hide the preview.
                    SitInTheRightSeat();
                    screenMask.SetActive(false);
                    ShowCompoundPreview(false, string.Empty);
                    break;
                case "bianliang":
                    // First success event: hide the preview and show the result at
                    // compoundPoint[2] at 0.9 scale. The materials are still present, so the
                    // lookup here still returns the result id.
                    ShowCompoundPreview(false, string.Empty);
                    string targetModelId = GetModelIdByCompoundMaterial();
                    item = Instantiate(monsterIconPrefab, compoundPoint[2]);
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localRotation = Quaternion.identity;
                    item.transform.localScale = Vector3.one * 0.9f;
                    item.name = "MonsterItem";
                    item.GetComponent<Image>().sprite = Resources.Load<Sprite>(headIconPath + targetModelId);
                    monsterItem = item.GetComponent<MonsterItem>();
                    // The result gets a character id here, and "feizou" later removes that row
                    // and assigns a new one from AddCharacter. Only the second id is written to
                    // PlayerPrefs.
                    monsterItem.id = StrategyGameData.Instance.characterDataConfig.AddCharacter(targetModelId);
                    // Quality frame sprite, indexed by the new character's quality value.
                    monsterItem.transform.GetChild(0).GetComponent<Image>().sprite = MonsterCraftGameData.Instance
                        .UISpriteArray.QualityBoxSpriteArray[StrategyGameData.Instance.characterDataConfig
                            .characterDataDictionary[monsterItem.id].quality];
                    break;
                case "feizou":
                    //扣币
                    if (goldCost == -1)
                    {
                        // Here the panel counts down by the recipe price and the profile loses the
                        // same amount. For example, 500 gold and a 120 price go to 380. This must
                        // run before the Compound keys are deleted below, or the price lookup
                        // would return -1.
                        Instance.goldPanel.Play(StrategyGameData.Instance.profile.Gold,
                            StrategyGameData.Instance.profile.Gold - GetGoldNeedByCompoundMaterial());
                        StrategyGameData.Instance.profile.Gold -= GetGoldNeedByCompoundMaterial();
                    }
                    else
                    {
                        // With an explicit goldCost, only the gold panel animation runs, from the
                        // current gold down by that amount; the profile value is not changed in
                        // this branch.
                        Instance.goldPanel.Play(StrategyGameData.Instance.profile.Gold,
                            StrategyGameData.Instance.profile.Gold - goldCost);
                    }

                    //往队伍或仓库送
                    targetModelId = GetModelIdByCompoundMaterial();
                    // targetModelId was just re-read while both material keys still exist; after
                    // these deletes the lookup would return an empty string.
                    StrategyGameData.Instance.characterDataConfig.RemoveCharacter(PlayerPrefs.GetString("Compound_1"));
                    StrategyGameData.Instance.characterDataConfig.RemoveCharacter(PlayerPrefs.GetString("Compound_2"));
                    PlayerPrefs.DeleteKey("Compound_1");
                    PlayerPrefs.DeleteKey("Compound_2");
                    StrategyGameData.Instance.characterDataConfig.RemoveCharacter(monsterItem.id);
                    monsterItem.id = StrategyGameData.Instance.characterDataConfig.AddCharacter(targetModelId);
                    // Team slots fill first, in order 1 to 4. Each branch starts the flight from
                    // compoundPoint[2], grows the icon to full size and writes the id to that Team
                    // key. WaitSecond then parents the icon to the slot after 0.5 s.
                    if (!PlayerPrefs.HasKey("Team_1"))
                    {
                        slot = teamPoint[0];
                        flying = true;
                        lerpPositionX = compoundPoint[2].position.x;
                        lerpPositionY = compoundPoint[2].position.y;
                        monsterItem.transform.DOScale(1f, 0.5f);
                        PlayerPrefs.SetString("Team_1", monsterItem.id);
                        StartCoroutine("WaitSecond");
                    }
                    else if (!PlayerPrefs.HasKey("Team_2"))
                    {
                        slot = teamPoint[1];
                        flying = true;
                        lerpPositionX = compoundPoint[2].position.x;
                        lerpPositionY = compoundPoint[2].position.y;
                        monsterItem.transform.DOScale(1f, 0.5f);
                        PlayerPrefs.SetString("Team_2", monsterItem.id);
                        StartCoroutine("WaitSecond");
                    }
                    else if (!PlayerPrefs.HasKey("Team_3"))
                    {
                        slot = teamPoint[2];
                        flying = true;
                        lerpPositionX = compoundPoint[2].position.x;
                        lerpPositionY = compoundPoint[2].position.y;
                        monsterItem.transform.DOScale(1f, 0.5f);
                        PlayerPrefs.SetString("Team_3", monsterItem.id);
                        StartCoroutine("WaitSecond");
                    }
                    else if (!PlayerPrefs.HasKey("Team_4"))
                    {
                        slot = teamPoint[3];
                        flying = true;
                        lerpPositionX = compoundPoint[2].position.x;
                        lerpPositionY = compoundPoint[2].position.y;
                        monsterItem.transform.DOScale(1f, 0.5f);
                        PlayerPrefs.SetString("Team_4", monsterItem.id);
                        StartCoroutine("WaitSecond");
                    }
                    else
                    {
                        // All four team slots are full here. CheckCurrentBagIsFull returns 2 when
                        // only tab 1 has space and 1 when tab 0 has space. With both tabs full it
                        // returns 0, and neither block places the result.
                        if (CheckCurrentBagIsFull() == 2)
                        {
                            // Tab 1 is on screen: the icon flies straight to the first free
                            // anchor.
                            if (bagTapIndex == 1)
                            {
                                slot = CheckNearestEmptySlot(1);
                                flying = true;
                                lerpPositionX = compoundPoint[2].position.x;
                                lerpPositionY = compoundPoint[2].position.y;
                                monsterItem.transform.DOScale(1f, 0.5f);
                                // The chosen anchor is matched back to its key. With the team
                                // full, CheckNearestEmptySlot(1) returns one of the bagPoint
                                // anchors, which stand for Bag_7..Bag_12.
                                if (slot.Equals(bagPoint[0]))
                                {
                                    PlayerPrefs.SetString("Bag_7", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[1]))
                                {
                                    PlayerPrefs.SetString("Bag_8", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[2]))
                                {
                                    PlayerPrefs.SetString("Bag_9", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[3]))
                                {
                                    PlayerPrefs.SetString("Bag_10", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[4]))
                                {
                                    PlayerPrefs.SetString("Bag_11", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[5]))
                                {
                                    PlayerPrefs.SetString("Bag_12", monsterItem.id);
                                }
                                else if (slot.Equals(compoundPoint[0]))
                                {
                                    PlayerPrefs.SetString("Compound_0", monsterItem.id);
                                }
                                else if (slot.Equals(compoundPoint[1]))
                                {
                                    PlayerPrefs.SetString("Compound_1", monsterItem.id);
                                }
                                else if (slot.Equals(teamPoint[0]))
                                {
                                    PlayerPrefs.SetString("Team_1", monsterItem.id);
                                }
                                else if (slot.Equals(teamPoint[1]))
                                {
                                    PlayerPrefs.SetString("Team_2", monsterItem.id);
                                }
                                else if (slot.Equals(teamPoint[2]))
                                {
                                    PlayerPrefs.SetString("Team_3", monsterItem.id);
                                }
                                else if (slot.Equals(teamPoint[3]))
                                {
                                    PlayerPrefs.SetString("Team_4", monsterItem.id);
                                }

                                StartCoroutine("WaitSecond");
                            }

                            if (bagTapIndex == 0)
                            {
                                // Tab 0 is on screen but the result belongs to tab 1. The icon
                                // flies to the tab 1 button and shrinks to zero, and the key is
                                // written for the real slot. WaitSecondTabspec then parents the
                                // icon there, hidden.
                                slot = bagTabspecPoint[1];
                                Transform realSlot = CheckNearestEmptySlot(1);
                                flying = true;
                                lerpPositionX = compoundPoint[2].position.x;
                                lerpPositionY = compoundPoint[2].position.y;
                                monsterItem.transform.DOScale(0f, 0.5f);
                                if (realSlot.Equals(bagPoint[0]))
                                {
                                    PlayerPrefs.SetString("Bag_7", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[1]))
                                {
                                    PlayerPrefs.SetString("Bag_8", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[2]))
                                {
                                    PlayerPrefs.SetString("Bag_9", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[3]))
                                {
                                    PlayerPrefs.SetString("Bag_10", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[4]))
                                {
                                    PlayerPrefs.SetString("Bag_11", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[5]))
                                {
                                    PlayerPrefs.SetString("Bag_12", monsterItem.id);
                                }
                                else if (realSlot.Equals(compoundPoint[0]))
                                {
                                    PlayerPrefs.SetString("Compound_0", monsterItem.id);
                                }
                                else if (realSlot.Equals(compoundPoint[1]))
                                {
                                    PlayerPrefs.SetString("Compound_1", monsterItem.id);
                                }
                                else if (realSlot.Equals(teamPoint[0]))
                                {
                                    PlayerPrefs.SetString("Team_1", monsterItem.id);
                                }
                                else if (realSlot.Equals(teamPoint[1]))
                                {
                                    PlayerPrefs.SetString("Team_2", monsterItem.id);
                                }
                                else if (realSlot.Equals(teamPoint[2]))
                                {
                                    PlayerPrefs.SetString("Team_3", monsterItem.id);
                                }
                                else if (realSlot.Equals(teamPoint[3]))
                                {
                                    PlayerPrefs.SetString("Team_4", monsterItem.id);
                                }

                                // The real slot is passed along because slot only holds the tab
                                // button point for this flight.
                                StartCoroutine("WaitSecondTabspec", realSlot);
                            }
                        }

                        if (CheckCurrentBagIsFull() == 1)
                        {
                            // Tab 0 has room; this mirrors the block above using keys
                            // Bag_1..Bag_6. The icon flies directly when tab 0 is shown, or to the
                            // tab 0 button when tab 1 is shown.
                            if (bagTapIndex == 0)
                            {
                                slot = CheckNearestEmptySlot(0);
                                flying = true;
                                lerpPositionX = compoundPoint[2].position.x;
                                lerpPositionY = compoundPoint[2].position.y;
                                monsterItem.transform.DOScale(1f, 0.5f);
                                if (slot.Equals(bagPoint[0]))
                                {
                                    PlayerPrefs.SetString("Bag_1", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[1]))
                                {
                                    PlayerPrefs.SetString("Bag_2", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[2]))
                                {
                                    PlayerPrefs.SetString("Bag_3", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[3]))
                                {
                                    PlayerPrefs.SetString("Bag_4", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[4]))
                                {
                                    PlayerPrefs.SetString("Bag_5", monsterItem.id);
                                }
                                else if (slot.Equals(bagPoint[5]))
                                {
                                    PlayerPrefs.SetString("Bag_6", monsterItem.id);
                                }
                                else if (slot.Equals(compoundPoint[0]))
                                {
                                    PlayerPrefs.SetString("Compound_0", monsterItem.id);
                                }
                                else if (slot.Equals(compoundPoint[1]))
                                {
                                    PlayerPrefs.SetString("Compound_1", monsterItem.id);
                                }
                                else if (slot.Equals(teamPoint[0]))
                                {
                                    PlayerPrefs.SetString("Team_1", monsterItem.id);
                                }
                                else if (slot.Equals(teamPoint[1]))
                                {
                                    PlayerPrefs.SetString("Team_2", monsterItem.id);
                                }
                                else if (slot.Equals(teamPoint[2]))
                                {
                                    PlayerPrefs.SetString("Team_3", monsterItem.id);
                                }
                                else if (slot.Equals(teamPoint[3]))
                                {
                                    PlayerPrefs.SetString("Team_4", monsterItem.id);
                                }

                                StartCoroutine("WaitSecond");
                            }

                            if (bagTapIndex == 1)
                            {
                                slot = bagTabspecPoint[0];
                                Transform realSlot = CheckNearestEmptySlot(0);
                                flying = true;
                                lerpPositionX = compoundPoint[2].position.x;
                                lerpPositionY = compoundPoint[2].position.y;
                                monsterItem.transform.DOScale(0f, 0.5f);
                                if (realSlot.Equals(bagPoint[0]))
                                {
                                    PlayerPrefs.SetString("Bag_1", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[1]))
                                {
                                    PlayerPrefs.SetString("Bag_2", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[2]))
                                {
                                    PlayerPrefs.SetString("Bag_3", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[3]))
                                {
                                    PlayerPrefs.SetString("Bag_4", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[4]))
                                {
                                    PlayerPrefs.SetString("Bag_5", monsterItem.id);
                                }
                                else if (realSlot.Equals(bagPoint[5]))
                                {
                                    PlayerPrefs.SetString("Bag_6", monsterItem.id);
                                }
                                else if (realSlot.Equals(compoundPoint[0]))
                                {
                                    PlayerPrefs.SetString("Compound_0", monsterItem.id);
                                }
                                else if (realSlot.Equals(compoundPoint[1]))
                                {
                                    PlayerPrefs.SetString("Compound_1", monsterItem.id);
                                }
                                else if (realSlot.Equals(teamPoint[0]))
                                {
                                    PlayerPrefs.SetString("Team_1", monsterItem.id);
                                }
                                else if (realSlot.Equals(teamPoint[1]))
                                {
                                    PlayerPrefs.SetString("Team_2", monsterItem.id);
                                }
                                else if (realSlot.Equals(teamPoint[2]))
                                {
                                    PlayerPrefs.SetString("Team_3", monsterItem.id);
                                }
                                else if (realSlot.Equals(teamPoint[3]))
                                {
                                    PlayerPrefs.SetString("Team_4", monsterItem.id);
                                }

                                StartCoroutine("WaitSecondTabspec", realSlot);
                            }
                        }
                    }

                    break;
            }
        }

        private IEnumerator WaitSecond()
        {
            // Writes guidestep 4 as soon as it starts, whatever step was stored. It then lets the
            // 0.5 s flight and scale tween run, parents the icon to its slot with a neutral
            // transform, redraws from PlayerPrefs and lifts the screen mask.
            PlayerPrefs.SetInt("guidestep", 4);
            yield return new WaitForSeconds(0.5f);
            monsterItem.selfTransform = slot;
            monsterItem.transform.SetParent(slot);
            monsterItem.transform.localPosition = Vector3.zero;
            monsterItem.transform.localRotation = Quaternion.identity;
            monsterItem.transform.localScale = Vector3.one;
            SitInTheRightSeat();
            screenMask.SetActive(false);
        }

        private IEnumerator WaitSecondTabspec(Transform yinggaifeidaodeTransform)
        {
            // Same ending for a result sent to the hidden tab, except the icon is deactivated
            // because its slot is not on screen. The redraw right after destroys the anchors'
            // children anyway and draws the visible tab from the keys.
            yield return new WaitForSeconds(0.5f);
            monsterItem.selfTransform = yinggaifeidaodeTransform;
            monsterItem.transform.SetParent(yinggaifeidaodeTransform);
            monsterItem.transform.localPosition = Vector3.zero;
            monsterItem.transform.localRotation = Quaternion.identity;
            monsterItem.transform.localScale = Vector3.one;
            monsterItem.gameObject.SetActive(false);
            SitInTheRightSeat();
            screenMask.SetActive(false);
        }

        #endregion

        public void InstantiateShopItem(int shopIndex)
        {
            // Builds the permanent shop icon for shop index 0 or 1 from the character model keyed
            // "100" plus the index, so index 0 reads "100" and index 1 reads "101". It is flagged
            // as a shop monster so SitInTheRightSeat keeps it, and any index other than 0 is
            // stored as the second item.
            GameObject item = Instantiate(monsterIconPrefab, shopPoint[shopIndex]);
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
            item.name = "MonsterItem";
            item.GetComponent<Image>().sprite =
                Resources.Load<Sprite>(headIconPath + StrategyGameData.Instance.characterDataConfig
                                           .characterDataModelDictionary[string.Empty + (100 + shopIndex)].modelId);
            MonsterItem monsterItem = item.GetComponent<MonsterItem>();
            monsterItem.selfTransform = shopPoint[shopIndex];
            monsterItem.isShopMoster = true;
            monsterItem.inShopIndex = shopIndex;
            item.transform.GetChild(0).GetComponent<Image>().sprite =
                MonsterCraftGameData.Instance.UISpriteArray.QualityBoxSpriteArray[
                    StrategyGameData.Instance.characterDataConfig.characterDataModelDictionary[string.Empty +
                        (100 + shopIndex)].quality];
            if (shopIndex == 0)
            {
                shopItem1 = item;
            }
            else
            {
                shopItem2 = item;
            }
        }

        public void HideColor(int shopIndex)
        {
            // Makes a shop icon and its quality frame fully transparent. Index 0 picks the first
            // item and any other index the second.
            if (shopIndex == 0)
            {
                shopItem1.GetComponent<Image>().color = Color.clear;
                shopItem1.transform.GetChild(0).GetComponent<Image>().color = Color.clear;
            }
            else
            {
                shopItem2.GetComponent<Image>().color = Color.clear;
                shopItem2.transform.GetChild(0).GetComponent<Image>().color = Color.clear;
            }
        }

        public void RecoveColor(int shopIndex)
        {
            // Restores the white tint that HideColor removed, with the same index rule.
            if (shopIndex == 0)
            {
                shopItem1.GetComponent<Image>().color = Color.white;
                shopItem1.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            }
            else
            {
                shopItem2.GetComponent<Image>().color = Color.white;
                shopItem2.transform.GetChild(0).GetComponent<Image>().color = Color.white;
            }
        }

        private void Update()
        {
            // Holding the button while the EventSystem's selected object is BornArea1 or BornArea2
            // reveals the matching shop icon. borning stops the check repeating until release.
            if (Input.GetMouseButton(0) && !borning && EventSystem.current.currentSelectedGameObject != null)
            {
                if (EventSystem.current.currentSelectedGameObject.name.Equals("BornArea1"))
                {
                    borning = true;
                    RecoveColor(0);
                }

                if (EventSystem.current.currentSelectedGameObject.name.Equals("BornArea2"))
                {
                    borning = true;
                    RecoveColor(1);
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                borning = false;
            }

            // With all four Team keys set and a guide present, CombatSlot4 is called on every
            // frame.
            if (PlayerPrefs.HasKey("Team_1") && PlayerPrefs.HasKey("Team_2") && PlayerPrefs.HasKey("Team_3") &&
                PlayerPrefs.HasKey("Team_4") && GuideManager.Instance != null)
            {
                GuideManager.Instance.CombatSlot4();
                //第三步
                if (PlayerPrefs.GetInt("guidestep") == 3)
                {
                    // At step 3, while initOnce is true, the rest of Update, including the flight
                    // step, is skipped for this frame.
                    if (initOnce)
                    {
                        return;
                    }
                }
                else
                {
                    //第五步，关闭合成界面
                    if (isOnce)
                    {
                        // Outside step 3 this runs once per view instance. It lifts the quit
                        // button unless step 5 already did so in InitOnce, then stores step 5.
                        if (PlayerPrefs.GetInt("guidestep") != 5)
                        {
                            //添加UI层级
                            quit.gameObject.AddComponent<Canvas>().overrideSorting = true;
                            quit.GetComponent<Canvas>().sortingLayerName = "popup_ui";
                            quit.gameObject.AddComponent<GraphicRaycaster>();
                        }

                        PlayerPrefs.SetInt("guidestep", 5);
                        isOnce = false;
                    }
                }
            }

            if (flying)
            {
                // Each frame covers 20% of the remaining distance. From 1 unit away in X, 0.8^16
                // is about 0.028, so the snap below happens after about 16 frames. Only X is
                // tested, Y snaps along with it, and Z is forced to 0.
                lerpPositionX = Mathf.Lerp(lerpPositionX, slot.position.x, 0.2f);
                lerpPositionY = Mathf.Lerp(lerpPositionY, slot.position.y, 0.2f);
                monsterItem.transform.position = new Vector3(lerpPositionX, lerpPositionY, 0f);

                if (Mathf.Abs(lerpPositionX - slot.position.x) < 0.03f)
                {
                    flying = false;
                    monsterItem.transform.position = slot.position;
                }
            }
        }

        public void SitInTheRightSeat()
        {
            // Redraws every slot from PlayerPrefs: it destroys the drawn icons, then builds one
            // for each non-empty key of the visible tab, the materials and the team. Every stored
            // id must exist in characterDataDictionary, because its model and quality are read
            // from there.
            GameObject item;
            // Fixed layout used by the loops below: 0-5 are Bag_1..Bag_6, 6-7 the materials, 8-11
            // the team and 12-17 Bag_7..Bag_12. GetString returns an empty string for a missing
            // key, which marks an empty slot.
            string[] prefsArray =
            {
                PlayerPrefs.GetString("Bag_1"), PlayerPrefs.GetString("Bag_2"), PlayerPrefs.GetString("Bag_3"),
                PlayerPrefs.GetString("Bag_4"),
                PlayerPrefs.GetString("Bag_5"), PlayerPrefs.GetString("Bag_6"), PlayerPrefs.GetString("Compound_1"),
                PlayerPrefs.GetString("Compound_2"),
                PlayerPrefs.GetString("Team_1"), PlayerPrefs.GetString("Team_2"), PlayerPrefs.GetString("Team_3"),
                PlayerPrefs.GetString("Team_4"),
                PlayerPrefs.GetString("Bag_7"), PlayerPrefs.GetString("Bag_8"), PlayerPrefs.GetString("Bag_9"),
                PlayerPrefs.GetString("Bag_10"),
                PlayerPrefs.GetString("Bag_11"), PlayerPrefs.GetString("Bag_12")
            };
            // Shop anchors keep their permanent shop icons; only other MonsterItem children there
            // are destroyed.
            for (int i = 0; i < shopPoint.Count; i++)
            {
                for (int j = 0; j < shopPoint[i].childCount; j++)
                {
                    if (shopPoint[i].GetChild(j).gameObject.name.Equals("MonsterItem") &&
                        !shopPoint[i].GetChild(j).GetComponent<MonsterItem>().isShopMoster)
                    {
                        Destroy(shopPoint[i].GetChild(j).gameObject);
                    }
                }
            }

            // Destroy takes effect at the end of the frame, so childCount stays stable while these
            // loops index the children. compoundPoint includes index 2, so a leftover result icon
            // is cleared as well.
            for (int i = 0; i < bagPoint.Count; i++)
            {
                for (int j = 0; j < bagPoint[i].childCount; j++)
                {
                    Destroy(bagPoint[i].GetChild(j).gameObject);
                }
            }

            for (int i = 0; i < compoundPoint.Count; i++)
            {
                for (int j = 0; j < compoundPoint[i].childCount; j++)
                {
                    Destroy(compoundPoint[i].GetChild(j).gameObject);
                }
            }

            for (int i = 0; i < teamPoint.Count; i++)
            {
                for (int j = 0; j < teamPoint[i].childCount; j++)
                {
                    Destroy(teamPoint[i].GetChild(j).gameObject);
                }
            }

            for (int i = 0; i < itemCache.childCount; i++)
            {
                Destroy(itemCache.GetChild(i).gameObject);
            }

            // Only the visible tab is drawn. Tab 0 uses array slots 0-5, with inBagIndex 0-5.
            if (bagTapIndex == 0)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (!prefsArray[i].Equals(string.Empty))
                    {
                        item = Instantiate(monsterIconPrefab, bagPoint[i]);
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localRotation = Quaternion.identity;
                        item.transform.localScale = Vector3.one;
                        item.name = "MonsterItem";
                        item.GetComponent<Image>().sprite = Resources.Load<Sprite>(headIconPath +
                                                                                   StrategyGameData.Instance
                                                                                       .characterDataConfig
                                                                                       .characterDataDictionary[
                                                                                           prefsArray[i]].modelId);
                        MonsterItem monsterItem = item.GetComponent<MonsterItem>();
                        monsterItem.selfTransform = bagPoint[i];
                        monsterItem.id = prefsArray[i];
                        monsterItem.transform.GetChild(0).GetComponent<Image>().sprite =
                            MonsterCraftGameData.Instance.UISpriteArray.QualityBoxSpriteArray[
                                StrategyGameData.Instance.characterDataConfig
                                    .characterDataDictionary[prefsArray[i]].quality];
                        monsterItem.isBagMonster = true;
                        monsterItem.inBagIndex = i;
                    }
                }
            }

            if (bagTapIndex == 1)
            {
                // Tab 1 places array slots 12-17 on the same six anchors (i - 12) but gives
                // inBagIndex i - 6, which is 6-11. For example, Bag_7 at i = 12 lands on
                // bagPoint[0] with inBagIndex 6, and RefreshLight maps it back with % 6.
                for (int i = 12; i < 18; i++)
                {
                    if (!prefsArray[i].Equals(string.Empty))
                    {
                        item = Instantiate(monsterIconPrefab, bagPoint[i - 12]);
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localRotation = Quaternion.identity;
                        item.transform.localScale = Vector3.one;
                        item.name = "MonsterItem";
                        item.GetComponent<Image>().sprite = Resources.Load<Sprite>(headIconPath +
                                                                                   StrategyGameData.Instance
                                                                                       .characterDataConfig
                                                                                       .characterDataDictionary[
                                                                                           prefsArray[i]].modelId);
                        MonsterItem monsterItem = item.GetComponent<MonsterItem>();
                        monsterItem.selfTransform = bagPoint[i - 12];
                        monsterItem.id = prefsArray[i];
                        monsterItem.transform.GetChild(0).GetComponent<Image>().sprite =
                            MonsterCraftGameData.Instance.UISpriteArray.QualityBoxSpriteArray[
                                StrategyGameData.Instance.characterDataConfig
                                    .characterDataDictionary[prefsArray[i]].quality];
                        monsterItem.isBagMonster = true;
                        monsterItem.inBagIndex = i - 6;
                    }
                }
            }

            // Materials: array slots 6 and 7 go to compoundPoint[0] and [1], with inCompoundIndex
            // 0 and 1.
            for (int i = 6; i < 8; i++)
            {
                if (!prefsArray[i].Equals(string.Empty))
                {
                    item = Instantiate(monsterIconPrefab, compoundPoint[i - 6]);
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localRotation = Quaternion.identity;
                    item.transform.localScale = Vector3.one;
                    item.name = "MonsterItem";
                    item.GetComponent<Image>().sprite = Resources.Load<Sprite>(headIconPath +
                                                                               StrategyGameData.Instance
                                                                                   .characterDataConfig
                                                                                   .characterDataDictionary[
                                                                                       prefsArray[i]].modelId);
                    MonsterItem monsterItem = item.GetComponent<MonsterItem>();
                    monsterItem.selfTransform = compoundPoint[i - 6];
                    monsterItem.id = prefsArray[i];
                    monsterItem.transform.GetChild(0).GetComponent<Image>().sprite =
                        MonsterCraftGameData.Instance.UISpriteArray.QualityBoxSpriteArray[
                            StrategyGameData.Instance.characterDataConfig
                                .characterDataDictionary[prefsArray[i]].quality];
                    monsterItem.isCompoundMonster = true;
                    monsterItem.inCompoundIndex = i - 6;
                }
            }

            // Team: array slots 8-11 go to teamPoint[0..3], with inTeamIndex 0-3.
            for (int i = 8; i < 12; i++)
            {
                if (!prefsArray[i].Equals(string.Empty))
                {
                    item = Instantiate(monsterIconPrefab, teamPoint[i - 8]);
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localRotation = Quaternion.identity;
                    item.transform.localScale = Vector3.one;
                    item.name = "MonsterItem";
                    item.GetComponent<Image>().sprite = Resources.Load<Sprite>(headIconPath +
                                                                               StrategyGameData.Instance
                                                                                   .characterDataConfig
                                                                                   .characterDataDictionary[
                                                                                       prefsArray[i]].modelId);
                    MonsterItem monsterItem = item.GetComponent<MonsterItem>();
                    monsterItem.selfTransform = teamPoint[i - 8];
                    monsterItem.id = prefsArray[i];
                    monsterItem.transform.GetChild(0).GetComponent<Image>().sprite =
                        MonsterCraftGameData.Instance.UISpriteArray.QualityBoxSpriteArray[
                            StrategyGameData.Instance.characterDataConfig
                                .characterDataDictionary[prefsArray[i]].quality];
                    monsterItem.isTeamMoster = true;
                    monsterItem.inTeamIndex = i - 8;
                }
            }
        }

        public string GetModelIdByCompoundMaterial()
        {
            // Finds the recipe for the two current materials, in either order, and returns its
            // result id; the first matching entry wins. It returns an empty string when a material
            // slot is empty or no entry matches.
            if (PlayerPrefs.HasKey("Compound_1") && PlayerPrefs.HasKey("Compound_2"))
            {
                string model1 = StrategyGameData.Instance.characterDataConfig
                    .characterDataDictionary[PlayerPrefs.GetString("Compound_1")].modelId;
                string model2 = StrategyGameData.Instance.characterDataConfig
                    .characterDataDictionary[PlayerPrefs.GetString("Compound_2")].modelId;
                for (int i = 0; i < composeList.Count; i++)
                {
                    // Order does not matter: materials A and B also match an entry that lists B
                    // first.
                    if (composeList[i].characterCompose1.Equals(model1) && composeList[i].characterCompose2.Equals(model2)
                        || composeList[i].characterCompose1.Equals(model2) && composeList[i].characterCompose2.Equals(model1))
                    {
                        return composeList[i].characterId;
                    }
                }
            }

            return string.Empty;
        }

        public float GetSuccessRateByCompoundMaterial()
        {
            // Same lookup, returning the entry's success rate, or -1 when there is no recipe. The
            // Remix handler treats anything below 1 as a chance to fail.
            if (PlayerPrefs.HasKey("Compound_1") && PlayerPrefs.HasKey("Compound_2"))
            {
                string model1 = StrategyGameData.Instance.characterDataConfig
                    .characterDataDictionary[PlayerPrefs.GetString("Compound_1")].modelId;
                string model2 = StrategyGameData.Instance.characterDataConfig
                    .characterDataDictionary[PlayerPrefs.GetString("Compound_2")].modelId;
                for (int i = 0; i < composeList.Count; i++)
                {
                    if (composeList[i].characterCompose1.Equals(model1) &&
                        composeList[i].characterCompose2.Equals(model2)
                        || composeList[i].characterCompose1.Equals(model2) &&
                        composeList[i].characterCompose2.Equals(model1))
                    {
                        return composeList[i].successRate;
                    }
                }
            }

            return -1;
        }

        public int GetGoldNeedByCompoundMaterial()
        {
            // Same lookup, returning the gold price, or -1 without a recipe. The gold checks call
            // it only after a recipe has been confirmed.
            if (PlayerPrefs.HasKey("Compound_1") && PlayerPrefs.HasKey("Compound_2"))
            {
                string model1 = StrategyGameData.Instance.characterDataConfig
                    .characterDataDictionary[PlayerPrefs.GetString("Compound_1")].modelId;
                string model2 = StrategyGameData.Instance.characterDataConfig
                    .characterDataDictionary[PlayerPrefs.GetString("Compound_2")].modelId;
                for (int i = 0; i < composeList.Count; i++)
                {
                    if (composeList[i].characterCompose1.Equals(model1) &&
                        composeList[i].characterCompose2.Equals(model2)
                        || composeList[i].characterCompose1.Equals(model2) &&
                        composeList[i].characterCompose2.Equals(model1))
                    {
                        return composeList[i].gold;
                    }
                }
            }

            return -1;
        }

        public void ShowCompoundPreview(bool can, string modelId)
        {
            // When can is false, it hides the preview and black mask and shows $0. Otherwise it
            // shows the result's icon and takes the price from characterComposeDataList at index
            // int.Parse(modelId) - 100, so result "103" reads entry 3. This needs the list ordered
            // by result id starting at 100.
            if (!can)
            {
                preview.gameObject.SetActive(false);
                cost.text = "$0";
                blackMask.SetActive(false);
            }
            else
            {
                preview.gameObject.SetActive(true);
                cost.text = "$" + StrategyGameData.Instance
                                .characterComposeDataList[int.Parse(modelId) - 100]
                                .gold;
                blackMask.SetActive(true);
                preview.sprite = Resources.Load<Sprite>(headIconPath + modelId);
            }
        }

        public int CheckCurrentBagIsFull()
        {
            // Reports where room is, counting free team slots for both tabs. It returns 0 when
            // neither tab has a free slot, 2 when only tab 1 has one, and 1 when tab 0 has one.
            // Any free team slot therefore gives 1.
            if (CheckNearestEmptySlot(0) == null && CheckNearestEmptySlot(1) == null)
            {
                return 0;
            }

            if (CheckNearestEmptySlot(0) == null)
            {
                return 2;
            }

            return 1;
        }

        public Transform CheckNearestEmptySlot(int tapIndex)
        {
            // Returns the first free anchor for a tab: team slots 1-4 first, then that tab's six
            // bag keys, else null. Both tabs share the bagPoint anchors, so the caller decides
            // which key family to write. For example, with the whole team and Bag_7 filled, tab 1
            // yields bagPoint[1].
            if (tapIndex == 0)
            {
                if (!PlayerPrefs.HasKey("Team_1"))
                {
                    return teamPoint[0];
                }

                if (!PlayerPrefs.HasKey("Team_2"))
                {
                    return teamPoint[1];
                }

                if (!PlayerPrefs.HasKey("Team_3"))
                {
                    return teamPoint[2];
                }

                if (!PlayerPrefs.HasKey("Team_4"))
                {
                    return teamPoint[3];
                }

                if (!PlayerPrefs.HasKey("Bag_1"))
                {
                    return bagPoint[0];
                }

                if (!PlayerPrefs.HasKey("Bag_2"))
                {
                    return bagPoint[1];
                }

                if (!PlayerPrefs.HasKey("Bag_3"))
                {
                    return bagPoint[2];
                }

                if (!PlayerPrefs.HasKey("Bag_4"))
                {
                    return bagPoint[3];
                }

                if (!PlayerPrefs.HasKey("Bag_5"))
                {
                    return bagPoint[4];
                }

                if (!PlayerPrefs.HasKey("Bag_6"))
                {
                    return bagPoint[5];
                }

                return null;
            }

            if (tapIndex == 1)
            {
                if (!PlayerPrefs.HasKey("Team_1"))
                {
                    return teamPoint[0];
                }

                if (!PlayerPrefs.HasKey("Team_2"))
                {
                    return teamPoint[1];
                }

                if (!PlayerPrefs.HasKey("Team_3"))
                {
                    return teamPoint[2];
                }

                if (!PlayerPrefs.HasKey("Team_4"))
                {
                    return teamPoint[3];
                }

                if (!PlayerPrefs.HasKey("Bag_7"))
                {
                    return bagPoint[0];
                }

                if (!PlayerPrefs.HasKey("Bag_8"))
                {
                    return bagPoint[1];
                }

                if (!PlayerPrefs.HasKey("Bag_9"))
                {
                    return bagPoint[2];
                }

                if (!PlayerPrefs.HasKey("Bag_10"))
                {
                    return bagPoint[3];
                }

                if (!PlayerPrefs.HasKey("Bag_11"))
                {
                    return bagPoint[4];
                }

                if (!PlayerPrefs.HasKey("Bag_12"))
                {
                    return bagPoint[5];
                }

                return null;
            }

            // Any tapIndex other than 0 or 1 also returns null.
            return null;
        }

        public void RefreshLight(bool show, BelongTo belongTo, int selfIndex)
        {
            // When show is true, it lights the dragged item's own slot frame through the anchor's
            // parent Image. Every empty slot is highlighted through the anchor's grandparent
            // Image, and the highlight is cleared on filled slots; bag highlights follow the
            // visible tab.
            if (show)
            {
                if (belongTo == BelongTo.BAG)
                {
                    // selfIndex % 6 maps tab 1's bag indices 6-11 back to anchors 0-5; for
                    // example, 8 lights bagPoint[2].
                    bagPoint[selfIndex % 6].parent.GetComponent<Image>().enabled = true;
                }

                if (belongTo == BelongTo.COMBAT_TEAM)
                {
                    // Team and compound indices are used directly, so they must be within the
                    // range of their lists.
                    teamPoint[selfIndex].parent.GetComponent<Image>().enabled = true;
                }

                if (belongTo == BelongTo.COMPOUND_BOX)
                {
                    compoundPoint[selfIndex].parent.GetComponent<Image>().enabled = true;
                }

                // Tab 0 highlights use keys Bag_1..Bag_6 and tab 1 uses Bag_7..Bag_12, both on the
                // same six anchors.
                if (bagTapIndex == 0)
                {
                    if (PlayerPrefs.HasKey("Bag_1"))
                    {
                        bagPoint[0].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[0].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_2"))
                    {
                        bagPoint[1].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[1].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_3"))
                    {
                        bagPoint[2].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[2].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_4"))
                    {
                        bagPoint[3].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[3].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_5"))
                    {
                        bagPoint[4].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[4].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_6"))
                    {
                        bagPoint[5].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[5].parent.parent.GetComponent<Image>().enabled = true;
                    }
                }

                if (bagTapIndex == 1)
                {
                    if (PlayerPrefs.HasKey("Bag_7"))
                    {
                        bagPoint[0].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[0].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_8"))
                    {
                        bagPoint[1].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[1].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_9"))
                    {
                        bagPoint[2].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[2].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_10"))
                    {
                        bagPoint[3].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[3].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_11"))
                    {
                        bagPoint[4].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[4].parent.parent.GetComponent<Image>().enabled = true;
                    }

                    if (PlayerPrefs.HasKey("Bag_12"))
                    {
                        bagPoint[5].parent.parent.GetComponent<Image>().enabled = false;
                    }
                    else
                    {
                        bagPoint[5].parent.parent.GetComponent<Image>().enabled = true;
                    }
                }

                // The material and team highlights do not depend on the visible tab.
                if (PlayerPrefs.HasKey("Compound_1"))
                {
                    compoundPoint[0].parent.parent.GetComponent<Image>().enabled = false;
                }
                else
                {
                    compoundPoint[0].parent.parent.GetComponent<Image>().enabled = true;
                }

                if (PlayerPrefs.HasKey("Compound_2"))
                {
                    compoundPoint[1].parent.parent.GetComponent<Image>().enabled = false;
                }
                else
                {
                    compoundPoint[1].parent.parent.GetComponent<Image>().enabled = true;
                }

                if (PlayerPrefs.HasKey("Team_1"))
                {
                    teamPoint[0].parent.parent.GetComponent<Image>().enabled = false;
                }
                else
                {
                    teamPoint[0].parent.parent.GetComponent<Image>().enabled = true;
                }

                if (PlayerPrefs.HasKey("Team_2"))
                {
                    teamPoint[1].parent.parent.GetComponent<Image>().enabled = false;
                }
                else
                {
                    teamPoint[1].parent.parent.GetComponent<Image>().enabled = true;
                }

                if (PlayerPrefs.HasKey("Team_3"))
                {
                    teamPoint[2].parent.parent.GetComponent<Image>().enabled = false;
                }
                else
                {
                    teamPoint[2].parent.parent.GetComponent<Image>().enabled = true;
                }

                if (PlayerPrefs.HasKey("Team_4"))
                {
                    teamPoint[3].parent.parent.GetComponent<Image>().enabled = false;
                }
                else
                {
                    teamPoint[3].parent.parent.GetComponent<Image>().enabled = true;
                }
            }
            else
            {
                // When show is false, every slot frame and every empty-slot highlight is turned
                // off, whatever the keys hold.
                teamPoint[0].parent.parent.GetComponent<Image>().enabled = false;
                teamPoint[1].parent.parent.GetComponent<Image>().enabled = false;
                teamPoint[2].parent.parent.GetComponent<Image>().enabled = false;
                teamPoint[3].parent.parent.GetComponent<Image>().enabled = false;
                compoundPoint[0].parent.parent.GetComponent<Image>().enabled = false;
                compoundPoint[1].parent.parent.GetComponent<Image>().enabled = false;
                bagPoint[0].parent.parent.GetComponent<Image>().enabled = false;
                bagPoint[1].parent.parent.GetComponent<Image>().enabled = false;
                bagPoint[2].parent.parent.GetComponent<Image>().enabled = false;
                bagPoint[3].parent.parent.GetComponent<Image>().enabled = false;
                bagPoint[4].parent.parent.GetComponent<Image>().enabled = false;
                bagPoint[5].parent.parent.GetComponent<Image>().enabled = false;

                teamPoint[0].parent.GetComponent<Image>().enabled = false;
                teamPoint[1].parent.GetComponent<Image>().enabled = false;
                teamPoint[2].parent.GetComponent<Image>().enabled = false;
                teamPoint[3].parent.GetComponent<Image>().enabled = false;
                compoundPoint[0].parent.GetComponent<Image>().enabled = false;
                compoundPoint[1].parent.GetComponent<Image>().enabled = false;
                bagPoint[0].parent.GetComponent<Image>().enabled = false;
                bagPoint[1].parent.GetComponent<Image>().enabled = false;
                bagPoint[2].parent.GetComponent<Image>().enabled = false;
                bagPoint[3].parent.GetComponent<Image>().enabled = false;
                bagPoint[4].parent.GetComponent<Image>().enabled = false;
                bagPoint[5].parent.GetComponent<Image>().enabled = false;
            }
        }

        //销毁界面加载的图层
        public void DestoryLayer()
        {
            // Removes the Canvas and GraphicRaycaster pairs added for the tutorial, chosen by the
            // stored guide step. Steps 1 and 5 drop the shop panel and quit button pairs, step 3
            // the compound panel and quit button, and step 4 the craft book.
            if (PlayerPrefs.GetInt("guidestep") == 1)
            {
                Destroy(ShopPanel.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(ShopPanel.GetComponent<Canvas>());
                Destroy(quit.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(quit.GetComponent<Canvas>());
            }else if (PlayerPrefs.GetInt("guidestep") == 3)
            {
                Destroy(CompoundPanel.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(CompoundPanel.GetComponent<Canvas>());
                Destroy(quit.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(quit.GetComponent<Canvas>());
            }
            else if (PlayerPrefs.GetInt("guidestep") == 4)
            {
                Destroy(craftBook.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(craftBook.GetComponent<Canvas>());
            }
            else if (PlayerPrefs.GetInt("guidestep") == 5)
            {
                Destroy(ShopPanel.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(ShopPanel.GetComponent<Canvas>());          
                Destroy(quit.gameObject.GetComponent<GraphicRaycaster>());
                Destroy(quit.GetComponent<Canvas>());
            }

            // The team panel and item cache pairs are removed for every step. Each raycaster goes
            // together with the canvas it depends on.
            Destroy(TeamPanel.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(itemCache.gameObject.GetComponent<GraphicRaycaster>());
            Destroy(TeamPanel.GetComponent<Canvas>());
            Destroy(itemCache.GetComponent<Canvas>());
        }

        //战斗的手指移动
        private void CombatFingerAni()
        {
            // Runs a cycle for the guide fingers, starting from their saved positions. Finger 1
            // tilts to 15 degrees in 0.5 s, moves to team slot 1 in 2 s and hides. Finger 2 then
            // does the same toward team slot 2, and the method calls itself, so one cycle lasts 5
            // s.
            libviewlib1.transform.position = libviewlib1Pos;
            libviewlib2.transform.position = libviewlib2Pos;
            libviewlib1.SetActive(true);
            // Each step starts in the previous tween's OnComplete, so the order is fixed and the
            // two fingers never move at the same time.
            libviewlib1.transform.DOLocalRotate(
                new Vector3(libviewlib1.transform.localRotation.x, libviewlib1.transform.localRotation.y, 15), 0.5f).OnComplete(
                () =>
                {
                    libviewlib1.transform.DOMove(teamPoint[0].position, 2f).OnComplete(() =>
                    {
                        libviewlib1.SetActive(false);
                        libviewlib2.SetActive(true);
                        libviewlib2.transform.DOLocalRotate(
                            new Vector3(libviewlib2.transform.localRotation.x, libviewlib2.transform.localRotation.y, 15),
                            0.5f).OnComplete(
                            () =>
                            {
                                libviewlib2.transform.DOMove(teamPoint[1].position, 2f).OnComplete(() =>
                                {
                                    libviewlib2.SetActive(false);
                                    CombatFingerAni();
                                });
                            });
                    });
                });
        }

        //合成的手指移动
        private void CompoundFingerAni()
        {
            // Same five-second cycle as CombatFingerAni, moving GuideManager's lib1Obj and lib2Obj
            // to the two material slots instead of the team slots.
            lib1Obj.transform.position = lib1ObjPos;
            lib2Obj.transform.position = lib2ObjPos;
            lib1Obj.SetActive(true);
            lib1Obj.transform.DOLocalRotate(
                new Vector3(lib1Obj.transform.localRotation.x, lib1Obj.transform.localRotation.y, 15), 0.5f).OnComplete(
                () =>
                {
                    lib1Obj.transform.DOMove(compoundPoint[0].position, 2f).OnComplete(() =>
                    {
                        lib1Obj.SetActive(false);
                        lib2Obj.SetActive(true);
                        lib2Obj.transform.DOLocalRotate(
                            new Vector3(lib2Obj.transform.localRotation.x, lib2Obj.transform.localRotation.y, 15), 0.5f)
                            .OnComplete(
                                () =>
                                {
                                    lib2Obj.transform.DOMove(compoundPoint[1].position, 2f).OnComplete(() =>
                                    {
                                        lib2Obj.SetActive(false);
                                        CompoundFingerAni();
                                    });
                                });
                    });
                });
        }
    }
}
