/*
 * Shows four cup images, each either in colour or as a black silhouette depending on saved
 * progress, and pops up a description panel while the cup area is held. Start resolves every child
 * by path, fills the description from localized string "6", then reads one PlayerPrefs flag per
 * cup. The pointer handlers only record isDown and the press time; Update turns that into showing
 * the panel once the hold lasts longer than delay, and release or exit hides it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZendaRa;
using System;

public class CupControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    /// <summary>
    /// Seconds the pointer must stay down before the panel shows; nothing in this class assigns it,
    /// so it keeps its default of 0.
    /// </summary>
    private float delay;
    private bool isDown;
    private float lastIsDownTime;
    private GameObject displayCupTextObj;
    private GameObject cuprum_cupObj;
    private GameObject silver_cupObj;
    private GameObject gold_cupObj;
    private GameObject monster_cupObj;
    private GameObject cuprum_blackObj;
    private GameObject silver_blackObj;
    private GameObject gold_blackObj;
    private GameObject monster_blackObj;

    private Text cupDescribeText;
    // Use this for initialization
    void Start()
    {
        displayCupTextObj = transform.Find("bg").gameObject;
        cupDescribeText = transform.Find("bg/Text").GetComponent<Text>();
        cuprum_cupObj = transform.Find("cuprum").gameObject;
        silver_cupObj = transform.Find("slivery").gameObject;
        gold_cupObj = transform.Find("gold").gameObject;
        monster_cupObj = transform.Find("monster").gameObject;

        cuprum_blackObj = transform.Find("cuprumblack").gameObject;
        silver_blackObj = transform.Find("sliveryblack").gameObject;
        gold_blackObj = transform.Find("goldblack").gameObject;
        monster_blackObj = transform.Find("monsterblack").gameObject;
        // NewLine writes into cupDescribeText, so it must run after that field is found above.
        NewLine();
        // Missing keys read as 0; only a stored value of exactly 1 swaps a pair, and any other
        // value leaves both objects as the scene set them.
        int cuprum = PlayerPrefs.GetInt("cuprum_cup", 0);
        if (cuprum == 1)
        {
            cuprum_cupObj.SetActive(true);
            cuprum_blackObj.SetActive(false);
        }
        int silver = PlayerPrefs.GetInt("silver_cup", 0);
        if (silver == 1)
        {
            silver_cupObj.SetActive(true);
            silver_blackObj.SetActive(false);
        }
        int gold= PlayerPrefs.GetInt("gold_cup", 0);
        if (gold == 1)
        {
            gold_cupObj.SetActive(true);
            gold_blackObj.SetActive(false);
        }
        int monster = PlayerPrefs.GetInt("monster_cup", 0);
        if (monster == 1)
        {
            monster_cupObj.SetActive(true);
            monster_blackObj.SetActive(false);
        }
        if(LTLocalization.LanguageType== LanguageType.EN)
        {
            cupDescribeText.fontSize = 14;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Example: delay 0.5 and a press at 2.0 s; the first frame after 2.5 s shows the panel and
        // moves lastIsDownTime forward, so a longer hold just re-shows it every 0.5 s.
        if (isDown && (Time.time - lastIsDownTime > delay))
        {
            lastIsDownTime = Time.time;
            displayCupTextObj.SetActive(true);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        AudioManager.Instance.PlayTone(ToneType.UI_Click);
        isDown = true;
        lastIsDownTime = Time.time;

    }
    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
        displayCupTextObj.SetActive(false);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Exit is handled like release, so dragging off the cup also hides the panel and stops
        // Update from reopening it.
        isDown = false;
        displayCupTextObj.SetActive(false);
    }
    /// <summary>
    /// 換行
    /// </summary>
    private void NewLine()
    {
        string description = LTLocalization.GetText("6");
        // The localized text holds the two characters backslash and n; this turns each pair into a
        // real line break before display.
        description = description.Replace("\\n", "\n");
        cupDescribeText.text = description;
    }
}
