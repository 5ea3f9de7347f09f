namespace ZendaRa.StrategyGameKit {
	/// <summary>
	/// 战斗角色类型，玩家或敌方
	/// </summary>
	public enum CharacterType {
		/// <summary>
		/// Player is 0, so an unset CharacterType means Player.
		/// </summary>
		Player,
		Opponent
	}
}
