using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZendaRa.StrategyGameKit;

namespace ZendaRa
{
    /// <summary>
    /// A monster icon of the lab. CompoundView makes it and fills the fields below; the icon
    /// handles the click (details) and the drag: onto a free team, bag or fusion slot it moves the
    /// slot key (a shop icon buys its monster there), onto the sale area it sells the monster.
    /// Any other drop puts it back on selfTransform.
    /// </summary>
    public class MonsterItem : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// The character id (row id) kept in the slot keys. Empty for shop icons.
        /// </summary>
        public string id;
        public Transform selfTransform;
        public bool isShopMoster;
        public bool isBagMonster;
        public bool isTeamMoster;
        public bool isCompoundMonster;
        public int inShopIndex;
        /// <summary>
        /// 0..5 on bag page one, 6..11 on page two (Bag_1..Bag_12).
        /// </summary>
        public int inBagIndex;
        public int inTeamIndex;
        public int inCompoundIndex;

        private bool dragging;

        public void OnPointerClick(PointerEventData eventData)
        {
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            CharacterDataConfig config = StrategyGameData.Instance.characterDataConfig;
            // A shop icon has no character yet, so its template is shown.
            if (isShopMoster)
            {
                CompoundView.Instance.detailPanel.Show(config.characterDataModelDictionary[ShopModelId]);
            }
            else if (config.characterDataDictionary.ContainsKey(id))
            {
                CompoundView.Instance.detailPanel.Show(config.characterDataDictionary[id]);
            }
        }

        /// <summary>
        /// The icon leaves its slot for the item cache, above the panels, and stops catching the
        /// pointer so the drop target is the object under it. The result icon of a fusion belongs
        /// to no slot and is not dragged.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!isShopMoster && SelfBelongTo == BelongTo.NONE)
            {
                return;
            }

            dragging = true;
            CompoundView view = CompoundView.Instance;
            if (isShopMoster)
            {
                view.RecoveColor(inShopIndex);
            }

            transform.SetParent(view.itemCache);
            transform.position = eventData.position;
            SetRaycastTarget(false);
            view.RefreshLight(true, SelfBelongTo, SelfIndex);
            // Shop monsters are not owned yet, so only owned ones light the sale area.
            if (!isShopMoster)
            {
                view.sellBright.SetActive(true);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (dragging)
            {
                transform.position = eventData.position;
            }
        }

        /// <summary>
        /// The icon goes back to its slot first; when the drop changes the keys, the lab is
        /// redrawn from them and the icon is replaced.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (!dragging)
            {
                return;
            }

            dragging = false;
            CompoundView view = CompoundView.Instance;
            view.RefreshLight(false, BelongTo.NONE, -1);
            view.sellBright.SetActive(false);
            SetRaycastTarget(true);
            transform.SetParent(selfTransform);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            if (isShopMoster)
            {
                view.HideColor(inShopIndex);
            }

            GameObject target = eventData.pointerCurrentRaycast.gameObject;
            if (target == null)
            {
                return;
            }

            if (!isShopMoster && IsInside(target.transform, view.sale))
            {
                Sell();
                return;
            }

            string targetKey = GetSlotKey(target.transform);
            // Occupied slots, its own slot included, take nothing.
            if (targetKey == null || PlayerPrefs.HasKey(targetKey))
            {
                return;
            }

            if (isShopMoster)
            {
                Buy(targetKey);
            }
            else
            {
                PlayerPrefs.SetString(targetKey, id);
                PlayerPrefs.DeleteKey(SelfKey);
                AudioManager.Instance.PlayTone(ToneType.UI_ReleaseMonster);
                Refresh();
            }
        }

        /// <summary>
        /// Shop icon n sells template "100"+n, as CompoundView draws it. Without enough gold the
        /// lab's buy-gold dialog opens.
        /// </summary>
        private void Buy(string targetKey)
        {
            CompoundView view = CompoundView.Instance;
            StrategyGameProfile profile = StrategyGameData.Instance.profile;
            CharacterData template = StrategyGameData.Instance.characterDataConfig.characterDataModelDictionary[ShopModelId];
            if (profile.Gold >= template.gold)
            {
                view.goldPanel.Play(profile.Gold, profile.Gold - template.gold);
                profile.Gold -= template.gold;
                PlayerPrefs.SetString(targetKey, StrategyGameData.Instance.characterDataConfig.AddCharacter(template.modelId));
                AudioManager.Instance.PlayTone(ToneType.UI_ReleaseMonster);
                Refresh();
            }
            else
            {
                AudioManager.Instance.PlayTone(ToneType.UI_Warning);
                Singleton<ContextManager>.Instance.Push(new UiCommonViewContext("51", view.confirmEvent,
                    view.cancelEvent, UiLayoutType.normal_twoBtn));
            }
        }

        /// <summary>
        /// The monster's gold (its template's price) is paid back and its row and key removed.
        /// </summary>
        private void Sell()
        {
            CompoundView view = CompoundView.Instance;
            StrategyGameProfile profile = StrategyGameData.Instance.profile;
            CharacterData characterData = StrategyGameData.Instance.characterDataConfig.characterDataDictionary[id];
            view.goldPanel.Play(profile.Gold, profile.Gold + characterData.gold);
            profile.Gold += characterData.gold;
            if (view.detailPanel.Shown == characterData)
            {
                view.detailPanel.Clear();
            }

            StrategyGameData.Instance.characterDataConfig.RemoveCharacter(id);
            PlayerPrefs.DeleteKey(SelfKey);
            AudioManager.Instance.PlayTone(ToneType.UI_Click);
            Refresh();
        }

        /// <summary>
        /// Redraws the slots, the x mark, the preview with its price, the rate tip and the finger
        /// hint (shown on the same terms as in InitOnce) from the keys.
        /// </summary>
        private void Refresh()
        {
            CompoundView view = CompoundView.Instance;
            view.SitInTheRightSeat();
            view.CheckCompound();
            string modelId = view.GetModelIdByCompoundMaterial();
            view.ShowCompoundPreview(!modelId.Equals(string.Empty), modelId);
            view.StartCoroutine("ShowRate");
            view.finger.GetComponent<Image>().enabled = !modelId.Equals(string.Empty) &&
                                                        view.CheckCurrentBagIsFull() != 0 &&
                                                        StrategyGameData.Instance.profile.Gold >=
                                                        view.GetGoldNeedByCompoundMaterial();
        }

        /// <summary>
        /// The key of the slot that holds target: a slot is its point, the point's parent or the
        /// point's grandparent (the two frames RefreshLight switches). Bag slots take the key of
        /// the page shown. Null when target is in no free-able slot.
        /// </summary>
        private string GetSlotKey(Transform target)
        {
            CompoundView view = CompoundView.Instance;
            for (Transform t = target; t != null && t != view.transform; t = t.parent)
            {
                int index = GetSlotIndex(t, view.teamPoint, view.teamPoint.Count);
                if (index != -1)
                {
                    return "Team_" + (index + 1);
                }

                index = GetSlotIndex(t, view.bagPoint, view.bagPoint.Count);
                if (index != -1)
                {
                    return "Bag_" + (view.bagTapIndex * 6 + index + 1);
                }

                // compoundPoint[2] only holds a fusion result.
                index = GetSlotIndex(t, view.compoundPoint, 2);
                if (index != -1)
                {
                    return "Compound_" + (index + 1);
                }
            }

            return null;
        }

        private static int GetSlotIndex(Transform t, List<Transform> points, int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (t == points[i] || t == points[i].parent || t == points[i].parent.parent)
                {
                    return i;
                }
            }

            return -1;
        }

        private static bool IsInside(Transform target, Transform area)
        {
            for (Transform t = target; t != null; t = t.parent)
            {
                if (t == area)
                {
                    return true;
                }
            }

            return false;
        }

        private void SetRaycastTarget(bool on)
        {
            GetComponent<Image>().raycastTarget = on;
            transform.GetChild(0).GetComponent<Image>().raycastTarget = on;
        }

        private string ShopModelId
        {
            get { return string.Empty + (100 + inShopIndex); }
        }

        private BelongTo SelfBelongTo
        {
            get
            {
                if (isTeamMoster) return BelongTo.COMBAT_TEAM;
                if (isBagMonster) return BelongTo.BAG;
                if (isCompoundMonster) return BelongTo.COMPOUND_BOX;
                return BelongTo.NONE;
            }
        }

        private int SelfIndex
        {
            get
            {
                if (isTeamMoster) return inTeamIndex;
                if (isBagMonster) return inBagIndex;
                if (isCompoundMonster) return inCompoundIndex;
                return -1;
            }
        }

        private string SelfKey
        {
            get
            {
                if (isTeamMoster) return "Team_" + (inTeamIndex + 1);
                if (isBagMonster) return "Bag_" + (inBagIndex + 1);
                return "Compound_" + (inCompoundIndex + 1);
            }
        }
    }
}
