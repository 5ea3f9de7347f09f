namespace ZendaRa.StrategyGameKit {

	/// <summary>
	/// 碰撞盒类型
	/// </summary>
	public enum BoxType {
		/// <summary>
		/// Circle is 0, so an unset box type is Circle.
		/// </summary>
		Circle,
		Square
	}
}
