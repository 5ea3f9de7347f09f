namespace ZendaRa.StrategyGameKit {
	public enum BuffType {
		/// <summary>
		/// None is explicitly 0, and Cure 1, Frozen 2, Dizzy 3 follow implicitly.
		/// </summary>
		None = 0,
		Cure,		//治疗
		Frozen,		//冰冻
		Dizzy,		//眩晕
	}
}
