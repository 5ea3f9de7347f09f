using System.Collections;
using UnityEngine;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// Heals value blood every interval seconds until duration has passed, then removes itself.
	/// Healing stops when the character dies.
	/// </summary>
	public class BuffCure : Buff {

		public override void Init(BuffData buffData, Character character) {
			base.Init(buffData, character);
			StartCoroutine(Cure());
		}

		IEnumerator Cure() {
			float time = buffData.interval;
			while (time <= buffData.duration) {
				yield return new WaitForSeconds(buffData.interval);
				if (character.State == CharacterState.DEAD) {
					break;
				}
				Heal();
				time += buffData.interval;
			}
			Destroy(this);
		}

		void Heal() {
			character.Blood += buffData.value;
		}
	}
}
