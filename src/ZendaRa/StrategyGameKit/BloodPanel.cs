using UnityEngine;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// The blood bar over a character. bar is scaled on x to the share of blood left. Every
	/// change pops a number on hudText: a loss set while critical uses the critical font and
	/// animation (index 1) and shakes the camera a little, other changes use index 0.
	/// </summary>
	public class BloodPanel : MonoBehaviour {

		const int NORMAL_INDEX = 0;
		const int CRITICAL_INDEX = 1;
		const float NUMBER_LIFE_CYCLE = 1f;

		public SpriteRenderer bar;
		public SpriteRenderer background;
		public HUDText hudText;

		/// <summary>
		/// Set by the hurt box while it applies a critical hit.
		/// </summary>
		[HideInInspector]
		public bool critical;

		float blood;
		float maxBlood;

		/// <summary>
		/// The bar art comes from BloodBarSpriteArray: 0 for players, 1 for opponents.
		/// </summary>
		public void Init(int sortingOrder, float blood, float maxBlood, bool isPlayer) {
			this.blood = blood;
			this.maxBlood = maxBlood;
			critical = false;

			background.sortingOrder = sortingOrder;
			bar.sortingOrder = sortingOrder;
			int spriteIndex = isPlayer ? 0 : 1;
			bar.sprite = MonsterCraftGameData.Instance.UISpriteArray.BloodBarSpriteArray[spriteIndex];
			ShowBar();
		}

		public void SetBlood(float value) {
			float change = value - blood;
			blood = value;
			ShowBar();

			int shown = Mathf.RoundToInt(Mathf.Abs(change));
			if (shown == 0 || hudText == null) {
				return;
			}
			if (change < 0f) {
				if (critical) {
					hudText.Add("-" + shown, CRITICAL_INDEX, CRITICAL_INDEX, NUMBER_LIFE_CYCLE);
					CameraMove.Instance.SetCameraSmallShake();
				} else {
					hudText.Add("-" + shown, NORMAL_INDEX, NORMAL_INDEX, NUMBER_LIFE_CYCLE);
				}
			} else {
				hudText.Add("+" + shown, NORMAL_INDEX, NORMAL_INDEX, NUMBER_LIFE_CYCLE);
			}
		}

		void ShowBar() {
			float share = maxBlood > 0f ? Mathf.Clamp01(blood / maxBlood) : 0f;
			Vector3 scale = bar.transform.localScale;
			bar.transform.localScale = new Vector3(share, scale.y, scale.z);
		}
	}
}
