using UnityEngine;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// Launched by a hit: the character flies up blastHeight and sideways at speed (FRONTDOWN to
	/// the right, BACKDOWN to the left), falls back to the line it left from and returns to GROUND.
	/// speed, blastHeight and direction are set after GainingControl, so the jump starts on the
	/// next DoMove.
	/// </summary>
	public class BlastUpMovement : Movement {

		public float speed;
		public float blastHeight;
		public Direction direction;

		protected bool airborne;
		protected bool launched;
		protected float groundY;

		public override Movement Init(Character character) {
			base.Init(character);
			characterState = CharacterState.BEATUP;
			airborne = false;
			launched = false;
			return this;
		}

		/// <summary>
		/// A hit while already in the air starts a new launch from where the character is, but it
		/// still lands on the line it first left from.
		/// </summary>
		public override void GainingControl() {
			if (!airborne) {
				groundY = character.transform.position.y;
				airborne = true;
			}
			launched = false;
		}

		public override bool DoMove() {
			if (!launched) {
				launched = true;
				character.SetVelocityY(Mathf.Sqrt(-2f * character.Gravity * Mathf.Max(blastHeight, 0f)));
			}
			float horizontal = direction == Direction.BACKDOWN ? -speed : speed;
			character.SetVelocityX(horizontal);
			character.AddVelocity(0f, character.Gravity * Time.deltaTime);
			character.Translate(horizontal * Time.deltaTime, character.Velocity.y * Time.deltaTime, true);

			if (character.Velocity.y < 0f && (character.transform.position.y <= groundY || character.Grounded)) {
				Land();
				character.State = CharacterState.GROUND;
			}
			return true;
		}

		/// <summary>
		/// Cut off in the air (peace, stun or death), the character is put back on its line.
		/// </summary>
		public override bool LosingControl() {
			if (airborne) {
				Land();
			}
			return false;
		}

		protected void Land() {
			Vector3 position = character.transform.position;
			character.transform.position = new Vector3(position.x, groundY, position.z);
			character.SetVelocityX(0f);
			character.SetVelocityY(0f);
			airborne = false;
			launched = false;
		}

		public override AnimationState AnimationState {
			get {
				return AnimationState.BLASTUP;
			}
		}
	}
}
