using System.Collections;
using UnityEngine;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// Plays the character's animation states (by name) on the Animator of its body, and ends an
	/// attack with Attacks.FinishAttack once the attack animation has played for attackLength
	/// seconds. StopAllCoroutines cuts that wait off, so the attack is not ended here.
	/// </summary>
	public class AnimationBridge : MonoBehaviour {

		/// <summary>
		/// Length of the attack animation in seconds.
		/// </summary>
		public float attackLength = 0.6f;

		protected Character character;
		protected Animator animator;

		public void Init(Character character) {
			this.character = character;
			animator = GetComponentInChildren<Animator>(true);
			character.ChangeAnimationState += OnChangeAnimationState;
		}

		void OnChangeAnimationState(object sender, AnimationEventArgs e) {
			if (animator != null) {
				animator.Play(e.State.ToString());
			}
			if (character.Attacks.CurrentAttackData != null && e.State == character.Attacks.AnimationState) {
				StopAllCoroutines();
				StartCoroutine(FinishAttack());
			}
		}

		IEnumerator FinishAttack() {
			yield return new WaitForSeconds(attackLength);
			character.Attacks.FinishAttack();
		}
	}
}
