using UnityEngine;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// One way of moving a Character. The Character picks the movement that matches its State and
	/// calls DoMove once a frame; GainingControl and LosingControl run when the State switches to
	/// or away from it.
	/// </summary>
	public class Movement : MonoBehaviour {

		protected Character character;

		/// <summary>
		/// The character state this movement drives.
		/// </summary>
		protected CharacterState characterState;

		public virtual Movement Init(Character character) {
			this.character = character;
			return this;
		}

		/// <summary>
		/// Moves the character for this frame. Returns true when it moved.
		/// </summary>
		public virtual bool DoMove() {
			return false;
		}

		public virtual void GainingControl() {

		}

		/// <summary>
		/// Returns true when the movement wants to keep control.
		/// </summary>
		public virtual bool LosingControl() {
			return false;
		}

		public virtual AnimationState AnimationState {
			get {
				return character.defaultAnimationState;
			}
		}
	}
}
