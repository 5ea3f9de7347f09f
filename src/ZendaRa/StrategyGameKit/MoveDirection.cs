using System;

namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// Where the character wants to go. None means it stands.
	/// </summary>
	[Serializable]
	public class MoveDirection {
		public Direction horizontalDirection;
	}
}
