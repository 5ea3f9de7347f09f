/*
 * Holds the text keys, callbacks and layout type for the next UiCommonView; each constructor
 * stores itself in the static Instance, which the view reads. The one-key constructors set
 * describe, and the two-key ones set describe1 and describe2. The overloads without a confirm
 * callback leave confirmEvent null, which suits the one-button layouts.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ZendaRa
{
    public class UiCommonViewContext : BaseContext
    {
        public static UiCommonViewContext Instance;


        /// <summary>
        /// These are localization keys, not display text; UiCommonView passes them to
        /// LTLocalization.GetText and may blank the unused ones.
        /// </summary>
        public string describe;
        public string describe1;
        public string describe2;

        public UnityAction confirmEvent;
        public UnityAction cancelEvent;
        public UiLayoutType uType;

        public UiCommonViewContext(string describeKey, UnityAction confirmEvent, UnityAction cancelEvent, UiLayoutType uType) : base(Singleton<UIManager>.Instance.GetUIType("UiCommonView"))
        {
            Instance = this;
            this.describe = describeKey;
            this.confirmEvent = confirmEvent;
            this.cancelEvent = cancelEvent;
            this.uType = uType;
        }

        public UiCommonViewContext(string describe1Key, string describe2Key, UnityAction confirmEvent, UnityAction cancelEvent, UiLayoutType uType) : base(Singleton<UIManager>.Instance.GetUIType("UiCommonView"))
        {
            Instance = this;
            this.describe1 = describe1Key;
            this.describe2 = describe2Key;
            this.confirmEvent = confirmEvent;
            this.cancelEvent = cancelEvent;
            this.uType = uType;
        }

        /// <summary>
        /// Without a confirm callback, pair this constructor with a one-button layout, since a
        /// two-button layout would call the null confirmEvent on click.
        /// </summary>
        public UiCommonViewContext(string describeKey, UnityAction cancelEvent, UiLayoutType uType) : base(Singleton<UIManager>.Instance.GetUIType("UiCommonView"))
        {
            Instance = this;
            this.describe = describeKey;
            this.cancelEvent = cancelEvent;
            this.uType = uType;
        }

        public UiCommonViewContext(string describe1Key, string describe2Key, UnityAction cancelEvent, UiLayoutType uType) : base(Singleton<UIManager>.Instance.GetUIType("UiCommonView"))
        {
            Instance = this;
            this.describe1 = describe1Key;
            this.describe2 = describe2Key;
            this.cancelEvent = cancelEvent;
            this.uType = uType;
        }
    }
}
