using System;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// Sent with GAME_NEXT_WAVE. WaveIndex counts from 0.
	/// </summary>
	public class WaveEventArgs : EventArgs {

		public WaveEventArgs(int waveIndex) {
			WaveIndex = waveIndex;
		}

		public int WaveIndex {
			get;
			protected set;
		}
	}
}
