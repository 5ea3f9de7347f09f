using UnityEngine;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// Stunned by a hit: the character stands still for holdTime seconds, then returns to GROUND.
	/// holdTime is set after the state switch, so it is read on every DoMove.
	/// </summary>
	public class DamageMovement : Movement {

		public float holdTime;

		protected float heldTime;

		public override Movement Init(Character character) {
			base.Init(character);
			characterState = CharacterState.DAMAGED;
			return this;
		}

		public override void GainingControl() {
			heldTime = 0f;
		}

		public override bool DoMove() {
			character.SetVelocityX(0f);
			heldTime += Time.deltaTime;
			if (heldTime >= holdTime) {
				character.State = CharacterState.GROUND;
			}
			return true;
		}

		public override AnimationState AnimationState {
			get {
				return AnimationState.DAMAGE;
			}
		}
	}
}
