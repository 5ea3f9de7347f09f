namespace ZendaRa.StrategyGameKit {
	/// <summary>
	/// 游戏模式（单机/狩猎）
	/// </summary>
	public enum GameMode {
		/// <summary>
		/// MainMission is 0 and so is the default mode.
		/// </summary>
		MainMission,	//单机
		Hunt,			//狩猎
	}
}
