using UnityEngine;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// The lab's detail panel: one monster's icon, quality frame, name, stats and description.
    /// content holds all of it and is hidden while nothing is shown.
    /// </summary>
    public class DetailPanel : MonoBehaviour
    {
        public GameObject content;
        public Image icon;
        public Image qualityBox;
        public Text nameText;
        public Text bloodText;
        public Text attackText;
        public Text defenceText;
        public Text describeText;

        /// <summary>
        /// The monster shown, or null.
        /// </summary>
        public CharacterData Shown { get; private set; }

        public void Show(CharacterData characterData)
        {
            Shown = characterData;
            content.SetActive(true);
            icon.sprite = Resources.Load<Sprite>(characterData.icon);
            qualityBox.sprite = MonsterCraftGameData.Instance.UISpriteArray.QualityBoxSpriteArray[characterData.quality];
            nameText.text = LTLocalization.GetText(characterData.name);
            bloodText.text = characterData.MaxBlood + string.Empty;
            attackText.text = characterData.AttackValue + string.Empty;
            defenceText.text = characterData.DefenceValue + string.Empty;
            describeText.text = LTLocalization.GetText(characterData.destription);
        }

        public void Clear()
        {
            Shown = null;
            content.SetActive(false);
        }
    }
}
