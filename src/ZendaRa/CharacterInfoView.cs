/*
 * Fills a monster info page from the craft book entry named by the latest CharacterInfoContext,
 * and closes it by popping the context stack. InitOnce finds every child widget by its path under
 * the view and wires the return button. OnEnter must run after InitOnce, as it does on
 * ContextManager's first push, because it writes through those fields. OnExit only hides the
 * object, so the widgets and the listener stay in place for the next push.
 */
using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// Info page of one monster template from the craft book: icon and quality frame, name,
    /// descriptions and stats, and a return button.
    /// </summary>
    public class CharacterInfoView : BaseView
    {
        Image icon;
        Image qualityBox;
        Text nameText;
        Text describeText;
        Text specialDescribeText;
        Text bloodText;
        Text attackText;
        Text defenceText;
        Text speedText;
        Button returnButton;

        public override void InitOnce()
        {
            base.InitOnce();

            // Transform.Find returns null for a path the prefab lacks, and the GetComponent call
            // on that null then throws.
            icon = transform.Find("bg/icon").GetComponent<Image>();
            qualityBox = transform.Find("bg/icon/quality").GetComponent<Image>();
            nameText = transform.Find("bg/name").GetComponent<Text>();
            describeText = transform.Find("bg/describe").GetComponent<Text>();
            specialDescribeText = transform.Find("bg/special").GetComponent<Text>();
            bloodText = transform.Find("bg/blood/Text").GetComponent<Text>();
            attackText = transform.Find("bg/attack/Text").GetComponent<Text>();
            defenceText = transform.Find("bg/defence/Text").GetComponent<Text>();
            speedText = transform.Find("bg/speed/Text").GetComponent<Text>();
            returnButton = transform.Find("return").GetComponent<Button>();

            returnButton.onClick.AddListener(OnClickReturn);
        }

        public override void OnEnter(BaseContext context)
        {
            base.OnEnter(context);
            gameObject.SetActive(true);

            // The id comes from CharacterInfoContext.Instance, not from the context argument. An
            // id absent from the dictionary throws KeyNotFoundException, and quality must be a
            // valid index into QualityBoxSpriteArray.
            CharacterData characterData = StrategyGameData.Instance.characterDataConfig
                .characterDataModelDictionary[CharacterInfoContext.Instance.modelId];
            icon.sprite = Resources.Load<Sprite>(characterData.icon);
            qualityBox.sprite = MonsterCraftGameData.Instance.UISpriteArray.QualityBoxSpriteArray[characterData.quality];
            nameText.text = LTLocalization.GetText(characterData.name);
            describeText.text = LTLocalization.GetText(characterData.destription);
            specialDescribeText.text = LTLocalization.GetText(characterData.specialDescription);
            // Adding string.Empty turns each number into its text, e.g. 120 becomes "120".
            bloodText.text = characterData.MaxBlood + string.Empty;
            attackText.text = characterData.AttackValue + string.Empty;
            defenceText.text = characterData.DefenceValue + string.Empty;
            speedText.text = characterData.speed + string.Empty;
        }

        public override void OnExit(BaseContext context)
        {
            base.OnExit(context);
            gameObject.SetActive(false);
        }

        void OnClickReturn()
        {
            // Popping exits this view and resumes the context below it.
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Singleton<ContextManager>.Instance.Pop();
        }
    }
}
