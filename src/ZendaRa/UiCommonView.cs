/*
 * Shows a confirm/cancel dialog whose texts, callbacks and layout come from
 * UiCommonViewContext.Instance. InitOnce finds the child texts and buttons, copies the callbacks
 * and layout type, and wires only the buttons that layout uses. OnEnter and OnResume then show
 * either the single describe text or the two-line describe1/describe2 pair, and activate the same
 * buttons. The view is destroyed on exit and on pause, and OnResume runs InitOnce again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZendaRa
{
    public class UiCommonView : BaseView
    {
        private Text describe;
        private Text describe1, describe2;

        /// <summary>
        /// Each layout uses its own buttons: confirm/cancel for normal_twoBtn, tconfirm/tcancel for
        /// special_twoBtn, and dcancel for both one-button layouts.
        /// </summary>
        private Button confirmButton;
        private Button cancelButton;
        private Button tConfirmButton;
        private Button tCancelButton;
        private Button dCancelButton;

        /// <summary>
        /// Copied from the context in InitOnce. The button callbacks call them without a null
        /// check, so any layout that shows a confirm button needs a non-null confirmEvent, and
        /// every layout needs a cancelEvent.
        /// </summary>
        public UnityAction confirmEvent;
        public UnityAction cancelEvent;

        private UiLayoutType uType;

        public override void InitOnce()
        {
            base.InitOnce();

            describe = transform.Find("background/describe").GetComponent<Text>();
            describe1 = transform.Find("background/describe1").GetComponent<Text>();
            describe2 = transform.Find("background/describe2").GetComponent<Text>();

            confirmButton = transform.Find("background/confirm").GetComponent<Button>();
            cancelButton = transform.Find("background/cancel").GetComponent<Button>();
            tConfirmButton = transform.Find("background/tconfirm").GetComponent<Button>();
            tCancelButton = transform.Find("background/tcancel").GetComponent<Button>();
            dCancelButton = transform.Find("background/dcancel").GetComponent<Button>();


            confirmEvent = UiCommonViewContext.Instance.confirmEvent;
            cancelEvent = UiCommonViewContext.Instance.cancelEvent;

            uType = UiCommonViewContext.Instance.uType;
            // Normal layouts show only describe and blank describe1 and describe2 in the context;
            // special layouts show the pair and blank describe. OnEnter tests that blank to choose
            // the text mode. For example, special_twoBtn clears describe, so describe1 and
            // describe2 are shown with tconfirm and tcancel.
            switch (uType)
            {
                case UiLayoutType.normal_twoBtn:
                    UiCommonViewContext.Instance.describe1 = string.Empty;
                    UiCommonViewContext.Instance.describe2 = string.Empty;
                    confirmButton.onClick.AddListener(confirmBtnCallBack);
                    cancelButton.onClick.AddListener(CancelBtnCallBack);
                    break;
                case UiLayoutType.special_twoBtn:
                    UiCommonViewContext.Instance.describe = string.Empty;
                    tConfirmButton.onClick.AddListener(confirmBtnCallBack);
                    tCancelButton.onClick.AddListener(CancelBtnCallBack);
                    break;
                case UiLayoutType.normal_oneBtn:
                    UiCommonViewContext.Instance.describe1 = string.Empty;
                    UiCommonViewContext.Instance.describe2 = string.Empty;
                    dCancelButton.onClick.AddListener(CancelBtnCallBack);
                    break;
                case UiLayoutType.special_oneBtn:
                    UiCommonViewContext.Instance.describe = string.Empty;
                    dCancelButton.onClick.AddListener(CancelBtnCallBack);
                    break;
            }

        }
        private void confirmBtnCallBack()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            confirmEvent();
        }

        private void CancelBtnCallBack()
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            cancelEvent();

        }
        //============================================================
        //==========================内部逻辑==========================

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            // An empty describe selects the two-line mode: describe1 goes through NewLine for line
            // breaks, and describe2 is localized unchanged.
            if (UiCommonViewContext.Instance.describe == string.Empty)
            {
                describe1.gameObject.SetActive(true);
                describe2.gameObject.SetActive(true);
                NewLine();
                describe2.text = LTLocalization.GetText(UiCommonViewContext.Instance.describe2);
            }
            else
            {
                describe.gameObject.SetActive(true);
                describe.text = LTLocalization.GetText(UiCommonViewContext.Instance.describe);
            }

            // Buttons are only ever activated here, never deactivated, so an unused button keeps
            // whatever active state it has in the prefab.
            switch (uType)
            {
                case UiLayoutType.normal_twoBtn:
                    confirmButton.gameObject.SetActive(true);
                    cancelButton.gameObject.SetActive(true);
                    break;
                case UiLayoutType.special_twoBtn:
                    tConfirmButton.gameObject.SetActive(true);
                    tCancelButton.gameObject.SetActive(true);
                    break;
                case UiLayoutType.normal_oneBtn:
                    dCancelButton.gameObject.SetActive(true);
                    break;
                case UiLayoutType.special_oneBtn:
                    dCancelButton.gameObject.SetActive(true);
                    break;
            }

        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            Destroy(gameObject);

        }

        public override void OnPause(BaseContext context)
        {
            base.OnPause(context);
            Destroy(gameObject);

        }

        public override void OnResume(BaseContext context)
        {
            base.OnResume(context);
            // Running InitOnce again re-finds the children and re-reads the context, so the
            // resumed dialog uses whichever UiCommonViewContext was constructed last.
            InitOnce();
            if (UiCommonViewContext.Instance.describe == string.Empty)
            {
                describe1.gameObject.SetActive(true);
                describe2.gameObject.SetActive(true);
                NewLine();
                describe2.text = LTLocalization.GetText(UiCommonViewContext.Instance.describe2);
            }
            else
            {
                describe.gameObject.SetActive(true);
                describe.text = LTLocalization.GetText(UiCommonViewContext.Instance.describe);
            }
            switch (uType)
            {
                case UiLayoutType.normal_twoBtn:
                    confirmButton.gameObject.SetActive(true);
                    cancelButton.gameObject.SetActive(true);
                    break;
                case UiLayoutType.special_twoBtn:
                    tConfirmButton.gameObject.SetActive(true);
                    tCancelButton.gameObject.SetActive(true);
                    break;
                case UiLayoutType.normal_oneBtn:
                    dCancelButton.gameObject.SetActive(true);
                    break;
                case UiLayoutType.special_oneBtn:
                    dCancelButton.gameObject.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Localizes describe1 and turns each literal backslash followed by n into a real line
        /// break, so a text such as A\nB is shown on two lines.
        /// </summary>
        private void NewLine()        //&特殊字符       
        {
            string oText=LTLocalization.GetText(UiCommonViewContext.Instance.describe1);
            string oldText = "\\n";
            string newText = "\n";
            int index = oText.IndexOf(oldText);
            oText = oText.Replace(oldText, newText);       //   replace替换字符，将oldText替换成newText
            describe1.text = oText;
        }
        //===============================================================
    }
}
