using System;

namespace ZendaRa.StrategyGameKit {

	public class AnimationEventArgs : EventArgs {

		public AnimationEventArgs(AnimationState state) {
			State = state;
		}

		/// <summary>
		/// The animation state to play.
		/// </summary>
		public AnimationState State {
			get;
			protected set;
		}
	}
}
